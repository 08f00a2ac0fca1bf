/*
 * Wraps user queries and parses user XML. GetInfo sends the account fields and parses the
 * "userInfo" element of the response into a UserInfo. GetStatus sends a user name without
 * authentication and maps the returned status text to UserStatus. SearchResult and SearchRecord
 * parse search responses, and each searchResult element becomes one SearchRecord.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Xml;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	public class User
	{
		public enum UserStatus
		{
			Activate,
			NotActivated,
			Disabled,
			Unknown
		}

		/// <summary>
		/// Holds a user's details; AccessLevel stays Anonymous unless FromXml finds an accessLevel
		/// element.
		/// </summary>
		public class UserInfo
		{
			private Enumerations.AccountAccessLevel _accessLevel = Enumerations.AccountAccessLevel.Anonymous;
			public String UserName { get; set; }
			public String UserId { get; set; }
			public String EmailAddress { get; set; }
			public Boolean AllowCustomTemplates { get; set; }
			public Enumerations.AccountAccessLevel AccessLevel
			{
				get { return _accessLevel; }
				set { _accessLevel = value; }
			}

			/// <summary>
			/// Name, id, email and the allowCustomTemplates flag are required under userInfo and
			/// throw when missing. An access level that is present but unrecognized becomes User.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				UserName = MethodCaller.ParseXmlReturnString(xmlNode, "userInfo/userName");
				UserId = MethodCaller.ParseXmlReturnString(xmlNode, "userInfo/userId");
				EmailAddress = MethodCaller.ParseXmlReturnString(xmlNode, "userInfo/emailAddress");
				AllowCustomTemplates = MethodCaller.ParseXmlReturnBoolean(xmlNode, "userInfo/featureList/allowCustomTemplates");
				XmlNode access = xmlNode.SelectSingleNode("userInfo/accessLevel");
				if (access != null)
				{
					AccessLevel = Enumerations.AccountAccessLevelFromXml(access);
				}
			}
		}

		public enum RssVisibility
		{
			Visible,
			NotVisible
		}

		public enum ITunesVisibility
		{
			Visible,
			NotVisible
		}

		public class SearchParameters
		{
			public int startPage;
			public int pageSize;
		}

		/// <summary>
		/// Records is null after the parameterless constructor until FromXml runs.
		/// </summary>
		public class SearchResult
		{
			private int _totalResults;
			public int TotalResults
			{
				get { return _totalResults; }
			}
			private List<SearchRecord> _records;
			public List<SearchRecord> Records
			{
				get { return _records; }
			}
			public SearchResult(List<SearchRecord> records, int totalResults)
			{
				_records = records;
				_totalResults = totalResults;
			}
			public SearchResult()
			{
			}
			/// <summary>
			/// totalResults is required. Each direct "searchResult" child becomes a SearchRecord,
			/// and a fresh list replaces any earlier Records.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				_totalResults = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "totalResults");
				XmlNodeList searchnodes = xmlNode.SelectNodes("searchResult");
				if (searchnodes != null)
				{
					_records = new List<SearchRecord>();
					foreach (XmlNode node in searchnodes)
					{
						SearchRecord record = new SearchRecord();
						record.FromXml(node);
						_records.Add(record);
					}
				}
			}

		}

		public class SearchRecord
		{
			private string _userId;
			public string UserId
			{
				get { return _userId; }
			}
			private string _userName;
			public string UserName
			{
				get { return _userName; }
			}
			private string _userEmail;
			public string UserEmail
			{
				get { return _userEmail; }
			}
			private Enumerations.AccountAccessLevel _accountLevel = Enumerations.AccountAccessLevel.Anonymous;
			public Enumerations.AccountAccessLevel AccountLevel
			{
				get { return _accountLevel; }
			}
			public SearchRecord(string userId, string userName, string userEmail, Enumerations.AccountAccessLevel accountLevel)
			{
				_userId = userId;
				_userName = userName;
				_userEmail = userEmail;
				_accountLevel = accountLevel;
			}
			public SearchRecord()
			{
			}
			/// <summary>
			/// userGuid, userName and userEmail are required and throw XmlValueNotFoundException
			/// when missing or empty.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				_userId = MethodCaller.ParseXmlReturnString(xmlNode, "userGuid");
				_userName = MethodCaller.ParseXmlReturnString(xmlNode, "userName");
				_userEmail = MethodCaller.ParseXmlReturnString(xmlNode, "userEmail");
				// The access level keeps its Anonymous default when "accessLevel" is absent.
				XmlNode access = xmlNode.SelectSingleNode("accessLevel");
				if (access != null)
				{
					_accountLevel = Enumerations.AccountAccessLevelFromXml(access);
				}
			}
		}

		/// <summary>
		/// Throws ArgumentNullException for a null accountId before any call is made. The whole
		/// response node is passed to UserInfo.FromXml, which reads below "userInfo".
		/// </summary>
		public static UserInfo GetInfo(AccountIdentifier accountId, string authCode)
		{
			if (accountId == null)
			{
				throw new ArgumentNullException("accountId");
			}

			NameValueCollection parameters = new NameValueCollection();
			accountId.AddToParameters(parameters);

			XmlNode serverResponse = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.User.GetInfo", parameters);
			UserInfo info = new UserInfo();
			info.FromXml(serverResponse);
			return info;
		}

		/// <summary>
		/// No authCode is passed, so this call is unauthenticated.
		/// </summary>
		public static UserStatus GetStatus(String userName)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("userName", userName);

			string serverResponse = MethodCaller.PerformGetCallReturnString(null, "Screencast.User.GetStatus", parameters, "userStatus");
			UserStatus returnValue = UserStatus.Unknown;
			// Matching is exact and case-sensitive, so any text other than the four listed values,
			// such as "Active", leaves Unknown.
			switch (serverResponse)
			{
				case "active":
					returnValue = UserStatus.Activate;
					break;
				case "notActivated":
					returnValue = UserStatus.NotActivated;
					break;
				case "disabled":
					returnValue = UserStatus.Disabled;
					break;
				case "unknown":
					returnValue = UserStatus.Unknown;
					break;
			}
			return returnValue;
		}
	}
}
