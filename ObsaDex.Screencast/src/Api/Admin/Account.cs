/*
 * Wraps admin account calls to the Screencast REST service through MethodCaller. The static
 * methods put their arguments in a NameValueCollection and pass it with a method name, usually
 * with an auth code as well. They turn the reply into a number, a flag, a DataSet or a nested
 * type. Country, AccountInfo and UserBandwidthInfo fill themselves from reply XML through FromXml,
 * so a new instance holds only its field defaults until FromXml runs. The enums give the numbers
 * the reply uses for account level, overage and bandwidth warnings.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;

using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api.Admin
{
    public class Account
    {
        #region Methods

		/// <summary>
		/// AccountInfo.FromXml reads paths under accountInfo/ relative to the node returned here,
		/// so the reply node must contain that element.
		/// </summary>
		public static AccountInfo GetInfo(string userId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add( "userId", userId );
			XmlNode node = MethodCaller.PerformGetCallReturnXml( authCode,
                "Screencast.Admin.Account.GetInfo",
				parameters );
			AccountInfo info = new AccountInfo();
			info.FromXml( node );
			return info;
		}

		/// <summary>
		/// Passes null instead of a parameter collection, because this call takes no arguments
		/// besides the auth code.
		/// </summary>
		public static IList<Country> GetCountryList(string authCode)
		{
 			List<Country> countryList = new List<Country>();
			XmlNode node = MethodCaller.PerformGetCallReturnXml(authCode, "Screencast.Admin.Account.GetCountryList", null);

			// A reply without a countryList child makes cNode null, and the loop below then
			// throws; otherwise each child node becomes one Country, in document order.
			XmlNode cNode = node.SelectSingleNode( "countryList" );
			foreach ( XmlNode n in cNode.ChildNodes )
			{
				Country c = new Country();
				c.FromXml( n );
				countryList.Add( c );
			}
			return countryList;
		}

		#region Public Classes
		public class Country
		{
			private string _code;
			private string _name;

			/// <summary>
			/// Constructor
			/// </summary>
			public Country()
			{
			}

			/// <param name="code">2-Char Country Code</param>
			/// <param name="name">Full Country Text</param>
			public Country( string code, string name )
			{
				this.Code = code;
				this.Name = name;
			}

			/// <summary>
			/// Reads the code and name attributes; if either is missing, GetNamedItem returns null
			/// and reading Value throws NullReferenceException.
			/// </summary>
			public void FromXml(XmlNode xmlNode)
			{
				if (xmlNode == null)
				{
					throw new ArgumentNullException("xmlNode");
				}

				XmlNode attrib = xmlNode.Attributes.GetNamedItem("code");
				this.Code = attrib.Value;
				attrib = xmlNode.Attributes.GetNamedItem("name");
				this.Name = attrib.Value;
			}

			public string Code
			{
				get { return _code; }
				set { _code = value; }
			}

			public string Name
			{
				get { return _name; }
				set { _name = value; }
			}
		}

		public class AccountInfo
		{
			private string _userId;
			/// <summary>
			/// Defaults of Free, billing day 1 and DateTime.MinValue for the expiry stay in place
			/// until FromXml overwrites them.
			/// </summary>
			private PurchaseLevel _accountLevel = PurchaseLevel.Free;
			private long _usedBandwidth;
			private long _bandwidth;
			private long _storage;
			private long _additionalBandwidth;
			private long _additionalStorage;
			private int _billingStartDay = 1;
			private DateTime _expireDate = DateTime.MinValue;
			private OverageLevel _overage;
			private BandwidthNotificationLevel _bandwidthNotification;
			private string _countryCode;
			private bool _annualSubscription;
			private bool _isCanceled;

			#region Properties
			public string UserId
			{
				get { return _userId; }
				set { _userId = value; }
			}

			public PurchaseLevel AccountLevel
			{
				get { return _accountLevel; }
				set { _accountLevel = value; }
			}

			public long UsedBandwidth
			{
				get { return _usedBandwidth; }
				set { _usedBandwidth = value; }
			}

			public long bandwidth
			{
				get { return _bandwidth; }
				set { _bandwidth = value; }
			}

			public long storage
			{
				get { return _storage; }
				set { _storage = value; }
			}

			public long AdditionalBandwidth
			{
				get { return _additionalBandwidth; }
				set { _additionalBandwidth = value; }
			}

			public long AdditionalStorage
			{
				get { return _additionalStorage; }
				set { _additionalStorage = value; }
			}

			public int BillingStartDay
			{
				get { return _billingStartDay; }
				set { _billingStartDay = value; }
			}

			public DateTime ExpireDate
			{
				get { return _expireDate; }
				set { _expireDate = value; }
			}

			public OverageLevel Overage
			{
				get { return _overage; }
				set { _overage = value; }
			}

			public BandwidthNotificationLevel BandwidthNotification
			{
				get { return _bandwidthNotification; }
				set { _bandwidthNotification = value; }
			}

			public string CountryCode
			{
				get { return _countryCode; }
				set { _countryCode = value; }
			}

			public bool AnnualSubscription
			{
				get { return _annualSubscription; }
				set { _annualSubscription = value; }
			}

			public bool IsCanceled
			{
				get { return _isCanceled; }
				set { _isCanceled = value; }
			}

			#endregion

			public void FromXml(System.Xml.XmlNode xmlNode)
			{
				this.UserId = MethodCaller.ParseXmlReturnString(xmlNode, "accountInfo/userId");

				// There are no accounts set as TscProduct "level" if someone updates this make sure to move those users out of the TscProduct account level.
				switch (MethodCaller.ParseXmlReturnString(xmlNode, "accountInfo/accountLevel"))
				{
					// Any accountLevel text other than these three leaves AccountLevel unchanged,
					// which is Free on a new object.
					case "Pro":
						this.AccountLevel = PurchaseLevel.Pro;
						break;
					case "Free":
					case "TscProduct":
						this.AccountLevel = PurchaseLevel.Free;
						break;
				}

				this.UsedBandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/usedBandwidth");
				this.bandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/bandwidth");
				this.storage = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/storage");
				this.AdditionalBandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/additionalBandwidth");
				this.AdditionalStorage = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/additionalStorage");
				// The billing day comes back as Int64 and is narrowed to int.
				this.BillingStartDay = (int)MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/billingStartDay");

				this.ExpireDate = ScreencastDateTime.ParseDateTime(MethodCaller.ParseXmlReturnString(xmlNode, "accountInfo/expireDate"));
				// A cast to an enum accepts any number, so a reply value of 7 here yields an
				// OverageLevel that matches no named member.
				this.Overage = (OverageLevel)MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/overageType");
				this.BandwidthNotification = (BandwidthNotificationLevel)MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/bandwidthNotification");
				this.CountryCode = MethodCaller.ParseXmlReturnString(xmlNode, "accountInfo/userCountry");
				this.AnnualSubscription = MethodCaller.ParseXmlReturnBoolean(xmlNode, "accountInfo/annualSubscription");
				this.IsCanceled = MethodCaller.ParseXmlReturnBoolean(xmlNode, "accountInfo/isCanceled");
			}

		}

		/// <summary>
		/// Unlike AccountInfo, which maps accountLevel from text, this class casts the number
		/// directly, so the reply must carry 4 or 5 to match a PurchaseLevel member.
		/// </summary>
		public class UserBandwidthInfo
		{
			private long _usedBandwidth;
			private long _additionalBandwidth;
			private BandwidthNotificationLevel _bandwidthNotification;
			private PurchaseLevel _accountLevel = PurchaseLevel.Free;
			private long _accountLevelBandwidth;

			public long UsedBandwidth
			{
				get { return _usedBandwidth; }
				set { _usedBandwidth = value; }
			}

			public long AdditionalBandwidth
			{
				get { return _additionalBandwidth; }
				set { _additionalBandwidth = value; }
			}

			public BandwidthNotificationLevel BandwidthNotification
			{
				get { return _bandwidthNotification; }
				set { _bandwidthNotification = value; }
			}

			public PurchaseLevel AccountLevel
			{
				get { return _accountLevel; }
				set { _accountLevel = value; }
			}

			public long AccountLevelBandwidth
			{
				get { return _accountLevelBandwidth; }
				set { _accountLevelBandwidth = value; }
			}

			public void FromXml(XmlNode xmlNode)
			{
				this.UsedBandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/usedBandwidth");
				this.AdditionalBandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/additionalBandwidth");
				this.BandwidthNotification = (BandwidthNotificationLevel)MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/bandwidthNotification");
				this.AccountLevel = (PurchaseLevel)MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/accountLevel");
				this.AccountLevelBandwidth = MethodCaller.ParseXmlReturnInt64(xmlNode, "accountInfo/accountLevelBandwidth");
			}
		}

		/// <summary>
		/// The numbers 4 and 5 matter because UserBandwidthInfo casts the reply's integer straight
		/// to this enum.
		/// </summary>
		public enum PurchaseLevel
		{
			Free = 4,
			Pro = 5
		}

		public enum OverageLevel
		{
			None = 0,
			Expired = 1
		}

		/// <summary>
		/// Values 0 to 6 are matched by casting the reply's bandwidthNotification integer; numbers
		/// outside that range give an unnamed value.
		/// </summary>
		public enum BandwidthNotificationLevel
		{
			None = 0,
			Warning1 = 1,
			Warning2 = 2,
			Warning3 = 3,
			LimitReached = 4,
			HardLimitNotifyReached = 5,
			HardLimitReached = 6
		}

		#endregion

		/// <summary>
		/// Convert.ToInt64 returns 0 when the totalBytes text is null, and throws FormatException
		/// when the text is not a whole number.
		/// </summary>
		public static long GetAllowedStorage(string userId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("userId", userId);

			string st = MethodCaller.PerformGetCallReturnString(authCode,
				"Screencast.Admin.Account.GetAllowedStorage",
				parameters,
				"totalBytes");

			return Convert.ToInt64(st);
		}

		/// <summary>
		/// Sends no auth code; the service's reply is returned as a DataSet.
		/// </summary>
		public static DataSet GetAccountLevelDetails(String accountLevel)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("accountLevel", accountLevel);
			return MethodCaller.PerformGetCallReturnDataSet("Screencast.Admin.Account.GetAccountLevelDetails", parameters);
		}

		/// <summary>
		/// Passes string.Empty as the auth code, so this call is made without one.
		/// </summary>
		public static Boolean SignupForTipsAndTricks(String emailAddress)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("emailAddress", emailAddress);
			return MethodCaller.PerformGetCallReturnBoolean(string.Empty, "Screencast.Admin.Account.SignupForTipsAndTricks", parameters);
		}
        #endregion
    }
}
