// Stand-in for the hosted Screencast service: uploads, media, media sets, folders (media groups),
// templates and playlists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ErrorCode = ObsaDex.Screencast.Api.ScreencastException.ErrorCode;

namespace ScreencastServer
{
	public partial class Service
	{
		#region Lookups and rights
		private MediaSet SetWithId(string mediaSetId)
		{
			MediaSet set = _store.MediaSets.FirstOrDefault(s => s.MediaSetId == mediaSetId);
			if (set == null)
				throw Fail(ErrorCode.MediaSetNotFound, "No media set with that id.");
			return set;
		}

		/// <summary>The caller's own set named by the parameter (an Admin may act on any).</summary>
		private MediaSet OwnSet(Call call, string parameter)
		{
			User caller = Caller(call);
			MediaSet set = SetWithId(call.Get(parameter));
			CheckOwner(caller, set.OwnerId);
			return set;
		}

		/// <summary>The media named by mediaId; its set comes out too.</summary>
		private Media MediaWithId(Call call, out MediaSet set)
		{
			string mediaId = call.Get("mediaId");
			set = _store.MediaSets.FirstOrDefault(s => s.Media.Any(m => m.MediaId == mediaId));
			if (set == null)
				throw Fail(ErrorCode.MediaDoesNotExist, "No media with that id.");
			return set.Media.First(m => m.MediaId == mediaId);
		}

		/// <summary>The caller's own media named by mediaId; its set comes out too.</summary>
		private Media OwnMedia(Call call, out MediaSet set)
		{
			User caller = Caller(call);
			Media media = MediaWithId(call, out set);
			CheckOwner(caller, set.OwnerId);
			return media;
		}

		private MediaGroup GroupWithId(string mediaGroupId)
		{
			MediaGroup group = _store.MediaGroups.FirstOrDefault(g => g.MediaGroupId == mediaGroupId);
			if (group == null)
				throw Fail(ErrorCode.MediaGroupNotFound, "No folder with that id.");
			return group;
		}

		private MediaGroup OwnGroup(Call call, string parameter)
		{
			User caller = Caller(call);
			MediaGroup group = GroupWithId(call.Get(parameter));
			CheckOwner(caller, group.OwnerId);
			return group;
		}

		/// <summary>
		/// Who may read a folder or playlist: its owner; anyone when Public; any signed-in user when
		/// Authenticated; whoever gives the password when PasswordProtected; Hidden, its owner only.
		/// </summary>
		private static void CheckRead(string ownerId, string accessLevel, string password, User caller, Call call)
		{
			if (caller != null && (caller.UserId == ownerId || caller.AccessLevel == "Admin"))
				return;
			switch (accessLevel)
			{
				case "Public":
					return;
				case "Authenticated":
					if (caller == null)
						throw Fail(ErrorCode.UserNotAuthorized, "Sign in to read this.");
					return;
				case "PasswordProtected":
					if (call.Get("password") != password)
						throw Fail(ErrorCode.IncorrectPassword, "The password is not right.");
					return;
				default:
					throw Fail(ErrorCode.InsufficientPermission, "That belongs to another user.");
			}
		}

		/// <summary>A set its owner reads, or one read through a given folder or playlist that holds it.</summary>
		private MediaSet ReadableSet(Call call)
		{
			User caller = CallerOrNull(call);
			MediaSet set = SetWithId(call.Get("mediaSetId"));
			if (call.Get("mediaGroupId") != null)
			{
				MediaGroup group = GroupWithId(call.Get("mediaGroupId"));
				if (!group.MediaSetIds.Contains(set.MediaSetId))
					throw Fail(ErrorCode.MediaSetNotFound, "The folder does not hold that media set.");
				CheckRead(group.OwnerId, group.AccessLevel, group.Password, caller, call);
			}
			else if (call.Get("playlistId") != null)
			{
				Playlist playlist = PlaylistWithId(call.Get("playlistId"));
				if (!playlist.MediaSetIds.Contains(set.MediaSetId))
					throw Fail(ErrorCode.MediaSetNotFound, "The playlist does not hold that media set.");
				CheckRead(playlist.OwnerId, playlist.AccessLevel, playlist.Password, caller, call);
			}
			else
			{
				CheckOwner(Caller(call), set.OwnerId);
			}
			return set;
		}

		private Playlist PlaylistWithId(string playlistId)
		{
			Playlist playlist = _store.Playlists.FirstOrDefault(p => p.PlaylistId == playlistId);
			if (playlist == null)
				throw Fail(ErrorCode.PlaylistNotFound, "No playlist with that id.");
			return playlist;
		}

		private IEnumerable<MediaSet> SetsWithIds(IEnumerable<string> mediaSetIds)
		{
			return mediaSetIds.Select(id => _store.MediaSets.First(s => s.MediaSetId == id));
		}

		/// <summary>Stores an invitation for each valid address of recipientsCsv and lists those addresses.</summary>
		private object Invite(Call call, List<Invite> invitations, string title)
		{
			List<string> sent = new List<string>();
			foreach (string address in (call.Get("recipientsCsv") ?? string.Empty).Split(',').Select(a => a.Trim()).Where(IsEmail))
			{
				Invite invite = new Invite();
				invite.Email = address;
				invitations.Add(invite);
				Mail mail = new Mail();
				mail.To = address;
				mail.Text = "Invitation to \"" + title + "\" (reply to " + call.Get("replyTo") + "): " + call.Get("invitationMsg");
				_store.Outbox.Add(mail);
				sent.Add(address);
			}
			return new XElement("SentEmailResults", sent.Select(a => new XElement("email", a)));
		}
		#endregion

		#region Upload
		private object Screencast_Upload_GetMaxChunkSize(Call call)
		{
			return new XElement("maxUploadChunkSize", _store.MaxChunkSize);
		}

		private object Screencast_Upload_BeginUpload(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			Media media = new Media();
			media.FileName = call.Required("fileName");
			media.DataLength = call.Number("dataLength");
			media.IsAttachment = call.Flag("isAttachment");
			media.Width = (int)call.Number("width");
			media.Height = (int)call.Number("height");
			set.Media.Add(media);
			set.Modified = DateTime.Now;
			return new XElement("mediaId", media.MediaId);
		}

		private object Screencast_Upload_AppendData(Call call)
		{
			MediaSet set;
			Media media = OwnMedia(call, out set);
			long length = call.Number("dataLength");
			byte[] data = call.FileData ?? new byte[0];
			if (data.Length != length || length > _store.MaxChunkSize || call.Number("offset") != media.Received || media.Received + length > media.DataLength)
				throw Fail(ErrorCode.InvalidChunkSize, "The chunk does not fit the upload.");

			media.Received += length;
			if (media.IsFinished && set.DefaultMedia == null)
				set.DefaultMedia = media.MediaId;
			return new XElement("bytesReceived", media.Received);
		}

		private object Screencast_Upload_GetInfo(Call call)
		{
			MediaSet set;
			Media media = OwnMedia(call, out set);
			return new XElement("uploadInfo",
				new XElement("mediaId", media.MediaId),
				new XElement("fileName", media.FileName),
				new XElement("totalReceived", media.Received));
		}
		#endregion

		#region Media
		private object Screencast_Media_Delete(Call call)
		{
			MediaSet set;
			Media media = OwnMedia(call, out set);
			set.Media.Remove(media);
			if (set.DefaultMedia == media.MediaId)
				set.DefaultMedia = null;
			return null;
		}

		/// <summary>Stores every field sent besides the call's own parameters.</summary>
		private object Screencast_Media_UpdateAuthorData(Call call)
		{
			MediaSet set;
			Media media = OwnMedia(call, out set);
			string[] own = { "method", "apiKey", "authCode", "signature", "mediaId" };
			foreach (KeyValuePair<string, string> pair in call.Parameters.Where(p => !own.Contains(p.Key)))
			{
				media.Data.RemoveAll(f => f.Name == pair.Key);
				Field field = new Field();
				field.Name = pair.Key;
				field.Value = pair.Value;
				media.Data.Add(field);
			}
			return null;
		}

		private object Screencast_Media_UpdateProjectData(Call call)
		{
			return Screencast_Media_UpdateAuthorData(call);
		}

		private object Screencast_Media_SetDownloadStatus(Call call)
		{
			MediaSet set;
			Media media = OwnMedia(call, out set);
			string status = call.Get("status");
			if (status != "enable" && status != "disable")
				throw Fail(ErrorCode.InvalidParameter, "The status is enable or disable.");
			media.Downloadable = status == "enable";
			return null;
		}

		private object Screencast_Media_GetEmbedCode(Call call)
		{
			User caller = Caller(call);
			MediaSet set;
			Media media = MediaWithId(call, out set);
			if (call.Get("mediaGroupId") != null)
			{
				MediaGroup group = GroupWithId(call.Get("mediaGroupId"));
				if (!group.MediaSetIds.Contains(set.MediaSetId))
					throw Fail(ErrorCode.MediaGroupNotFound, "The folder does not hold that media.");
				CheckRead(group.OwnerId, group.AccessLevel, group.Password, caller, call);
			}
			else
			{
				CheckOwner(caller, set.OwnerId);
			}
			if (media.IsAttachment)
				throw Fail(ErrorCode.MediaNotEmbeddable, "An attachment can't be embedded.");

			XElement frame = new XElement("iframe",
				new XAttribute("src", call.BaseUrl + "embed/" + media.MediaId),
				new XAttribute("title", media.FileName),
				new XAttribute("width", media.Width),
				new XAttribute("height", media.Height), string.Empty);
			return new XElement("embedCode", frame.ToString());
		}
		#endregion

		#region MediaSet
		private object Screencast_MediaSet_Create(Call call)
		{
			MediaSet set = new MediaSet();
			set.OwnerId = Caller(call).UserId;
			set.Title = call.Get("title");
			set.Description = call.Get("description");
			_store.MediaSets.Add(set);
			return new XElement("mediaSetId", set.MediaSetId);
		}

		private object Screencast_MediaSet_Delete(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			string groupId = call.Get("mediaGroupId");
			if (groupId != null && !_store.MediaGroups.Any(g => g.MediaGroupId == groupId && g.MediaSetIds.Contains(set.MediaSetId)))
				throw Fail(ErrorCode.MediaSetNotFound, "The folder does not hold that media set.");
			RemoveMediaSet(set);
			return null;
		}

		private object Screencast_MediaSet_SetTitle(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			set.Title = call.Get("title");
			set.Modified = DateTime.Now;
			return null;
		}

		private object Screencast_MediaSet_SetDescription(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			set.Description = call.Get("description");
			set.Modified = DateTime.Now;
			return null;
		}

		private string ContentUrl(Call call, string id)
		{
			return id == null ? null : call.BaseUrl + "content/" + id;
		}

		private object Screencast_MediaSet_GetInfo(Call call)
		{
			MediaSet set = ReadableSet(call);
			Media defaultMedia = set.Media.FirstOrDefault(m => m.MediaId == set.DefaultMedia);
			bool isPublic = _store.MediaGroups.Any(g => g.AccessLevel == "Public" && g.MediaSetIds.Contains(set.MediaSetId));
			return new XElement("mediaSetInfo",
				new XElement("ownerId", set.OwnerId),
				new XElement("ownerName", UserWithId(set.OwnerId).UserName),
				new XElement("title", set.Title),
				new XElement("description", set.Description),
				new XElement("isCommentVisible", set.IsCommentVisible.ToString()),
				new XElement("isCommentEnabled", set.IsCommentEnabled.ToString()),
				new XElement("isCommentEmailNotificationEnabled", set.IsCommentEmailNotificationEnabled.ToString()),
				new XElement("access", isPublic ? "Public" : "Private"),
				new XElement("defaultMedia", set.DefaultMedia),
				new XElement("defaultMediaFileSize", defaultMedia == null ? null : (object)defaultMedia.DataLength),
				new XElement("mediaSetTotalSize", set.Media.Sum(m => m.Received)),
				new XElement("defaultMediaDuration", defaultMedia == null ? null : (object)defaultMedia.Duration),
				new XElement("createDate", Date(set.Created)),
				new XElement("modifyDate", Date(set.Modified)),
				new XElement("bandwidth", set.Bandwidth),
				new XElement("views", set.Views),
				new XElement("thumbnailID", set.ThumbnailId),
				new XElement("firstFrameId", set.FirstFrameId),
				new XElement("contentUrlList",
					new XElement("defaultMediaContentUrl", ContentUrl(call, set.DefaultMedia)),
					new XElement("thumbnailContentUrl", ContentUrl(call, set.ThumbnailId)),
					new XElement("firstFrameContentUrl", ContentUrl(call, set.FirstFrameId))),
				new XElement("mediaList", set.Media.Where(m => m.IsFinished).Select(m => new XElement("mediaId", m.MediaId))),
				new XElement("unfinishedMediaList", set.Media.Where(m => !m.IsFinished).Select(m => new XElement("mediaId", m.MediaId))));
		}

		private object Screencast_MediaSet_GetList(Call call)
		{
			User user = OwnAccount(call);
			IEnumerable<MediaSet> sets = List(_store.MediaSets.Where(s => s.OwnerId == user.UserId), call, s => s.Title, s => s.Created, s => s.Modified);
			return new XElement("mediaSetList", sets.Select(s => new XElement("mediaSetId", s.MediaSetId)));
		}

		private object Screencast_MediaSet_GetUrl(Call call)
		{
			MediaSet set = ReadableSet(call);
			string groupId = call.Get("mediaGroupId");
			return new XElement("url", call.BaseUrl + "media/" + set.MediaSetId + (groupId == null ? string.Empty : "?folder=" + groupId));
		}

		private object Screencast_MediaSet_SendInvitation(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			return Invite(call, set.Invitations, set.Title);
		}

		private object Screencast_MediaSet_SetDefaultMedia(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			Media media = set.Media.FirstOrDefault(m => m.MediaId == call.Get("mediaId"));
			if (media == null)
				throw Fail(ErrorCode.MediaDoesNotExist, "The media set does not hold that media.");
			set.DefaultMedia = media.MediaId;
			media.ForceDownloadOnly = call.Flag("forceDownloadOnly");
			media.FileName = call.Get("fileName") ?? media.FileName;
			if (call.Number("width") > 0)
				media.Width = (int)call.Number("width");
			if (call.Number("height") > 0)
				media.Height = (int)call.Number("height");
			if (call.Number("duration") > 0)
				media.Duration = (int)call.Number("duration");
			set.Modified = DateTime.Now;
			return null;
		}

		private object Screencast_MediaSet_SetIsCommentVisible(Call call)
		{
			OwnSet(call, "mediaSetGuid").IsCommentVisible = call.Flag("isCommentVisible");
			return null;
		}

		private object Screencast_MediaSet_SetIsCommentEnabled(Call call)
		{
			OwnSet(call, "mediaSetGuid").IsCommentEnabled = call.Flag("isCommentEnabled");
			return null;
		}

		private object Screencast_MediaSet_SetIsCommentEmailNotificationEnabled(Call call)
		{
			OwnSet(call, "mediaSetGuid").IsCommentEmailNotificationEnabled = call.Flag("isCommentEmailNotificationEnabled");
			return null;
		}

		private object Screencast_MediaSet_SetRdtData(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			set.RdtData = call.FileData;
			set.RdtLocation = call.Get("location");
			return new XElement("update", 1);
		}

		/// <summary>A finished media of the caller's set named by mediaSetGuid and mediaGuid.</summary>
		private MediaSet SetWithFinishedMedia(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetGuid");
			if (!set.Media.Any(m => m.MediaId == call.Get("mediaGuid") && m.IsFinished))
				throw Fail(ErrorCode.MediaDoesNotExist, "The media set holds no finished media with that id.");
			return set;
		}

		private object Screencast_MediaSet_GenerateThumbnail(Call call)
		{
			SetWithFinishedMedia(call).ThumbnailId = Guid.NewGuid().ToString();
			return null;
		}

		private object Screencast_MediaSet_GenerateFirstFrame(Call call)
		{
			SetWithFinishedMedia(call).FirstFrameId = Guid.NewGuid().ToString();
			return null;
		}

		private object Screencast_MediaSet_AddControllerParameter(Call call)
		{
			MediaSet set = OwnSet(call, "mediaSetId");
			string name = call.Required("name");
			set.ControllerParameters.RemoveAll(f => f.Name == name);
			Field field = new Field();
			field.Name = name;
			field.Value = call.Get("value") ?? string.Empty;
			set.ControllerParameters.Add(field);
			return new XElement("update", "success");
		}
		#endregion

		#region MediaGroup, Customization, Template
		private object Screencast_MediaGroup_Create(Call call)
		{
			User caller = Caller(call);
			string title = call.Required("title");
			if (_store.MediaGroups.Any(g => g.OwnerId == caller.UserId && string.Equals(g.Title, title, StringComparison.OrdinalIgnoreCase)))
				throw Fail(ErrorCode.MediaGroupNameAlreadyExists, "A folder with that title exists.");
			MediaGroup group = new MediaGroup();
			group.OwnerId = caller.UserId;
			group.Title = title;
			group.Description = call.Get("description");
			_store.MediaGroups.Add(group);
			return new XElement("mediaGroupId", group.MediaGroupId);
		}

		private object Screencast_MediaGroup_Delete(Call call)
		{
			_store.MediaGroups.Remove(OwnGroup(call, "mediaGroupId"));
			return null;
		}

		private object Screencast_MediaGroup_SetRSSFeed(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			group.RssFeed = call.Flag("rssFeed");
			group.Modified = DateTime.Now;
			return null;
		}

		private object Screencast_MediaGroup_SetITunesFeed(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			group.ITunesFeed = call.Flag("iTunesFeed");
			group.Modified = DateTime.Now;
			return null;
		}

		private object Screencast_MediaGroup_SetAccess(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			string access = call.Get("accessLevel");
			if (!new[] { "Public", "Authenticated", "Hidden", "PasswordProtected" }.Contains(access))
				throw Fail(ErrorCode.InvalidPrivacyLevel, "Unknown access level.");
			group.AccessLevel = access;
			group.Modified = DateTime.Now;
			return null;
		}

		private object Screencast_MediaGroup_SetPassword(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			group.Password = call.Get("password");
			group.Modified = DateTime.Now;
			return null;
		}

		private object Screencast_MediaGroup_AddMediaSet(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			MediaSet set = OwnSet(call, "mediaSetId");
			if (!group.MediaSetIds.Contains(set.MediaSetId))
				group.MediaSetIds.Add(set.MediaSetId);
			group.Modified = DateTime.Now;
			return null;
		}

		/// <summary>One set as a folder or playlist lists it, with the access of that folder or playlist.</summary>
		private XElement SetSummary(MediaSet set, string access)
		{
			return new XElement("mediaSetInfo",
				new XElement("mediaSetGuid", set.MediaSetId),
				new XElement("ownerId", set.OwnerId),
				new XElement("title", set.Title),
				new XElement("description", set.Description),
				new XElement("mediaSetAccess", access),
				new XElement("defaultMedia", set.DefaultMedia),
				new XElement("createDate", Date(set.Created)),
				new XElement("modifyDate", Date(set.Modified)),
				new XElement("thumbnailID", set.ThumbnailId),
				new XElement("defaultMediaFileSize", set.Media.Where(m => m.MediaId == set.DefaultMedia).Sum(m => m.DataLength)),
				new XElement("mediaSetTotalSize", set.Media.Sum(m => m.Received)),
				new XElement("bandwidth", set.Bandwidth),
				new XElement("views", set.Views));
		}

		/// <summary>A folder's fields, and its lists (sorted and paged by the call) when asked for.</summary>
		private IEnumerable<XElement> GroupInfo(MediaGroup group, Call call, bool includeLists)
		{
			List<XElement> info = new List<XElement>
			{
				new XElement("mediaGroupId", group.MediaGroupId),
				new XElement("title", group.Title),
				new XElement("description", group.Description),
				new XElement("accessLevel", group.AccessLevel),
				new XElement("ownerId", group.OwnerId),
				new XElement("ownerName", UserWithId(group.OwnerId).UserName),
				new XElement("templateId", group.TemplateId),
				new XElement("modifyDate", Date(group.Modified)),
				new XElement("password", group.Password),
				new XElement("numberOfSets", group.MediaSetIds.Count),
				new XElement("templateLogo", group.TemplateName),
				new XElement("showMediaOnly", false.ToString()),
				new XElement("rssFeed", group.RssFeed.ToString()),
				new XElement("iTunesFeed", group.ITunesFeed.ToString()),
				new XElement("size", SetsWithIds(group.MediaSetIds).SelectMany(s => s.Media).Sum(m => m.Received))
			};
			if (includeLists)
			{
				IEnumerable<MediaSet> sets = List(SetsWithIds(group.MediaSetIds), call, s => s.Title, s => s.Created, s => s.Modified);
				info.Add(new XElement("mediaSetList", sets.Select(s => new XElement("mediaSetId", s.MediaSetId))));
				info.Add(new XElement("mediaSetInfoList", sets.Select(s => SetSummary(s, group.AccessLevel))));
				info.Add(new XElement("allowedUsersList"));
				info.Add(new XElement("unacceptedInvitesList", group.Invitations.Select(i =>
					new XElement("invite", new XAttribute("email", i.Email), new XAttribute("inviteId", i.InviteId)))));
			}
			return info;
		}

		private object Screencast_MediaGroup_GetList(Call call)
		{
			User user = OwnAccount(call);
			string setId = call.Get("mediaSetId");
			IEnumerable<MediaGroup> groups = List(_store.MediaGroups.Where(g => g.OwnerId == user.UserId && (setId == null || g.MediaSetIds.Contains(setId))),
				call, g => g.Title, g => g.Created, g => g.Modified);
			if (call.Flag("includeBasicInfo"))
				return new XElement("mediaGroupInfoList", groups.Select(g => new XElement("mediaGroupInfo", GroupInfo(g, call, false))));
			return new XElement("mediaGroupList", groups.Select(g => new XElement("mediaGroupId", g.MediaGroupId)));
		}

		private object Screencast_MediaGroup_GetInfo(Call call)
		{
			MediaGroup group = GroupWithId(call.Get("mediaGroupId"));
			CheckRead(group.OwnerId, group.AccessLevel, group.Password, CallerOrNull(call), call);
			return GroupInfo(group, call, call.Get("includeLists") != "False");
		}

		private object Screencast_MediaGroup_SendInvitation(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			return Invite(call, group.Invitations, group.Title);
		}

		private object Screencast_MediaGroup_FindByUserAndTitle(Call call)
		{
			Caller(call);
			User user = Account(call);
			MediaGroup group = _store.MediaGroups.FirstOrDefault(g => g.OwnerId == user.UserId && string.Equals(g.Title, call.Get("title"), StringComparison.OrdinalIgnoreCase));
			if (group == null)
				throw Fail(ErrorCode.MediaGroupNotFound, "No folder with that title.");
			return new XElement("mediaGroupId", group.MediaGroupId);
		}

		private object Screencast_MediaGroup_GetDefault(Call call)
		{
			Caller(call);
			User user = Account(call);
			MediaGroup group = _store.MediaGroups.FirstOrDefault(g => g.OwnerId == user.UserId);
			if (group == null)
				throw Fail(ErrorCode.MediaGroupNotFound, "The account has no folder.");
			return new XElement("mediaGroupId", group.MediaGroupId);
		}

		private void TakeTemplate(MediaGroup group, Template template)
		{
			if (template == null)
				throw Fail(ErrorCode.TemplateDoesNotExist, "No such template.");
			group.TemplateId = template.TemplateId;
			group.TemplateName = template.Title;
			group.Modified = DateTime.Now;
		}

		private object Screencast_MediaGroup_SetTemplate(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupGuid");
			TakeTemplate(group, _store.Templates.FirstOrDefault(t => t.TemplateId == call.Number("templateId")));
			return null;
		}

		private object Screencast_Customization_MediaGroup_SetCustomizationGuidFromTemplate(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			TakeTemplate(group, _store.Templates.FirstOrDefault(t => t.Title == call.Get("templateName")));
			return new XElement("templateName", group.TemplateName);
		}

		private object Screencast_Customization_MediaGroup_Clear(Call call)
		{
			MediaGroup group = OwnGroup(call, "mediaGroupId");
			group.TemplateId = 0;
			group.TemplateName = null;
			return new XElement("Clear", true.ToString());
		}

		private object Screencast_Template_GetList(Call call)
		{
			Caller(call);
			return new XElement("templates", _store.Templates.Select(t => new XElement("template",
				new XElement("templateId", t.TemplateId), new XElement("title", t.Title), new XElement("type", t.Type))));
		}
		#endregion

		#region Playlist
		private object Screencast_Playlist_GetList(Call call)
		{
			User user = OwnAccount(call);
			string setId = call.Get("mediaSetId");
			IEnumerable<Playlist> playlists = List(_store.Playlists.Where(p => p.OwnerId == user.UserId && (setId == null || p.MediaSetIds.Contains(setId))),
				call, p => p.Title, p => p.Created, p => p.Modified);
			bool basicInfo = call.Flag("includeBasicInfo");
			return new XElement("playlistInfoList", playlists.Select(p => new XElement("playlistInfo",
				new XElement("playlistId", p.PlaylistId),
				new XElement("title", p.Title),
				new XElement("description", p.Description),
				new XElement("accessLevel", p.AccessLevel),
				new XElement("ownerId", p.OwnerId),
				new XElement("ownerName", user.UserName),
				new XElement("modifyDate", Date(p.Modified)),
				new XElement("password", p.Password),
				new XElement("numberOfItems", p.MediaSetIds.Count),
				new XElement("rssFeed", p.RssFeed.ToString()),
				new XElement("iTunesFeed", p.ITunesFeed.ToString()),
				new XElement("mediaSetList", p.MediaSetIds.Select(id => new XElement("mediaSetId", id))),
				basicInfo ? new XElement("mediaSetInfoList", SetsWithIds(p.MediaSetIds).Select(s => SetSummary(s, p.AccessLevel))) : null)));
		}

		private object Screencast_Playlist_Delete(Call call)
		{
			User caller = Caller(call);
			Playlist playlist = PlaylistWithId(call.Get("playlistId"));
			CheckOwner(caller, playlist.OwnerId);
			_store.Playlists.Remove(playlist);
			return null;
		}
		#endregion
	}
}
