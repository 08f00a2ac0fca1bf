/*
 * Wraps remote Screencast API methods as static calls. Each method fills a NameValueCollection
 * with request parameters and hands it to MethodCaller along with a method name and an optional
 * authCode. The result is either a single named field, a boolean, or XML that an info class parses
 * with FromXml. Auth.GetCode obtains the authCode, which GetTrustedPartyLoginToken and every Media
 * method then take as the credential for their call. Auth and Info calls pass null in that
 * position; CheckCode sends the code as an ordinary parameter instead.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Collections.Specialized;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Net.Rest;
using RestCall = ObsaDex.Screencast.Net.Rest.RestCall;

#region namespace ObsaDex.Screencast.Api
namespace ObsaDex.Screencast.Api
{
	#region class Auth
	/// <summary>
	/// Handles user authentication for a CamtasiaStudio account.
	/// </summary>
	public class Auth
	{
		#region enum PasswordEncryption
		/// <summary>
		/// Specifies how a password is to be encrypted.
		/// </summary>
		public enum PasswordEncryption
		{
			/// <summary>
			/// The password is plain text, and GetCode runs it through Crypto.Sha1PasswordHash
			/// before sending it.
			/// </summary>
			Raw,
			/// <summary>
			/// GetCode appends RestCall.SecretKey to the supplied value and SHA-1 hashes the
			/// combined string.
			/// </summary>
			SHA1,
			/// <summary>
			/// The value is sent unchanged; GetCode reaches this case through its default branch.
			/// </summary>
			SHA1SecretKey
		}
		#endregion

		#region method Auth_CheckCode
		/// <summary>
		/// The code under test travels as the "authCode" parameter, while the call's own credential
		/// slot is null. An unrecognised code does not throw here; it yields a CheckCodeInfo whose
		/// IsValid is false.
		/// </summary>
		public static CheckCodeInfo CheckCode( string authCode )
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "authCode", authCode );
			XmlNode xmlNode = MethodCaller.PerformGetCallReturnXml( null, "Screencast.Auth.CheckCode", parameters );
			CheckCodeInfo checkCodeInfo = new CheckCodeInfo();
			checkCodeInfo.FromXml( xmlNode );
			return checkCodeInfo;
		}
		#endregion

		#region class CheckCodeInfo
		/// <summary>Details information about an authCode.</summary>
		public class CheckCodeInfo
		{
			public CheckCodeInfo( bool isValid, string authCode, string userName )
			{
				_isValid = isValid;
				_authCode = authCode;
				_userName = userName;
			}

			/// <summary>
			/// Leaves every field null or false until FromXml fills them from a response.
			/// </summary>
			public CheckCodeInfo()
			{
			}

			/// <summary>
			/// Reads authCode and status from the node. IsValid becomes true only for the exact,
			/// case-sensitive text "valid". UserName is read only for a valid code; otherwise it
			/// keeps its earlier value, which is null on a fresh instance.
			/// </summary>
			public void FromXml( XmlNode xmlNode )
			{
				_authCode = MethodCaller.ParseXmlReturnString( xmlNode, "authCode" );
				string status = MethodCaller.ParseXmlReturnString( xmlNode, "status" );
				_isValid = ( status == "valid" );
				if( IsValid )
				{
					_userName = MethodCaller.ParseXmlReturnString( xmlNode, "userName" );
				}
			}

			/// <summary>Returns the authCode.</summary>
			public string AuthCode
			{
				get { return _authCode; }
			}
			/// <summary>
			///  The authentication code is valid if the site account associated with the authCode
			///  is also the account that owns the house account used to login, AND the login credentials 
			///  specified in initialization (and used to obtain the authentication code) were valid.
			/// </summary>
			public bool IsValid
			{
				get { return _isValid; }
			}
			/// <summary>
			/// Returns the user name associated with the authCode. This will be the login
			/// name if site-accounts on CamtasiaStudio have been disabled.
			/// </summary>
			public string UserName
			{
				get { return _userName; }
			}

			private string _authCode;
			private bool _isValid;
			private string _userName;
		}
		#endregion

		#region method Auth_GetCode
		/// <summary>
		/// This is a convenience function that will encrypt things properly if told what
		/// encryption is being used and package up calls to the RestCall object.
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password">This is the password. It is the raw password, if @encryptType = Raw,
		/// otherwise @password is the appropriate encryption of the password.</param>
		/// <param name="encryptType">An enumerated value to specify what encryption type the
		/// 	password parameter is.
		/// </param>
		/// <returns>The returned auth code represents the user named in the request.
		/// This auth code can be used to perform all actions; the action is taken
		/// on behalf of the owner of the authorization code.</returns>
		public static string GetCode( string userName, string password, PasswordEncryption encryptType )
		{
			// Turns the password into the hashedPassword form according to encryptType, sends it
			// with userName, and returns the text of the response's authCode element.
			NameValueCollection parameters = new NameValueCollection();
			string encrPassword;
			switch( encryptType )
			{
				case PasswordEncryption.Raw:
					encrPassword = Crypto.Sha1PasswordHash( password );
					break;
				case PasswordEncryption.SHA1:
					// For example, password "p" with secret key K is hashed as the single string
					// "pK", so the key must match the one the server expects.
					encrPassword = RestUtil.ToSha1String( password + RestCall.SecretKey );
					break;
				// Catches SHA1SecretKey and also any integer cast to the enum outside its three
				// names, so such values are sent unhashed.
				default: //case PasswordEncryption.SHA1SecretKey:
					encrPassword = password;
					break;
			}
			parameters.Add( "userName", userName );
			parameters.Add( "hashedPassword", encrPassword );
			// The credential slot is null because this is the call that produces an authCode; no
			// earlier code is needed.
			return MethodCaller.PerformGetCallReturnString( null, "Screencast.Auth.GetCode", parameters, "authCode" );
		}

		public static string GetCode( AccountIdentifier accountIdentifier, string password, PasswordEncryption encryptType )
		{
			// Checked before any hashing or request, so a null identifier never reaches the
			// server.
			if( accountIdentifier == null )
			{
				throw new ArgumentNullException( "accountIdentifier" );
			}

			NameValueCollection parameters = new NameValueCollection();
			string encrPassword;
			// Repeats the switch in the userName overload; a change to one hashing rule must be
			// made in both places to keep them consistent.
			switch( encryptType )
			{
				case PasswordEncryption.Raw:
					encrPassword = Crypto.Sha1PasswordHash( password );
					break;
				case PasswordEncryption.SHA1:
					encrPassword = RestUtil.ToSha1String( password + RestCall.SecretKey );
					break;
				default: //case PasswordEncryption.SHA1SecretKey:
					encrPassword = password;
					break;
			}

			// The identifier writes its own parameters in place of the plain userName used by the
			// other overload.
			accountIdentifier.AddToParameters( parameters );
			parameters.Add( "hashedPassword", encrPassword );
			return MethodCaller.PerformGetCallReturnString( null, "Screencast.Auth.GetCode", parameters, "authCode" );
		}
		#endregion

		#region method Auth_GetTrustedPartyLoginToken
		public static string GetTrustedPartyLoginToken( string authCode )
		{
			// Sends no extra parameters and uses authCode as the call's credential. It returns the
			// text of the trustedPartyLoginToken element.
			return MethodCaller.PerformGetCallReturnString( authCode, "Screencast.Auth.GetTrustedPartyLoginToken", null, "trustedPartyLoginToken" );
		}
		#endregion
	}
	#endregion

	#region class Info
	/// <summary>
	/// Provides information about the service.
	/// </summary>
	public class Info
	{

		#region method Info_Alive
		/// <returns>Return true if the Screencast.com server recognized valid credentials from the API
		/// caller.  Returns false if the key, apiKey and signature validate, but the user passed authCode isn't authorized.</returns>
		public static bool Alive()
		{
			string result = MethodCaller.PerformGetCallReturnString( null, "Screencast.Info.Alive", null, "aliveResponse" );
			// Only the exact string "alive" counts as true; any other text, including a null
			// result, gives false.
			return ( result == "alive" );
		}
		#endregion

		#region method Info_Version
		/// <returns> Returns the version number of the Screencast.com API and associated Server code.  
		/// This version identifies the capabilities of this API and associated server code version.  
		/// No authentication is required to invoke this method. Useful for SDK authors who need to 
		/// verify the compatibility of the API interface method invocation with the server-based visible. </returns>
		public static Version Version()
		{
			string result = MethodCaller.PerformGetCallReturnString( null, "Screencast.Info.Version", null, "version" );
			// System.Version throws if the text is null or is not two to four dot-separated
			// numbers, so an unexpected reply surfaces as an exception rather than a default
			// version.
			return new Version( result );
		}
		#endregion

		/// <summary>
		/// Only Parameters is filled by FromXml; Method, CallSignature and ApiKey change only
		/// through their setters.
		/// </summary>
		public class EchoInfo
		{
			public string Method
			{
				get { return _method; }
				set { _method = value; }
			}
			public string CallSignature
			{
				get { return _callSignature; }
				set { _callSignature = value; }
			}
			public string ApiKey
			{
				get { return _apiKey; }
				set { _apiKey = value; }
			}
			public NameValueCollection Parameters{ get { return _parameters; } set { _parameters = value; } }

			

			public void FromXml( XmlNode xmlNode )
			{
				if( xmlNode == null )
				{
					throw new ArgumentNullException( "xmlNode" );
				}

				// Each child element becomes one name/text pair. NameValueCollection.Add keeps
				// repeated names, so two "x" children make Parameters["x"] return both values
				// joined by a comma. Calling FromXml again adds to earlier entries rather than
				// replacing them.
				foreach( XmlNode node in xmlNode.ChildNodes )
				{
					Parameters.Add( node.Name, node.InnerText );
				}
			}


			private string _method;
			private string _callSignature;
			private string _apiKey;
			/// <summary>
			/// Created with the instance so FromXml can add to it at once. Setting Parameters to
			/// null before FromXml would make the Add call throw.
			/// </summary>
			private NameValueCollection _parameters = new NameValueCollection();
		}
	}
	#endregion

	#region class Media
	/// <summary>
	/// Handles media group data for authenticated users of CamtasiaStudio.
	/// </summary>
	public class Media
	{

		#region enum DownloadStatus
		/// <summary>
		/// Gets or sets if viewers of the published CamtasiaStudio project have the option enabled for
		/// downloading the media shown in the published project.
		/// </summary>
		public enum DownloadStatus : int
		{
			/// <summary>
			/// Enable has the value 0, so a new MediaInfo reports Enable until FromXml reads
			/// isDownloadable.
			/// </summary>
			Enable, // download link displayed
			Disable // download link hidden
		}
		#endregion

		#region class MediaInfo
		/// <summary>
		/// Flattens the two metadata structs into one flat set of properties that mirror the
		/// element names of a mediaInfo response.
		/// </summary>
		public class MediaInfo
		{
			private string _fileName;
			private string _uploadDate;
			private int _width;
			private int _height;
			private string _duration;
			private DownloadStatus _downloadStatus;
			private string _displayType;
			private string _mediaContentServerUrl;
			private string _mediaSetId;
			/// <summary>
			/// The two structs are stored as value-type fields, so the property setters below
			/// change these fields in place. If the fields became properties, assignments such as
			/// _authorMetadata.creator = value would no longer compile, because they would target a
			/// copy.
			/// </summary>
			private AuthorMetadata _authorMetadata;
			private ProjectMetadata _projectMetadata;

			public string FileName { get { return _fileName; } set { _fileName = value; } }
			public string UploadDate { get { return _uploadDate; } set { _uploadDate = value; } }
			public int Width { get { return _width; } set { _width = value; } }
			public int Height { get { return _height; } set { _height = value; } }
			public string Duration { get { return _duration; } set { _duration = value; } }
			public DownloadStatus DownloadStatus { get { return _downloadStatus; } set { _downloadStatus = value; } }
			public string DisplayType { get { return _displayType; } set { _displayType = value; } }
			public string MediaContentServerUrl { get { return _mediaContentServerUrl; } set { _mediaContentServerUrl = value; } }
			public string MediaSetId { get { return _mediaSetId; } set { _mediaSetId = value; } }

			public string AuthorEmail { get { return _authorMetadata.authorEmail; } set { _authorMetadata.authorEmail = value; } }
			public string AuthorHomepage { get { return _authorMetadata.authorHomepage; } set { _authorMetadata.authorHomepage = value; } }
			public string AuthorAdditionalInfo { get { return _authorMetadata.authorAdditionalInfo; } set { _authorMetadata.authorAdditionalInfo = value; } }
			public string Creator { get { return _authorMetadata.creator; } set { _authorMetadata.creator = value; } }
			public string Contributor { get { return _authorMetadata.contributor; } set { _authorMetadata.contributor = value; } }
			public string Publisher { get { return _authorMetadata.publisher; } set { _authorMetadata.publisher = value; } }
			public string RightsManagement { get { return _authorMetadata.rightsManagement; } set { _authorMetadata.rightsManagement = value; } }

			public string Title { get { return _projectMetadata.title; } set { _projectMetadata.title = value; } }
			public string Subject { get { return _projectMetadata.subject; } set { _projectMetadata.subject = value; } }
			public string Category { get { return _projectMetadata.category; } set { _projectMetadata.category = value; } }
			public string Keywords { get { return _projectMetadata.keywords; } set { _projectMetadata.keywords = value; } }
			public string Description { get { return _projectMetadata.description; } set { _projectMetadata.description = value; } }
			public string Date { get { return _projectMetadata.date; } set { _projectMetadata.date = value; } }
			public string Format { get { return _projectMetadata.format; } set { _projectMetadata.format = value; } }
			public string ResourceIdentifier { get { return _projectMetadata.resourceIdentifier; } set { _projectMetadata.resourceIdentifier = value; } }
			public string Language { get { return _projectMetadata.language; } set { _projectMetadata.language = value; } }
			public string Relation { get { return _projectMetadata.relation; } set { _projectMetadata.relation = value; } }
			public string Source { get { return _projectMetadata.source; } set { _projectMetadata.source = value; } }
			public string ResourceType { get { return _projectMetadata.resourceType; } set { _projectMetadata.resourceType = value; } }
			public string Coverage { get { return _projectMetadata.coverage; } set { _projectMetadata.coverage = value; } }
			public string iPodBlock { get { return _projectMetadata.iPodBlock; } set { _projectMetadata.iPodBlock = value; } }
			public string iPodExplicit { get { return _projectMetadata.iPodExplicit; } set { _projectMetadata.iPodExplicit = value; } }
			public string iPodSummary { get { return _projectMetadata.iPodSummary; } set { _projectMetadata.iPodSummary = value; } }
			public string iPodCategory { get { return _projectMetadata.iPodCategory; } set { _projectMetadata.iPodCategory = value; } }

			/// <summary>
			/// Expects a direct child named "mediaInfo"; if it is absent, SelectSingleNode returns
			/// null and the loop throws. Element names not listed in the switch are ignored, and
			/// properties with no matching element keep their previous values.
			/// </summary>
			public void FromXml( XmlNode xmlNode )
			{
				XmlNode mediaInfo = xmlNode.SelectSingleNode( "mediaInfo" );
				foreach( XmlNode item in mediaInfo.ChildNodes )
				{
					switch( item.Name )
					{
						case "fileName":
							FileName = item.InnerText;
							break;
						case "uploadDate":
							UploadDate = item.InnerText;
							break;
						case "displayType":
							DisplayType = item.InnerText;
							break;
						case "width":
							// Convert.ToInt32 throws FormatException on empty or non-numeric text.
							// That ends parsing, leaving any later elements unread.
							Width = Convert.ToInt32( item.InnerText );
							break;
						case "height":
							Height = Convert.ToInt32( item.InnerText );
							break;
						case "duration":
							Duration = item.InnerText;
							break;
						case "isDownloadable":
							string s = item.InnerText;
							// The comparison ignores case, so "TRUE" or "True" enables downloads.
							// Any other text, such as "1" or an empty value, disables them.
							if( string.Compare( s, "true", true ) == 0 )
							{
								DownloadStatus = DownloadStatus.Enable;
							}
							else
							{
								DownloadStatus = DownloadStatus.Disable;
							}
							break;
						case "mediaContentServerUrl":
							MediaContentServerUrl = item.InnerText;
							break;
						case "mediaSetId":
							MediaSetId = item.InnerText;
							break;

						case "authorEmail":
							AuthorEmail = item.InnerText;
							break;
						case "authorHomepage":
							AuthorHomepage = item.InnerText;
							break;
						case "authorAdditionalInfo":
							AuthorAdditionalInfo = item.InnerText;
							break;
						case "creator":
							Creator = item.InnerText;
							break;
						case "contributor":
							Contributor = item.InnerText;
							break;
						case "publisher":
							Publisher = item.InnerText;
							break;
						case "rightsManagement":
							RightsManagement = item.InnerText;
							break;

						case "title":
							Title = item.InnerText;
							break;
						case "subject":
							Subject = item.InnerText;
							break;
						case "category":
							Category = item.InnerText;
							break;
						case "keywords":
							Keywords = item.InnerText;
							break;
						case "description":
							Description = item.InnerText;
							break;
						case "date":
							try
							{
								// DateTime.Parse reads the text under the current culture. The
								// result is rewritten as the weekday name, month name, two-digit
								// day and four-digit year. Text that cannot be parsed leaves Date
								// as an empty string instead of failing the whole parse.
								Date = DateTime.Parse( item.InnerText ).ToString( "dddd, MMMM dd yyyy" );
							}
							catch( FormatException )
							{
								Date = String.Empty;
							}
							catch( ArgumentNullException )
							{
								Date = String.Empty;
							}
							break;
						case "format":
							Format = item.InnerText;
							break;
						case "resourceIdentifier":
							ResourceIdentifier = item.InnerText;
							break;
						case "language":
							Language = item.InnerText;
							break;
						case "relation":
							Relation = item.InnerText;
							break;
						case "source":
							Source = item.InnerText;
							break;
						case "resourceType":
							ResourceType = item.InnerText;
							break;
						case "coverage":
							Coverage = item.InnerText;
							break;

						case "iPodBlock":
							iPodBlock = item.InnerText;
							break;
						case "iPodExplicit":
							iPodExplicit = item.InnerText;
							break;
						case "iPodSummary":
							iPodSummary = item.InnerText;
							break;
						case "iPodCategory":
							iPodCategory = item.InnerText;
							break;
					}
				}
			}
		}
		#endregion

		#region struct AuthorMetadata
		/// <summary>
		/// UpdateAuthorData sends only the fields that are neither null nor empty, so a default
		/// instance updates nothing beyond naming the media.
		/// </summary>
		public struct AuthorMetadata
		{
			public string authorEmail;
			public string authorHomepage;
			public string authorAdditionalInfo;
			public string creator;
			public string contributor;
			public string publisher;
			public string rightsManagement;
		}
		#endregion

		#region struct ProjectMetadata
		/// <summary>
		/// Date here is plain text; after MediaInfo.FromXml it holds the reformatted display
		/// string, not the server's original form.
		/// </summary>
		public struct ProjectMetadata
		{
			public string title;
			public string subject;
			public string category;
			public string keywords;
			public string description;
			public string date;
			public string format;
			public string resourceIdentifier;
			public string language;
			public string relation;
			public string source;
			public string resourceType;
			public string coverage;
			public string iPodBlock;
			public string iPodExplicit;
			public string iPodSummary;
			public string iPodCategory;
		}
		#endregion

		#region method Media_Delete
		public static bool Delete( string mediaId, string authCode )
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "mediaId", mediaId );
			// The boolean comes straight from MethodCaller's reading of the response; this method
			// adds nothing beyond the mediaId parameter.
			return MethodCaller.PerformGetCallReturnBoolean( authCode, "Screencast.Media.Delete", parameters );
		}
		#endregion

		#region method Media_UpdateAuthorData
		public static bool UpdateAuthorData( string mediaId, AuthorMetadata metadata, string authCode )
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "mediaId", mediaId );

			// Null and empty fields are skipped, so a field cannot be sent as empty through this
			// method. For example, a struct with only creator set produces just mediaId and
			// creator.
			if( !String.IsNullOrEmpty( metadata.authorEmail ) )
			{
				parameters.Add( "authorEmail", metadata.authorEmail );
			}
			if( !String.IsNullOrEmpty( metadata.authorHomepage ) )
			{
				parameters.Add( "authorHomepage", metadata.authorHomepage );
			}
			if( !String.IsNullOrEmpty( metadata.authorAdditionalInfo ) )
			{
				parameters.Add( "authorAdditionalInfo", metadata.authorAdditionalInfo );
			}
			if( !String.IsNullOrEmpty( metadata.creator ) )
			{
				parameters.Add( "creator", metadata.creator );
			}
			if( !String.IsNullOrEmpty( metadata.contributor ) )
			{
				parameters.Add( "contributor", metadata.contributor );
			}
			if( !String.IsNullOrEmpty( metadata.publisher ) )
			{
				parameters.Add( "publisher", metadata.publisher );
			}
			if( !String.IsNullOrEmpty( metadata.rightsManagement ) )
			{
				parameters.Add( "rightsManagement", metadata.rightsManagement );
			}

			return MethodCaller.PerformGetCallReturnBoolean( authCode, "Screencast.Media.UpdateAuthorData", parameters );
		}
		#endregion

		#region method Media_UpdateProjectData
		public static bool UpdateProjectData( string mediaId, ProjectMetadata metadata, string authCode )
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "mediaId", mediaId );

			// Same rule as UpdateAuthorData: only non-empty fields are sent. Setting just title
			// and keywords yields three parameters: mediaId, title and keywords.
			if( !String.IsNullOrEmpty( metadata.title ) )
			{
				parameters.Add( "title", metadata.title );
			}
			if( !String.IsNullOrEmpty( metadata.subject ) )
			{
				parameters.Add( "subject", metadata.subject );
			}
			if( !String.IsNullOrEmpty( metadata.category ) )
			{
				parameters.Add( "category", metadata.category );
			}
			if( !String.IsNullOrEmpty( metadata.keywords ) )
			{
				parameters.Add( "keywords", metadata.keywords );
			}
			if( !String.IsNullOrEmpty( metadata.description ) )
			{
				parameters.Add( "description", metadata.description );
			}
			if( !String.IsNullOrEmpty( metadata.date ) )
			{
				parameters.Add( "date", metadata.date );
			}
			if( !String.IsNullOrEmpty( metadata.format ) )
			{
				parameters.Add( "format", metadata.format );
			}
			if( !String.IsNullOrEmpty( metadata.resourceIdentifier ) )
			{
				parameters.Add( "resourceIdentifier", metadata.resourceIdentifier );
			}
			if( !String.IsNullOrEmpty( metadata.language ) )
			{
				parameters.Add( "language", metadata.language );
			}
			if( !String.IsNullOrEmpty( metadata.relation ) )
			{
				parameters.Add( "relation", metadata.relation );
			}
			if( !String.IsNullOrEmpty( metadata.source ) )
			{
				parameters.Add( "source", metadata.source );
			}
			if( !String.IsNullOrEmpty( metadata.resourceType ) )
			{
				parameters.Add( "resourceType", metadata.resourceType );
			}
			if( !String.IsNullOrEmpty( metadata.coverage ) )
			{
				parameters.Add( "coverage", metadata.coverage );
			}
			if( !String.IsNullOrEmpty( metadata.iPodBlock ) )
			{
				parameters.Add( "iPodBlock", metadata.iPodBlock );
			}
			if( !String.IsNullOrEmpty( metadata.iPodExplicit ) )
			{
				parameters.Add( "iPodExplicit", metadata.iPodExplicit );
			}
			if( !String.IsNullOrEmpty( metadata.iPodSummary ) )
			{
				parameters.Add( "iPodSummary", metadata.iPodSummary );
			}
			if( !String.IsNullOrEmpty( metadata.iPodCategory ) )
			{
				parameters.Add( "iPodCategory", metadata.iPodCategory );
			}

			return MethodCaller.PerformGetCallReturnBoolean( authCode, "Screencast.Media.UpdateProjectData", parameters );
		}
		#endregion

		#region method Media_SetDownloadStatus
		public static bool SetDownloadStatus( string mediaId, DownloadStatus status, string authCode )
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "mediaId", mediaId );

			string sDownloadStatus;
			// Any value other than Disable, including an out-of-range cast, is sent as "enable".
			if( status == DownloadStatus.Disable )
			{
				sDownloadStatus = "disable";
			}
			else
			{
				sDownloadStatus = "enable";
			}

			parameters.Add( "status", sDownloadStatus );

			return MethodCaller.PerformGetCallReturnBoolean( authCode, "Screencast.Media.SetDownloadStatus", parameters );
		}
		#endregion

		#region method Media_GetEmbedCode
		public static string GetEmbedCode( string mediaId, string mediaGroupId, string password, string authCode )
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "mediaId", mediaId );
			// The mediaGroupId parameter is added even when it is null or empty.
			parameters.Add( "mediaGroupId", mediaGroupId );
			// The password is attached only when a group id is given; a password passed without a
			// group is dropped and never sent.
			if( !String.IsNullOrEmpty( mediaGroupId ) )
			{
				parameters.Add( "password", password );
			}
			return MethodCaller.PerformGetCallReturnString( authCode, "Screencast.Media.GetEmbedCode", parameters, "embedCode" );
		}
		#endregion
	}
	#endregion
}
#endregion
