// Stand-in for the hosted Screencast service: the state it keeps in memory, loaded from an XML
// data file (see data.xml) with XmlSerializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ScreencastServer
{
	/// <summary>
	/// Everything the stand-in knows: its catalog, settings and the users' objects.
	/// </summary>
	public class Store
	{
		public int MaxChunkSize = 65536;
		public List<Country> Countries = new List<Country>();
		public List<Template> Templates = new List<Template>();
		public List<AccountLevel> AccountLevels = new List<AccountLevel>();
		public List<User> Users = new List<User>();
		public List<MediaSet> MediaSets = new List<MediaSet>();
		public List<MediaGroup> MediaGroups = new List<MediaGroup>();
		public List<Playlist> Playlists = new List<Playlist>();
		public List<string> TipsAndTricks = new List<string>();
		public List<Mail> Outbox = new List<Mail>();

		public static Store Load(string path)
		{
			using (FileStream stream = File.OpenRead(path))
			{
				return (Store)new XmlSerializer(typeof(Store)).Deserialize(stream);
			}
		}
	}

	public class Country
	{
		[XmlAttribute] public string Code;
		[XmlAttribute] public string Name;
	}

	public class Template
	{
		public int TemplateId;
		public string Title;
		public int Type;
	}

	public class AccountLevel
	{
		public string Name;
		public long Storage;
		public long Bandwidth;
	}

	public class User
	{
		public string UserId = Guid.NewGuid().ToString();
		public string UserName;
		public string Email;
		public string Country;
		public string PasswordHash;
		public string Md5PasswordHash;
		public string AccessLevel = "User";
		public string AccountLevel = "Free";
		public string Status = "notActivated";
		public string ActivateCode;
		public string ResetCode;
		public DateTime Created = DateTime.Now;
		public List<string> Tokens = new List<string>();
	}

	public class MediaSet
	{
		public string MediaSetId = Guid.NewGuid().ToString();
		public string OwnerId;
		public string Title;
		public string Description;
		public bool IsCommentVisible;
		public bool IsCommentEnabled;
		public bool IsCommentEmailNotificationEnabled;
		public string DefaultMedia;
		public string ThumbnailId;
		public string FirstFrameId;
		public long Bandwidth;
		public int Views;
		public DateTime Created = DateTime.Now;
		public DateTime Modified = DateTime.Now;
		public List<Media> Media = new List<Media>();
		public List<Field> ControllerParameters = new List<Field>();
		public string RdtLocation;
		public byte[] RdtData;
		public List<Invite> Invitations = new List<Invite>();
	}

	public class Media
	{
		public string MediaId = Guid.NewGuid().ToString();
		public string FileName;
		public long DataLength;
		public long Received;
		public bool IsAttachment;
		public int Width;
		public int Height;
		public int Duration;
		public bool ForceDownloadOnly;
		public bool Downloadable = true;
		public List<Field> Data = new List<Field>();

		[XmlIgnore]
		public bool IsFinished
		{
			get { return Received >= DataLength; }
		}
	}

	public class MediaGroup
	{
		public string MediaGroupId = Guid.NewGuid().ToString();
		public string OwnerId;
		public string Title;
		public string Description;
		public string AccessLevel = "Public";
		public string Password;
		public bool RssFeed;
		public bool ITunesFeed;
		public int TemplateId;
		public string TemplateName;
		public DateTime Created = DateTime.Now;
		public DateTime Modified = DateTime.Now;
		public List<string> MediaSetIds = new List<string>();
		public List<Invite> Invitations = new List<Invite>();
	}

	public class Playlist
	{
		public string PlaylistId = Guid.NewGuid().ToString();
		public string OwnerId;
		public string Title;
		public string Description;
		public string AccessLevel = "Public";
		public string Password;
		public bool RssFeed;
		public bool ITunesFeed;
		public DateTime Created = DateTime.Now;
		public DateTime Modified = DateTime.Now;
		public List<string> MediaSetIds = new List<string>();
	}

	public class Invite
	{
		[XmlAttribute] public string Email;
		[XmlAttribute] public string InviteId = Guid.NewGuid().ToString();
	}

	public class Field
	{
		[XmlAttribute] public string Name;
		[XmlText] public string Value;
	}

	/// <summary>
	/// A message the stand-in would have e-mailed.
	/// </summary>
	public class Mail
	{
		public string To;
		public string Text;
	}
}
