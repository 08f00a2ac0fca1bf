/*
 * Reads playlist data from the Screencast API. GetList builds the query parameters, runs a GET
 * call through MethodCaller and turns each child of the response's playlistInfoList into a
 * PlaylistInfo. PlaylistInfo.FromXml fills its own fields and, for each entry of an embedded
 * mediaSetInfoList, creates a MediaSetInfo that parses itself. Both info classes expose read-only
 * views of what was parsed, apart from a few MediaSetInfo setters. Delete sends one playlist id
 * and reports success as a boolean.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	public class Playlist
	{

		/// <summary>
		/// Holds one playlist as parsed from XML. Fields stay at their defaults (null, zero, false
		/// or an empty collection) until FromXml is called.
		/// </summary>
		public class PlaylistInfo
		{
			private string _playlistId;
			private string _title;
			private string _description;
			private Enumerations.PrivacyLevel _accessLevel;
			private string _ownerId;
			private string _ownerName;
			private string _password;
			/// <summary>
			/// Filled from the "numberOfItems" element, not from a tag of its own name.
			/// </summary>
			private long _numberOfSets;
			private bool _rssFeed;
			private bool _iTunesFeed;

			public string PlaylistId
			{
				get { return _playlistId; }
			}

			public string Title
			{
				get { return _title; }
			}

			public string Description
			{
				get { return _description; }
			}

			public Enumerations.PrivacyLevel AccessLevel
			{
				get { return _accessLevel; }
			}

			public string OwnerId
			{
				get { return _ownerId; }
			}

			public string OwnerName
			{
				get { return _ownerName; }
			}

			/// <summary>
			/// Starts as DateTime's default (year 1) and is replaced by FromXml from the required
			/// "modifyDate" element.
			/// </summary>
			private DateTime _modifyDate = new DateTime();
			public DateTime ModifyDate
			{
				get { return _modifyDate; }
			}

			public string Password
			{
				get { return _password; }
			}

			public long numberOfSets
			{
				get { return _numberOfSets; }
			}

			public bool RssFeed
			{
				get { return _rssFeed; }
			}

			public bool ITunesFeed
			{
				get { return _iTunesFeed; }
			}

			/// <summary>
			/// The collection properties return the instance's own list and dictionary objects, so
			/// callers can change its contents directly.
			/// </summary>
			private List<string> _mediaSetIds = new List<string>();
			public List<string> MediaSetIds
			{
				get { return _mediaSetIds; }
			}

			private List<MediaSetInfo> _mediaSetsInfo = new List<MediaSetInfo>();
			public List<MediaSetInfo> MediaSetsInfo
			{
				get { return _mediaSetsInfo; }
			}

			private List<string> _allowedUserIds = new List<string>();
			public List<string> AllowedUserIds
			{
				get { return _allowedUserIds; }
			}

			private Dictionary<string, string> _pendingInvitations = new Dictionary<string, string>();
			public Dictionary<string, string> PendingInvitations
			{
				get { return _pendingInvitations; }
			}

			/// <summary>
			/// Fills the playlist from one playlist element. Required elements (title, accessLevel,
			/// ownerId, ownerName, modifyDate, numberOfItems, rssFeed, iTunesFeed) throw
			/// XmlValueNotFoundException when missing or empty, while playlistId, description and
			/// password fall back to an empty string. The four list sections are optional, and
			/// their entries are appended to the existing collections rather than replacing them.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				XmlNode node = null;

				_playlistId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "playlistId");
				_title = MethodCaller.ParseXmlReturnString(xmlNode, "title");
				_description = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "description");

				string privacyLevel = MethodCaller.ParseXmlReturnString(xmlNode, "accessLevel");
				// Unlike Enumerations.MediaAccessLevelFromXml, this comparison ignores case, so
				// "hidden" maps to Hidden; any other text throws.
				if (String.Compare(privacyLevel, "Public", true) == 0)
				{
					_accessLevel = Enumerations.PrivacyLevel.Public;
				}
				else if (String.Compare(privacyLevel, "Authenticated", true) == 0)
				{
					_accessLevel = Enumerations.PrivacyLevel.Authenticated;
				}
				else if (String.Compare(privacyLevel, "PasswordProtected", true) == 0)
				{
					_accessLevel = Enumerations.PrivacyLevel.PasswordProtected;
				}
				else if (String.Compare(privacyLevel, "Hidden", true) == 0)
				{
					_accessLevel = Enumerations.PrivacyLevel.Hidden;
				}
				else
				{
					throw new ScreencastException("Unknown privacy level", ScreencastException.ErrorCode.InvalidPrivacyLevel);
				}

				_ownerId = MethodCaller.ParseXmlReturnString(xmlNode, "ownerId");
				_ownerName = MethodCaller.ParseXmlReturnString(xmlNode, "ownerName");
				_modifyDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "modifyDate"));
				_password = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "password");
				// Non-numeric text makes the Int64 parser throw, and that exception is not caught
				// here.
				_numberOfSets = MethodCaller.ParseXmlReturnInt64(xmlNode, "numberOfItems");
				// The booleans must read "true" or "false" in any case; other text makes
				// Convert.ToBoolean throw.
				_rssFeed = MethodCaller.ParseXmlReturnBoolean(xmlNode, "rssFeed");
				_iTunesFeed = MethodCaller.ParseXmlReturnBoolean(xmlNode, "iTunesFeed");

				// Each child's inner text is taken as one media set id, whatever the child
				// element's name.
				node = xmlNode.SelectSingleNode("mediaSetList");
				if (node != null)
				{
					foreach (XmlNode childNode in node.ChildNodes)
					{
						_mediaSetIds.Add(childNode.InnerText);
					}
				}

				// Each child becomes a fully parsed MediaSetInfo, so one bad child aborts the
				// whole playlist parse.
				node = xmlNode.SelectSingleNode("mediaSetInfoList");
				if (node != null)
				{
					foreach (XmlNode childNode in node.ChildNodes)
					{
						MediaSetInfo newInfo = new MediaSetInfo();
						newInfo.FromXml(childNode);
						_mediaSetsInfo.Add(newInfo);
					}
				}

				node = xmlNode.SelectSingleNode("allowedUsersList");
				if (node != null)
				{
					foreach (XmlNode childNode in node.ChildNodes)
					{
						_allowedUserIds.Add(childNode.InnerText);
					}
				}

				// Invitations are keyed by the "email" attribute, with the "inviteId" attribute as
				// the value. A repeated email keeps the first invite id and drops later ones, so
				// two entries for the same address leave one pair.
				node = xmlNode.SelectSingleNode("unacceptedInvitesList");
				if (node != null)
				{
					foreach (XmlNode childNode in node.ChildNodes)
					{
						if (!_pendingInvitations.ContainsKey(childNode.Attributes["email"].Value))
						{
							_pendingInvitations.Add(childNode.Attributes["email"].Value, childNode.Attributes["inviteId"].Value);
						}
					}
				}
			}

		}

		/// <summary>
		/// Holds one media set summary parsed from XML. The size, duration, type, bandwidth and
		/// view properties also have public setters, so they can be changed after parsing.
		/// </summary>
		public class MediaSetInfo
		{
			private string _mediaSetId;
			private string _userId;
			private string _title;
			private string _description;
			private string _defaultMediaId;
			private string _defaultMediaFileSize;
			private string _mediaSetTotalSize;
			private string _defaultMediaDuration;
			private string _defaultMediaMediaType;
			private string _defaultMediaDisplayType;
			private string _thumbnailId;
			private string _thumbnailFilename;
			private string _thumbnailContentServerUrl;
			private long _bandwidth;
			private int _views;

			public string MediaSetId
			{
				get { return _mediaSetId; }
			}

			public string UserId
			{
				get { return _userId; }
			}

			public string Title
			{
				get { return _title; }
			}

			public string Description
			{
				get { return _description; }
			}

			/// <summary>
			/// Starts as PasswordProtected, but FromXml always overwrites it, using Public when
			/// "mediaSetAccess" is absent.
			/// </summary>
			private Enumerations.PrivacyLevel _accessLevel = Enumerations.PrivacyLevel.PasswordProtected;
			public Enumerations.PrivacyLevel AccessLevel
			{
				get { return _accessLevel; }
			}

			public string DefaultMediaId
			{
				get { return _defaultMediaId; }
			}

			public String DefaultMediaFileSize
			{
				get { return _defaultMediaFileSize; }
				set { _defaultMediaFileSize = value; }
			}

			public String MediaSetTotalSize
			{
				get { return _mediaSetTotalSize; }
				set { _mediaSetTotalSize = value; }
			}

			public String DefaultMediaDuration
			{
				get { return _defaultMediaDuration; }
				set { _defaultMediaDuration = value; }
			}

			public String DefaultMediaMediaType
			{
				get { return _defaultMediaMediaType; }
				set { _defaultMediaMediaType = value; }
			}

			public String DefaultMediaDisplayType
			{
				get { return _defaultMediaDisplayType; }
				set { _defaultMediaDisplayType = value; }
			}

			/// <summary>
			/// CreateDate and ModifyDate read DateTime.MinValue until FromXml parses them.
			/// </summary>
			private DateTime _createDate = DateTime.MinValue;
			public DateTime CreateDate
			{
				get { return _createDate; }
			}

			private DateTime _modifyDate = DateTime.MinValue;
			public DateTime ModifyDate
			{
				get { return _modifyDate; }
			}

			public string ThumbnailId
			{
				get { return _thumbnailId; }
			}

			public string ThumbnailFilename
			{
				get { return _thumbnailFilename; }
			}

			public string ThumbnailContentServerUrl
			{
				get { return _thumbnailContentServerUrl; }
			}

			public long Bandwidth
			{
				get { return _bandwidth; }
				set { _bandwidth = value; }
			}

			public int Views
			{
				get { return _views; }
				set { _views = value; }
			}

			/// <summary>
			/// Only mediaSetGuid, ownerId, createDate, modifyDate, bandwidth and views are
			/// required, and a missing one throws XmlValueNotFoundException. The other strings,
			/// including the thumbnail fields, become empty when absent.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				_mediaSetId = MethodCaller.ParseXmlReturnString(xmlNode, "mediaSetGuid");
				_userId = MethodCaller.ParseXmlReturnString(xmlNode, "ownerId");
				_title = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "title");
				_description = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "description");
				// The privacy text is matched exactly, so an unrecognized value throws a
				// ScreencastException with InvalidPrivacyLevel.
				_accessLevel = Enumerations.MediaAccessLevelFromXml(xmlNode.SelectSingleNode("mediaSetAccess"));
				_defaultMediaId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMedia");
				_createDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "createDate"));
				_modifyDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "modifyDate"));
				_thumbnailId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "thumbnailID");
				_thumbnailFilename = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "thumbnailFilename");
				_thumbnailContentServerUrl = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "thumbnailContentServerUrl");
				DefaultMediaFileSize = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaFileSize");
				DefaultMediaDuration = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaDuration");
				MediaSetTotalSize = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetTotalSize");
				DefaultMediaMediaType = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaMediaType");
				DefaultMediaDisplayType = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaDisplayType");

				_bandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "bandwidth");
				_views = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "views");
			}
		}

		/// <summary>
		/// Requests playlists for the account that accountId adds to the parameters. mediaSetId,
		/// sortOrder and filter are sent only when non-null and non-empty, while startValue,
		/// numberToGet and includeBasicInfo are always sent. For example, startValue 0, numberToGet
		/// 20 and no filter sends startValue=0, numberToGet=20 and includeBasicInfo=True plus the
		/// account fields.
		/// </summary>
		public static List<PlaylistInfo> GetList(AccountIdentifier accountId, string mediaSetId, int startValue, 
			int numberToGet, string sortOrder, string filter, bool includeBasicInfo, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			accountId.AddToParameters(parameters);
			if (mediaSetId != null && mediaSetId != String.Empty)
			{
				parameters.Add("mediaSetId", mediaSetId);
			}
			parameters.Add("startValue", startValue.ToString());
			parameters.Add("numberToGet", numberToGet.ToString());
			if (sortOrder != null && sortOrder != String.Empty)
			{
				parameters.Add("sortOrder", sortOrder);
			}
			if (filter != null && filter != String.Empty)
			{
				parameters.Add("filter", filter);
			}
			// Convert.ToString on a bool writes "True" or "False" with a capital first letter.
			parameters.Add("includeBasicInfo", Convert.ToString(includeBasicInfo));

			List<PlaylistInfo> infoList = new List<PlaylistInfo>();

			// Transport, response and API errors reach the caller as a ScreencastException wrapped
			// by MethodCaller.
			XmlNode xmlResponse = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.Playlist.GetList", parameters);

			XmlNode playlistInfoList = xmlResponse.SelectSingleNode("playlistInfoList");
			// Children are parsed in order, so the result keeps the response's order; an empty
			// playlistInfoList yields an empty list.
			foreach (XmlNode node in playlistInfoList.ChildNodes)
			{
				PlaylistInfo info = new PlaylistInfo();
				info.FromXml(node);
                infoList.Add(info);
			}

			return infoList;
		}

		/// <summary>
		/// Deletes one playlist. The result is true whenever the call returns without throwing,
		/// because errors are reported as exceptions rather than as false.
		/// </summary>
		public static Boolean Delete(string playlistId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("playlistId", playlistId);

			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.Playlist.Delete", parameters);
		}

	}
}
