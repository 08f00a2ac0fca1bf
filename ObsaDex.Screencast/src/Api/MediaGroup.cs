/*
 * Wraps the remote Screencast.MediaGroup service methods as static calls and turns their XML
 * replies into objects. Each call builds a NameValueCollection of request parameters, passes it
 * with the caller's auth code to MethodCaller, and returns either a boolean, a single id string or
 * an XML node to parse. The nested info classes are filled by their FromXml methods: GetList and
 * GetInfo create a MediaGroupInfo and call its FromXml, which creates one MediaSetInfo for each
 * child of a mediaSetInfoList. Most info properties have private setters, so FromXml or the id
 * constructor is the only way they get values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using ObsaDex.Screencast.Net.Rest;
using PrivacyLevel = ObsaDex.Screencast.Api.Enumerations.PrivacyLevel;

namespace ObsaDex.Screencast.Api
{
	public class MediaGroup
	{
		/// <summary>
		/// Data for one media group, filled from a reply node. FromXml appends to the four
		/// collections and never clears them. Calling it twice on one instance therefore repeats
		/// ids, set infos and allowed users, while pending invitations skip emails already present.
		/// </summary>
		public class MediaGroupInfo
		{
			private PrivacyLevel _accessLevel;
			/// <summary>
			/// The readonly collections are returned directly by the properties below, so callers
			/// share and can change the same instances that FromXml fills.
			/// </summary>
			private readonly List<string> _mediaSetIds = new List<string>();
			private readonly List<MediaSetInfo> _mediaSetsInfo = new List<MediaSetInfo>();
			private readonly List<String> _allowedUserIds = new List<string>();
			/// <summary>
			/// Keyed by invitee email, with the invite id as the value.
			/// </summary>
			private readonly Dictionary<string, string> _pendingInvitations = new Dictionary<string, string>();

			public string MediaGroupId { get; private set; }
			public string Title { get; private set; }
			public string Description { get; private set; }
			public PrivacyLevel AccessLevel
			{
				get { return _accessLevel; }
			}
			public String OwnerId { get; private set; }
			public String OwnerName { get; private set; }
			public long TemplateId { get; private set; }
			public DateTime ModifyDate { get; private set; }

			public String Password { get; private set; }
			public bool ShowMediaOnly { get; private set; }
			public long Size { get; private set; }

			public long numberOfSets { get; private set; }
			public string TemplateLogo { get; private set; }
			public bool RssFeed { get; private set; }
			public bool ITunesFeed { get; private set; }

			public List<string> MediaSetIds { get { return _mediaSetIds; } }
			public List<MediaSetInfo> MediaSetsInfo { get { return _mediaSetsInfo; } }
			public List<string> AllowedUserIds { get { return _allowedUserIds; } }
			public Dictionary<string, string> PendingInvitations { get { return _pendingInvitations; } }

			/// <summary>
			/// Used by GetList and GetInfo just before FromXml, which fills every property.
			/// </summary>
			public MediaGroupInfo() { }
			/// <summary>
			/// Used by GetList when the reply lists only ids. All other properties keep their type
			/// defaults, so numbers are 0 and ModifyDate is DateTime.MinValue.
			/// </summary>
			public MediaGroupInfo(string mediaGroupId)
			{
				MediaGroupId = mediaGroupId;
			}

			/// <summary>
			/// Reads values from named child elements of xmlNode, then walks up to four optional
			/// list elements. Exceptions from parsing or from an unknown access level propagate to
			/// the caller.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				MediaGroupId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaGroupId");
				Title = MethodCaller.ParseXmlReturnString(xmlNode, "title");
				Description = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "description");
				// The access text is matched without regard to case, so "public" and "PUBLIC" both
				// give Public. Any other text throws ScreencastException with InvalidPrivacyLevel.
				// In that case the id, title and description have already been set, but nothing
				// after this point is.
				string access = MethodCaller.ParseXmlReturnString(xmlNode, "accessLevel");
				if (String.Compare(access, "Public", true) == 0)
				{
					_accessLevel = PrivacyLevel.Public;
				}
				else if (String.Compare(access, "Authenticated", true) == 0)
				{
					_accessLevel = PrivacyLevel.Authenticated;
				}
				else if (String.Compare(access, "PasswordProtected", true) == 0)
				{
					_accessLevel = PrivacyLevel.PasswordProtected;
				}
				else if (String.Compare(access, "Hidden", true) == 0)
				{
					_accessLevel = PrivacyLevel.Hidden;
				}
				else
				{
					throw new ScreencastException("Unknown privacy level", ScreencastException.ErrorCode.InvalidPrivacyLevel);
				}
				OwnerId = MethodCaller.ParseXmlReturnString(xmlNode, "ownerId");
				OwnerName = MethodCaller.ParseXmlReturnString(xmlNode, "ownerName");
				TemplateId = MethodCaller.ParseXmlReturnOptionalInt64(xmlNode, "templateId");
				// The date text is converted by ScreencastDateTime, not by DateTime parsing.
				ModifyDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "modifyDate"));
				Password = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "password");
				numberOfSets = MethodCaller.ParseXmlReturnInt64(xmlNode, "numberOfSets");
				TemplateLogo = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "templateLogo");
				ShowMediaOnly = MethodCaller.ParseXmlReturnOptionalBoolean(xmlNode, "showMediaOnly");
				RssFeed = MethodCaller.ParseXmlReturnBoolean(xmlNode, "rssFeed");
				ITunesFeed = MethodCaller.ParseXmlReturnBoolean(xmlNode, "iTunesFeed");
				Size = MethodCaller.ParseXmlReturnOptionalInt64(xmlNode, "size");


				// optional parameters
				XmlNode mediaSets = xmlNode.SelectSingleNode("mediaSetList");
				// When mediaSetList is absent the id list stays empty. Otherwise the InnerText of
				// every child is taken as an id, whatever the child element is named.
				if (mediaSets != null)
				{
					foreach (XmlNode node in mediaSets.ChildNodes)
					{
						_mediaSetIds.Add(node.InnerText);
					}
				}

				// Reuses the same variable for the second, richer list. Each of its children is a
				// full media set record rather than a bare id.
				mediaSets = xmlNode.SelectSingleNode("mediaSetInfoList");
				if (mediaSets != null)
				{
					foreach (XmlNode node in mediaSets.ChildNodes)
					{
						// Each child goes through MediaSetInfo.FromXml, so one malformed entry
						// stops the whole parse.
						MediaSetInfo info = new MediaSetInfo();
						info.FromXml(node);
						_mediaSetsInfo.Add(info);
					}
				}

				XmlNode allowedNode = xmlNode.SelectSingleNode("allowedUsersList");
				if (allowedNode != null)
				{
					foreach (XmlNode node in allowedNode.ChildNodes)
					{
						_allowedUserIds.Add(node.InnerText);
					}
				}

				XmlNode unacceptedNode = xmlNode.SelectSingleNode("unacceptedInvitesList");
				if (unacceptedNode != null)
				{
					foreach (XmlNode node in unacceptedNode.ChildNodes)
					{
						// Each child must carry both email and inviteId attributes; without them
						// the Value lookup throws. When an email repeats, the first inviteId is
						// kept. For example, entries (a@x, 1) then (a@x, 2) leave a@x mapped to 1.
						if (!_pendingInvitations.ContainsKey(node.Attributes["email"].Value))
						{
							_pendingInvitations.Add(node.Attributes["email"].Value, node.Attributes["inviteId"].Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// CollectionInfo holds information about a collection
		/// </summary>
		public class CollectionInfo
		{
			public string MediaGroupId { get; private set; }
			public string Title { get; private set; }
			public string Description { get; private set; }
			public PrivacyLevel AccessLevel
			{
				get { return _accessLevel; }
			}
			public DateTime ModifyDate
			{
				get { return _modifyDate; }
			}
			public string OwnerName { get; private set; }
			public int MediaSetCount { get; private set; }

			/// <summary>
			/// These initial values hold only until FromXml runs, which overwrites both. The
			/// element names this class reads differ from those MediaGroupInfo reads
			/// (mediaGroupGuid, mediaGroupAccess and so on).
			/// </summary>
			private PrivacyLevel _accessLevel = PrivacyLevel.PasswordProtected;
			private DateTime _modifyDate = DateTime.MinValue;

			public void FromXml(XmlNode xmlNode)
			{
				MediaGroupId = MethodCaller.ParseXmlReturnString(xmlNode, "mediaGroupGuid");
				Title = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaGroupTitle");
				Description = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaGroupDesc");
				// Access is decoded by Enumerations.MediaAccessLevelFromXml from the
				// mediaGroupAccess node, not by the string matching used in MediaGroupInfo.
				_accessLevel = Enumerations.MediaAccessLevelFromXml(xmlNode.SelectSingleNode("mediaGroupAccess"));
				_modifyDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "mediaGroupModifyDate"));
				OwnerName = MethodCaller.ParseXmlReturnString(xmlNode, "mediaGroupOwnerUserName");
				// The count arrives as a 64-bit value and is narrowed to int.
				MediaSetCount = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "mediaGroupMediaSetCount");
			}
		}

		/// <summary>
		/// One media set's summary, built by MediaGroupInfo.FromXml for each mediaSetInfoList
		/// entry. The size, duration, type, bandwidth and views properties have public setters, so
		/// callers can change them after parsing.
		/// </summary>
		public class MediaSetInfo
		{
			private PrivacyLevel _accessLevel = PrivacyLevel.PasswordProtected;
			private long _bandwidth;
			private DateTime _createDate = DateTime.MinValue;
			private DateTime _modifyDate = DateTime.MinValue;
			private int _views;

			public string MediaSetId { get; private set; }
			public string UserId { get; private set; }
			public string Title { get; private set; }
			public string Description { get; private set; }
			public PrivacyLevel AccessLevel
			{
				get { return _accessLevel; }
			}
			public string DefaultMediaId { get; private set; }
			/// <summary>
			/// Sizes, durations and media types stay as the raw reply strings and are not converted
			/// to numbers.
			/// </summary>
			public string DefaultMediaFileSize { get; set; }
			public string MediaSetTotalSize { get; set; }
			public string DefaultMediaDuration { get; set; }
			public string DefaultMediaMediaType { get; set; }
			public string DefaultMediaDisplayType { get; set; }
			public DateTime CreateDate
			{
				get { return _createDate; }
			}
			public DateTime ModifyDate
			{
				get { return _modifyDate; }
			}
			public String ThumbnailId { get; private set; }
			public String ThumbnailFilename { get; private set; }
			public String ThumbnailContentServerUrl { get; private set; }
			public Int64 Bandwidth
			{
				get { return _bandwidth; }
				set { _bandwidth = value; }
			}
			public int Views
			{
				get { return _views; }
				set { _views = value; }
			}

			public void FromXml(XmlNode xmlNode)
			{
				MediaSetId = MethodCaller.ParseXmlReturnString(xmlNode, "mediaSetGuid");
				UserId = MethodCaller.ParseXmlReturnString(xmlNode, "ownerId");
				Title = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "title");
				Description = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "description");
				// Uses the same access decoder as CollectionInfo, but reads the mediaSetAccess
				// element.
				_accessLevel = Enumerations.MediaAccessLevelFromXml(xmlNode.SelectSingleNode("mediaSetAccess"));

				  // may not be there
				DefaultMediaId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMedia");
				// Unlike the optional text fields around them, both dates are read with the
				// non-optional helper and converted by ScreencastDateTime.
				_createDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "createDate"));
				_modifyDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "modifyDate"));

				ThumbnailId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "thumbnailID");
				ThumbnailFilename = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "thumbnailFilename");
				ThumbnailContentServerUrl = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "thumbnailContentServerUrl");
				DefaultMediaFileSize = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaFileSize");
				MediaSetTotalSize = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetTotalSize");
				DefaultMediaDuration = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaDuration");
				DefaultMediaMediaType = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaMediaType");
				DefaultMediaDisplayType = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "defaultMediaDisplayType");
				// Bandwidth and views are read with the non-optional helper. Views is then
				// narrowed from 64 bits to int.
				_bandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "bandwidth");
				_views = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "views");

			}
		}

		/// <summary>
		/// Creates a group and returns the text of the reply's mediaGroupId element. Title is
		/// always sent. Description is skipped only when it equals string.Empty; a null description
		/// is not equal to it and is still added.
		/// </summary>
		public static String Create(String title, String description, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "title", title } };
			if (description != string.Empty)
			{
				parameters.Add("description", description);
			}

			return MethodCaller.PerformGetCallReturnString(authCode, "Screencast.MediaGroup.Create", parameters, "mediaGroupId");
		}

		/// <summary>
		/// Returns the service's boolean result for the deletion.
		/// </summary>
		public static bool Delete(String mediaGroupId, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupId", mediaGroupId } };

			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaGroup.Delete", parameters);
		}

		/// <summary>
		/// bool.ToString sends "True" or "False".
		/// </summary>
		public static bool SetRss(String mediaGroupId, bool enabled, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupId", mediaGroupId }, { "rssFeed", enabled.ToString() } };

			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaGroup.SetRSSFeed", parameters);
		}

		public static bool SetITunes(String mediaGroupId, bool enabled, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupId", mediaGroupId }, { "iTunesFeed", enabled.ToString() } };

			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaGroup.SetITunesFeed", parameters);
		}

		/// <summary>
		/// Enum ToString sends the member name, for example "Hidden". These are the same names
		/// MediaGroupInfo.FromXml accepts when reading access back.
		/// </summary>
		public static bool SetAccess(String mediaGroupId, PrivacyLevel access, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupId", mediaGroupId }, { "accessLevel", access.ToString() } };

			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaGroup.SetAccess", parameters);
		}

		public static bool SetPassword(String mediaGroupId, String password, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupId", mediaGroupId }, { "password", password } };

			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaGroup.SetPassword", parameters);
		}

		/// <summary>
		/// Account parameters come from accountId. startValue, numberToGet and includeBasicInfo are
		/// always sent, while mediaSetId, sortOrder and filter are sent only when non-empty. For
		/// example, startValue 0 and numberToGet 25 send "0" and "25".
		/// </summary>
		public static List<MediaGroupInfo> GetList(AccountIdentifier accountId, String mediaSetId, int startValue, int numberToGet, String sortOrder, String filter, bool includeBasicInfo, String authCode)
		{
			// optional parameters
			NameValueCollection parameters = new NameValueCollection();

			accountId.AddToParameters(parameters);

			if (!String.IsNullOrEmpty(mediaSetId))
				parameters.Add("mediaSetId", mediaSetId);

			parameters.Add("startValue", startValue.ToString());
			parameters.Add("numberToGet", numberToGet.ToString());

			if (!String.IsNullOrEmpty(sortOrder))
				parameters.Add("sortOrder", sortOrder);

			if (!String.IsNullOrEmpty(filter))
				parameters.Add("filter", filter);

			parameters.Add("includeBasicInfo", Convert.ToString(includeBasicInfo));

			// make the call to the REST service
			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaGroup.GetList", parameters);

			// Returns null when the reply has neither list element, and an empty list when the
			// element exists but has no children.
			List<MediaGroupInfo> groups = null;
			XmlNode groupInfoListNode = xmlNode.SelectSingleNode("mediaGroupInfoList");
			// A mediaGroupInfoList is preferred and gives fully parsed groups.
			if (groupInfoListNode != null)
			{
				groups = new List<MediaGroupInfo>();
				foreach (XmlNode node in groupInfoListNode.ChildNodes)
				{
					MediaGroupInfo info = new MediaGroupInfo();
					info.FromXml(node);
					groups.Add(info);
				}
			}
			else
			{
				// The fallback list holds bare ids. Only children named mediaGroupId become
				// id-only MediaGroupInfo objects, and any other child is skipped.
				groupInfoListNode = xmlNode.SelectSingleNode("mediaGroupList");
				if (groupInfoListNode != null)
				{
					groups = new List<MediaGroupInfo>();
					foreach (XmlNode node in groupInfoListNode.ChildNodes)
					{
						if (node.Name == "mediaGroupId")
						{
							MediaGroupInfo info = new MediaGroupInfo(node.InnerText);
							groups.Add(info);
						}
					}
				}
			}

			return groups;
		}

		/// <summary>
		/// All four GetInfo overloads call the same service method and parse the reply into a new
		/// MediaGroupInfo. They differ only in the extra parameters sent, and password is sent only
		/// when non-empty.
		/// </summary>
		public static MediaGroupInfo GetInfo(String mediaGroupId, String password, String authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			MediaGroupInfo info = new MediaGroupInfo();

			// required parameters
			parameters.Add("mediaGroupId", mediaGroupId);

			// optional parameters
			if (!String.IsNullOrEmpty(password))
				parameters.Add("password", password);

			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaGroup.GetInfo", parameters);
			info.FromXml(xmlNode);

			return info;
		}

		public static MediaGroupInfo GetInfo(String mediaGroupId, String password, String sortOrder,
			String authCode, bool includeLists)
		{
			NameValueCollection parameters = new NameValueCollection();
			MediaGroupInfo info = new MediaGroupInfo();

			// required parameters
			parameters.Add("mediaGroupId", mediaGroupId);

			// optional parameters
			if (!String.IsNullOrEmpty(password))
				parameters.Add("password", password);
			// sortOrder is added even when null or empty, unlike password.
			parameters.Add("sortOrder", sortOrder);
			parameters.Add("includeLists", includeLists.ToString());


			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaGroup.GetInfo", parameters);
			info.FromXml(xmlNode);

			return info;
		}

		public static MediaGroupInfo GetInfo(String mediaGroupId, String password, String authCode, bool includeLists)
		{
			NameValueCollection parameters = new NameValueCollection();
			MediaGroupInfo info = new MediaGroupInfo();

			// required parameters
			parameters.Add("mediaGroupId", mediaGroupId);
			// includeLists is sent as "True" or "False".
			parameters.Add("includeLists", includeLists.ToString());

			// optional parameters
			if (!String.IsNullOrEmpty(password))
				parameters.Add("password", password);

			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaGroup.GetInfo", parameters);
			info.FromXml(xmlNode);

			return info;
		}

		public static MediaGroupInfo GetInfo(String mediaGroupId, String password, ApiListParameters listParams, String authCode)
		{
			// Rejects a null listParams before any parameter is built or any call is made;
			// listParams then adds its own keys.
			if (listParams == null) throw new ArgumentNullException("listParams");
			NameValueCollection parameters = new NameValueCollection();
			MediaGroupInfo info = new MediaGroupInfo();

			// required parameters
			parameters.Add("mediaGroupId", mediaGroupId);

			// optional parameters
			if (!String.IsNullOrEmpty(password))
				parameters.Add("password", password);

			listParams.AddToParameters(parameters);

			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaGroup.GetInfo", parameters);
			info.FromXml(xmlNode);

			return info;
		}

		/// <summary>
		/// Returns the service's boolean result for adding the set to the group.
		/// </summary>
		public static Boolean AddMediaSet(String mediaGroupId, String mediaSetId, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupId", mediaGroupId }, { "mediaSetId", mediaSetId } };

			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaGroup.AddMediaSet", parameters);
		}

		/// <summary>
		/// Sends the caller's CSV and message unchanged and returns the InnerText of each child of
		/// SentEmailResults.
		/// </summary>
		public static IList<String> SendInvitation(String mediaGroupId, String recipientsCsv, String replyTo, String invitationMsg, String authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupId", mediaGroupId }, { "replyTo", replyTo }, { "recipientsCsv", recipientsCsv }, { "invitationMsg", invitationMsg } };

			// make the call to the REST service
			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaGroup.SendInvitation", parameters);

			// The reply is expected to contain SentEmailResults; if it does not, reading
			// ChildNodes throws.
			XmlNode results = xmlNode.SelectSingleNode("SentEmailResults");

			List<String> resultRecipients = new List<String>();

			foreach (XmlNode node in results.ChildNodes)
			{
				resultRecipients.Add(node.InnerText);
			}

			return resultRecipients;
		}

		/// <summary>
		/// Joins the recipients into one comma-separated string, sends an empty message and returns
		/// the same SentEmailResults texts as the overload above.
		/// </summary>
		public static IList<String> SendInvitation(String mediaGroupId, IList<String> recipients, string replyTo, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();

			List<String> resultRecipients = new List<String>();

			String recipientsCsv = String.Empty;

			// required parameters
			parameters.Add("mediaGroupId", mediaGroupId);

			// must be blank for custom emails
			parameters.Add("invitationMsg", String.Empty);
			parameters.Add("replyTo", replyTo);

			// convert recipients to a CSV string
			for (Int32 i = 0; i < recipients.Count; i++)
			{
				// Commas go only between entries: ["a@x", "b@y"] gives "a@x,b@y", one entry gives
				// no comma, and an empty list sends an empty string.
				recipientsCsv += recipients[i];

				// don't add a comma at the end
				if (i < recipients.Count - 1)
					recipientsCsv += ",";
			}

			// add parameters to call
			parameters.Add("recipientsCsv", recipientsCsv);

			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaGroup.SendInvitation", parameters);

			// As in the other overload, a reply without SentEmailResults makes the loop below
			// throw.
			XmlNode results = xmlNode.SelectSingleNode("SentEmailResults");

			foreach (XmlNode node in results.ChildNodes)
			{
				resultRecipients.Add(node.InnerText);
			}

			return resultRecipients;
		}

		public static string FindByUserAndTitle(string title, AccountIdentifier accountId, string authCode)
		{
			// A null account throws before any request is made. The result is the text of the
			// reply's mediaGroupId element.
			if (accountId == null) throw new ArgumentNullException("accountId");

			// required parameters
			NameValueCollection parameters = new NameValueCollection();
			accountId.AddToParameters(parameters);
			parameters.Add("title", title);

			// make the call to the REST service
			return MethodCaller.PerformGetCallReturnString(authCode, "Screencast.MediaGroup.FindByUserAndTitle", parameters, "mediaGroupId");
		}

		/// <summary>
		/// Same pattern as FindByUserAndTitle, but only the account parameters are sent.
		/// </summary>
		public static string GetDefault(AccountIdentifier accountId, string authCode)
		{
			if (accountId == null) throw new ArgumentNullException("accountId");

			// required parameters
			NameValueCollection parameters = new NameValueCollection();

			accountId.AddToParameters(parameters);

			// make the call to the REST service
			return MethodCaller.PerformGetCallReturnString(authCode, "Screencast.MediaGroup.GetDefault", parameters, "mediaGroupId");
		}

		/// <summary>
		/// This call sends the key mediaGroupGuid, not mediaGroupId. Guid.ToString uses the
		/// hyphenated 8-4-4-4-12 form, and templateId is sent as decimal text.
		/// </summary>
		public static bool SetTemplate(Guid mediaGroupGuid, long templateId, string authCode)
		{
			// required parameters
			NameValueCollection parameters = new NameValueCollection { { "mediaGroupGuid", mediaGroupGuid.ToString() }, { "templateId", templateId.ToString() } };
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaGroup.SetTemplate", parameters);
		}

	}
}
