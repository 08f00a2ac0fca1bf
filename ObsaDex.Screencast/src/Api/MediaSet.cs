/*
 * Wraps the remote Screencast.MediaSet methods. Each static method builds its own
 * NameValueCollection of request parameters and passes it to MethodCaller with the auth code and a
 * method name. It then turns the reply into a string, a bool, a list of IDs, or a MediaSetInfo.
 * The methods share no state, so they can be called in any order. The GetInfo overloads create a
 * fresh MediaSetInfo and let its FromXml read the fields under a mediaSetInfo element. The nested
 * MediaSetAccess enum holds the two access levels that FromXml maps the reply's access text onto.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.Specialized;
using System.IO;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
public class MediaSet
{
		//Create a new media set
		public static string Create(string title, string description, string authCode)
		{
			// Title and description are only sent when non-empty, so a null or "" leaves the key
			// out of the request entirely. The string returned is whatever MethodCaller reads for
			// the "mediaSetId" name passed as the last argument.
			NameValueCollection parameters = new NameValueCollection();
			if (!string.IsNullOrEmpty(title))
			{
			parameters.Add("title", title);
			}
			if (!string.IsNullOrEmpty(description))
			{
			parameters.Add("description", description);
			}
			return MethodCaller.PerformGetCallReturnString(authCode, "Screencast.MediaSet.Create", parameters, "mediaSetId");
		}

		//Delete a single mediaSet
		public static bool Delete(string mediaSetId, string authCode)
		{
			// This overload sends only the set ID; the three-argument overload below can also add
			// a group ID.
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.Delete", parameters);
		}

		//Delete a media set through its group, if mediaGroupId is supplied
		public static bool Delete(string mediaSetId, string mediaGroupId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			// The check is a plain inequality with String.Empty, so only an exact "" omits the
			// key; a null mediaGroupId is not equal to String.Empty and is still added.
			if(mediaGroupId != String.Empty)
				parameters.Add("mediaGroupId", mediaGroupId);
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.Delete", parameters);
		}


		//Sets the title of a media set
		public static bool SetTitle(string mediaSetId, string title, string authCode)
		{
			// Unlike Create, the title is added without an emptiness check, so a null or empty
			// title is sent as given.
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			parameters.Add("title", title);
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.SetTitle", parameters);
		}

		//Sets the description of a media set
		public static bool SetDescription(string mediaSetId, string description, string authCode)
		{
			// Like SetTitle, the description is sent even when null or empty.
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			parameters.Add("description", description);
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.SetDescription", parameters);
		}

		//Returns all the information about a media set.
		public static MediaSetInfo GetInfo(string mediaSetId, string mediaGroupId,  string password, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			// In this overload mediaGroupId is always added, even when empty; only the password is
			// optional.
			parameters.Add("mediaGroupId", mediaGroupId);
			if (!string.IsNullOrEmpty(password))
			{
				parameters.Add("password", password);
			}
			// The reply node is handed whole to FromXml, which expects the data under a
			// mediaSetInfo child of this node.
			XmlNode infoNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaSet.GetInfo", parameters);
			MediaSetInfo mediaSetInfo = new MediaSetInfo();
			mediaSetInfo.FromXml(infoNode);
			return mediaSetInfo;
		}

		public static MediaSetInfo GetInfo(string mediaSetId, string mediaGroupId, string playlistId, string password, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			// Here the group ID and playlist ID are each omitted only when exactly ""; a null
			// value is still added, as in the three-argument Delete.
			if(mediaGroupId != String.Empty)
				parameters.Add("mediaGroupId", mediaGroupId);
			if(playlistId != String.Empty)
				parameters.Add("playlistId", playlistId);
			if (!string.IsNullOrEmpty(password))
			{
				parameters.Add("password", password);
			}
			XmlNode infoNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaSet.GetInfo", parameters);
			MediaSetInfo mediaSetInfo = new MediaSetInfo();
			mediaSetInfo.FromXml(infoNode);
			return mediaSetInfo;
		}

		public static MediaSetInfo GetInfo(string mediaSetId,  string authCode)
		{
			// The shortest GetInfo overload sends the set ID alone, with no group, playlist or
			// password.
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			XmlNode infoNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaSet.GetInfo", parameters);
			MediaSetInfo mediaSetInfo = new MediaSetInfo();
			mediaSetInfo.FromXml(infoNode);
			return mediaSetInfo;
		}


		//Returns a list of IDs of the media sets that match the supplied criteria
		public static IList<string> GetList(AccountIdentifier accountId, ApiListParameters listParams, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			// Both helpers write their own keys into the same collection, account first and list
			// options second. If both add the same key, NameValueCollection.Add keeps both values
			// under that one key rather than replacing the first.
			accountId.AddToParameters(parameters);
			listParams.AddToParameters(parameters);
			XmlNode listNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaSet.GetList", parameters);
			// If the reply has no mediaSetList child, SelectSingleNode returns null and reading
			// ChildNodes on the next line throws NullReferenceException.
			XmlNode mediaList = listNode.SelectSingleNode("mediaSetList");
			List<string> list = new List<string>();
			// Every child node's InnerText is taken in document order, whatever the child's name.
			// An empty mediaSetList gives an empty list, not null.
			foreach(XmlNode node in mediaList.ChildNodes)
			{
				list.Add(node.InnerText);
			}
			return list;
		}

		public static string GetUrl(string mediaSetId, string mediaGroupId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			// Both IDs are always added here, with no emptiness checks; the string returned is the
			// value MethodCaller reads for "url".
			parameters.Add("mediaSetId", mediaSetId);
			parameters.Add("mediaGroupId", mediaGroupId);
			return MethodCaller.PerformGetCallReturnString(authCode, "Screencast.MediaSet.GetUrl", parameters, "url");
		}

		//Sends an invitation for the media set to the recipients and returns the list of
		// the email addresses to which emails were sent.
		public static IList<string> SendInvitation(string mediaSetId, string recipientsCsv, string replyTo, string invitationMsg, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			// All four values are always added. The recipients go as one comma-separated string
			// and are not split or checked here.
			parameters.Add("mediaSetId", mediaSetId);
			parameters.Add("replyTo", replyTo);
			parameters.Add("recipientsCsv", recipientsCsv);
			parameters.Add("invitationMsg", invitationMsg);
			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.MediaSet.SendInvitation", parameters);
			// The returned list is the InnerText of each child of SentEmailResults, in document
			// order. A reply without that element makes the loop throw NullReferenceException.
			XmlNode emailList = xmlNode.SelectSingleNode("SentEmailResults");
			List<string> list = new List<string>();
			foreach(XmlNode node in emailList.ChildNodes)
			{
				list.Add(node.InnerText);
			}
			return list;
		}

		/// <summary>
		/// Shorthand for the four-argument overload with forceDownloadOnly set to false, so the
		/// flag is still sent, as "False".
		/// </summary>
		public static bool SetDefaultMedia(string mediaSetId, string mediaId, string authCode)
		{
			return SetDefaultMedia(mediaSetId, mediaId, false, authCode);
		}

		//Sets the default media of a media set
		public static bool SetDefaultMedia(string mediaSetId, string mediaId, bool forceDownloadOnly, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			parameters.Add("mediaId", mediaId);
			// bool.ToString() gives "True" or "False", so that is the text the server receives.
			parameters.Add("forceDownloadOnly", forceDownloadOnly.ToString());
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.SetDefaultMedia", parameters);
		}

		/// <summary>
		/// This overload never sends forceDownloadOnly. Each optional value is added only when
		/// non-empty or above zero, so 0 or a negative number means "leave unset". For example,
		/// width 640, height 0 and duration 95 send width=640 and duration=95, with no height key.
		/// </summary>
		public static bool SetDefaultMedia(string mediaSetId, string mediaId, string fileName, int width, int height, int duration, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);
			parameters.Add("mediaId", mediaId);
			if (!string.IsNullOrEmpty(fileName))
			{
				parameters.Add("fileName", fileName);
			}
			if (width > 0)
			{
				parameters.Add("width", width.ToString());
			}
			if (height > 0)
			{
				parameters.Add("height", height.ToString());
			}
			if (duration > 0)
			{
				parameters.Add("duration", duration.ToString());
			}
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.SetDefaultMedia", parameters);
		}


		//Sets the "is comment visible" field of the indicated media set.
		public static bool SetIsCommentVisible(string mediaSetGuid, bool isCommentVisible, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			// These comment-setting methods key the set by "mediaSetGuid", while most other
			// methods in this class use "mediaSetId".
			parameters.Add("mediaSetGuid", mediaSetGuid);
			parameters.Add("isCommentVisible", isCommentVisible.ToString());
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.SetIsCommentVisible", parameters);
		}


		//Sets the "is comment enabled" field of the indicated media set.
		public static bool SetIsCommentEnabled(string mediaSetGuid, bool isCommentEnabled, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetGuid", mediaSetGuid);
			parameters.Add("isCommentEnabled", isCommentEnabled.ToString());
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.SetIsCommentEnabled", parameters);
		}


		//Sets the "is comment email notification enabled" field of the indicated media set.
		public static bool SetIsCommentEmailNotificationEnabled(string mediaSetGuid, bool isCommentEmailNotificationEnabled, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetGuid", mediaSetGuid);
			parameters.Add("isCommentEmailNotificationEnabled", isCommentEmailNotificationEnabled.ToString());
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.SetIsCommentEmailNotificationEnabled", parameters);
		}


		//Uploads rdt data for the media set.
		public static bool SetRdtData(string mediaSetId, Stream rdtData, string location, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetId", mediaSetId);

			// The stream goes into a separate files dictionary under "fileData" so it travels as
			// the body of a POST. This method neither rewinds nor disposes it, so the caller keeps
			// ownership.
			Dictionary<string, Stream> files = new Dictionary<string, Stream>();
			files.Add("fileData", rdtData);

			if (!string.IsNullOrEmpty(location))
			{
				parameters.Add("location", location);
			}
			int answer = MethodCaller.PerformPostCallReturnInt( authCode, "Screencast.MediaSet.SetRdtData", parameters, files, "update");
			// Any nonzero value read from "update" counts as success; only 0 gives false.
			return (answer != 0);
		}


		//Sets the media set thumbnail from the supplied media.
		public static bool GenerateThumbnail(string mediaSetGuid, string mediaGuid, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			// Both arguments are GUIDs; the server picks the source media from mediaGuid.
			parameters.Add("mediaSetGuid", mediaSetGuid);
			parameters.Add("mediaGuid", mediaGuid);
			return MethodCaller.PerformGetCallReturnBoolean( authCode, "Screencast.MediaSet.GenerateThumbnail", parameters);
		}


		//Generates a new first frame from the media with guid = the mediaGuid
		public static bool GenerateFirstFrame(string mediaSetGuid, string mediaGuid, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("mediaSetGuid", mediaSetGuid);
			parameters.Add("mediaGuid", mediaGuid);
			return MethodCaller.PerformGetCallReturnBoolean(authCode, "Screencast.MediaSet.GenerateFirstFrame", parameters);
		}

		//Add a  parameter to the external controller's parameters object in the web services.
    public static bool AddControllerParameter(string parameterName,  string parameterValue,  string mediaSetGuid,  string authCode)
		{
			// Both checks run before any request is built, so an empty name or set GUID throws
			// ArgumentException and nothing is sent. parameterValue is not checked and may be null
			// or empty.
			if (string.IsNullOrEmpty(parameterName))
			{
				throw new System.ArgumentException("parameterName cannot be empty.");
			}
			if (string.IsNullOrEmpty(mediaSetGuid))
			{
				throw new System.ArgumentException("mediaSetGuid cannot be empty.");
			}
			NameValueCollection parameters = new NameValueCollection();
			// The GUID argument is sent under the "mediaSetId" key, not "mediaSetGuid".
			parameters.Add("mediaSetId", mediaSetGuid);
			parameters.Add("name", parameterName);
			parameters.Add("value", parameterValue);
      string answer = MethodCaller.PerformGetCallReturnString(authCode, "Screencast.MediaSet.AddControllerParameter", parameters, "update");
			// The result is true only when the reply text compares equal to "success"; any other
			// text gives false. A null reply would throw at the CompareTo call.
			return (answer.CompareTo("success") == 0);
		}



	/// <summary>
	/// Public is 0, so a new MediaSetInfo whose reply has no access value reports Public by
	/// default.
	/// </summary>
	public enum MediaSetAccess
	{
		Public = 0,
		Private = 1
	}

    /// <summary>
    /// Plain holder for one media set's details. Its properties are filled by FromXml and nothing
    /// else in this class writes them.
    /// </summary>
    public class MediaSetInfo
    {
        private string _ownerId;
        public string OwnerId
        {
            get {return _ownerId;}
            set {_ownerId = value;}
        }

        private string _ownerName;
        public string OwnerName
        {
            get { return _ownerName; }
            set { _ownerName = value; }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _defaultMediaId;
        public string DefaultMediaId
        {
            get { return _defaultMediaId; }
            set { _defaultMediaId = value; }
        }

        private string _defaultMediaFileSize;
        public string DefaultMediaFileSize
        {
            get { return _defaultMediaFileSize; }
            set { _defaultMediaFileSize = value; }
        }

        private string _defaultMediaDuration;
        public string DefaultMediaDuration
        {
            get { return _defaultMediaDuration; }
            set { _defaultMediaDuration = value; }
        }

        private string _defaultMediaMediaType;
        public string DefaultMediaMediaType
        {
            get { return _defaultMediaMediaType; }
            set { _defaultMediaMediaType = value; }
        }

        private string _defaultMediaDisplayType;
        public string DefaultMediaDisplayType
        {
            get { return _defaultMediaDisplayType; }
            set { _defaultMediaDisplayType = value; }
        }

        private string _mediaSetTotalSize;
        public string MediaSetTotalSize
        {
            get { return _mediaSetTotalSize; }
            set { _mediaSetTotalSize = value; }
        }

        private MediaSetAccess _accessLevel;
        public MediaSetAccess AccessLevel
        {
            get { return _accessLevel; }
            set { _accessLevel = value; }
        }

        private DateTime _createDate;
        public DateTime CreateDate
        {
            get { return _createDate; }
            set { _createDate = value; }
        }

        private DateTime _modifyDate;
        public DateTime ModifyDate
        {
            get { return _modifyDate; }
            set { _modifyDate = value; }
        }

        private Int64 _bandwidth;
        public Int64 Bandwidth
        {
            get { return _bandwidth; }
            set { _bandwidth = value; }
        }

        private int _views;
        public int Views
        {
            get { return _views; }
            set { _views = value; }
        }

        private string _thumbnailId;
        public string ThumbnailID
        {
            get { return _thumbnailId; }
            set { _thumbnailId = value; }
        }

        private string _firstFrameId;
        public string FirstFrameId
        {
            get { return _firstFrameId; }
            set { _firstFrameId = value; }
        }

        /// <summary>
        /// These three URLs stay null until FromXml sets them from the reply's contentUrlList
        /// element.
        /// </summary>
        public Uri DefaultMediaContentUrl { get; set; }

        public Uri ThumbnailContentUrl { get; set; }

        public Uri FirstFrameContentUrl { get; set; }

        private int _defaultMediaErrors;
        public int DefaultMediaErrors
        {
            get { return _defaultMediaErrors; }
            set { _defaultMediaErrors = value; }
        }

        private bool _isCommentVisible;
        public bool IsCommentVisible
        {
            get { return _isCommentVisible; }
            set { _isCommentVisible = value; }
        }

        private bool _isCommentEnabled;
        public bool IsCommentEnabled
        {
            get { return _isCommentEnabled; }
            set { _isCommentEnabled = value; }
        }

        private bool _isCommentEmailNotificationEnabled;
        public bool IsCommentEmailNotificationEnabled
        {
            get { return _isCommentEmailNotificationEnabled; }
            set { _isCommentEmailNotificationEnabled = value; }
        }

        /// <summary>
        /// Created empty so FromXml can call Clear without a null check. Assigning null through the
        /// setter would make a later FromXml throw.
        /// </summary>
        private List<string> _mediaIdList = new List<string>();
        public List<string> MediaIdList
        {
            get { return _mediaIdList; }
            set { _mediaIdList = value; }
        }

        /// <summary>
        /// Filled from the unfinishedMediaList element, kept apart from MediaIdList; the shown code
        /// merges the two nowhere.
        /// </summary>
        private List<string> _unfinishedMediaIdList = new List<string>();
        public List<string> UnfinishedMediaIdList
        {
            get { return _unfinishedMediaIdList; }
            set { _unfinishedMediaIdList = value; }
        }

        public void FromXml(XmlNode xmlNode)
        {
            // The same variable is reused for the mediaList and the unfinishedMediaList lookups at
            // the end.
            XmlNode mediaList = null;

            // Every path is relative to the node passed in, under its mediaSetInfo child. Owner
            // fields use the non-optional parser, while title and description use the optional
            // variant.
            OwnerId = MethodCaller.ParseXmlReturnString(xmlNode, "mediaSetInfo/ownerId");
            OwnerName = MethodCaller.ParseXmlReturnString(xmlNode, "mediaSetInfo/ownerName");
            Title = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/title");
            Description = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/description");

            // The three comment flags are read with the non-optional boolean parser, unlike most
            // later fields.
            IsCommentVisible = MethodCaller.ParseXmlReturnBoolean(xmlNode, "mediaSetInfo/isCommentVisible");
            IsCommentEnabled = MethodCaller.ParseXmlReturnBoolean(xmlNode, "mediaSetInfo/isCommentEnabled");
            IsCommentEmailNotificationEnabled = MethodCaller.ParseXmlReturnBoolean(xmlNode, "mediaSetInfo/isCommentEmailNotificationEnabled");

            string accessStr = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/access");
            // A missing or empty access value leaves AccessLevel as it was, which is Public on a
            // new object. Any other text than exactly "Public" maps to Private, so "public" in
            // lower case gives Private.
            if (!String.IsNullOrEmpty(accessStr))
            {
                if (accessStr == "Public")
                {
                    AccessLevel = MediaSetAccess.Public;
                }
                else
                {
                    AccessLevel = MediaSetAccess.Private;
                }
            }
            
            // File size, total size and duration are kept as the raw strings from the reply, with
            // no numeric parsing.
            DefaultMediaId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/defaultMedia");
            DefaultMediaFileSize = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/defaultMediaFileSize");
            MediaSetTotalSize = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/mediaSetTotalSize");
            DefaultMediaDuration = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/defaultMediaDuration");
            DefaultMediaMediaType = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/defaultMediaMediaType");
            DefaultMediaDisplayType = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/defaultMediaDisplayType");
            // The Int64 result is cast to int; in an unchecked context a value above int.MaxValue
            // wraps around instead of throwing.
            DefaultMediaErrors = (int)MethodCaller.ParseXmlReturnOptionalInt64(xmlNode, "mediaSetInfo/defaultMediaErrors");
            
            string dateStr = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/createDate");
            // dateStr is reused for both dates. What a missing date becomes depends entirely on
            // ScreencastDateTime.ParseDateTime.
            CreateDate = ScreencastDateTime.ParseDateTime(dateStr);

            dateStr = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/modifyDate");
            ModifyDate = ScreencastDateTime.ParseDateTime(dateStr);
            
            // Bandwidth keeps the full Int64, while Views is cast to int and can wrap the same way
            // as DefaultMediaErrors.
            Bandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "mediaSetInfo/bandwidth");
            Views = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "mediaSetInfo/views");
            ThumbnailID = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/thumbnailID");
            FirstFrameId = MethodCaller.ParseXmlReturnOptionalString(xmlNode, "mediaSetInfo/firstFrameId");

            // All three URLs are read from the same contentUrlList parent through the optional Uri
            // parser.
            DefaultMediaContentUrl = MethodCaller.ParseXmlReturnOptionalUri(xmlNode, "mediaSetInfo/contentUrlList/defaultMediaContentUrl");
            ThumbnailContentUrl = MethodCaller.ParseXmlReturnOptionalUri(xmlNode, "mediaSetInfo/contentUrlList/thumbnailContentUrl");
            FirstFrameContentUrl = MethodCaller.ParseXmlReturnOptionalUri(xmlNode, "mediaSetInfo/contentUrlList/firstFrameContentUrl");
            mediaList = xmlNode.SelectSingleNode("mediaSetInfo/mediaList");
            // Clearing first means a second FromXml on the same object replaces the IDs instead of
            // appending. A reply without mediaList makes SelectSingleNode return null, and the
            // foreach then throws.
            MediaIdList.Clear();
            foreach (XmlNode node in mediaList.ChildNodes)
            {
                MediaIdList.Add(node.InnerText);
            }
            mediaList = xmlNode.SelectSingleNode("mediaSetInfo/unfinishedMediaList");
            // Same clear-then-fill order as above, so both lists reflect only the latest reply.
            UnfinishedMediaIdList.Clear();
            foreach (XmlNode node in mediaList.ChildNodes)
            {
                UnfinishedMediaIdList.Add(node.InnerText);
            }
        }
    }
}
}
