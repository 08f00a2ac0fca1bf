/*
 * Holds the enumerations used by the API classes and converts access and privacy levels between
 * XML text and enum values. Text matching here is case-sensitive.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	public class Enumerations
	{
		public enum AccountAccessLevel
		{
			Admin,
			Anonymous,
			User
		}
		/// <summary>
		/// Maps the node's text to an access level. "User" and any unrecognized text, including
		/// empty text, both yield User, so this fails only on a null node and never on bad text.
		/// </summary>
		public static AccountAccessLevel AccountAccessLevelFromXml(XmlNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			AccountAccessLevel returnValue;
			switch (node.InnerText)
			{
				case "Admin":
					returnValue = AccountAccessLevel.Admin;
					break;
				case "Anonymous":
					returnValue = AccountAccessLevel.Anonymous;
					break;
				case "User":
				default:
					returnValue = AccountAccessLevel.User;
					break;
			}
			return returnValue;
		}
		/// <summary>
		/// Adds the enum name, such as "Admin", under the key "accessLevel".
		/// </summary>
		public static void AccountAccessLevelToParameter(AccountAccessLevel accessLevel, NameValueCollection parameters)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			parameters.Add("accessLevel", accessLevel.ToString());
		}

		public enum AccountLevel
		{
			Free = 4,
			Pro = 5
		}

		public enum PrivacyLevel
		{
			Public,
			Authenticated,
			Hidden,
			PasswordProtected
		}

		/// <summary>
		/// A missing node yields Public. Text that is present but matches none of the four exact
		/// names throws, so "public" in lower case throws.
		/// </summary>
		public static PrivacyLevel MediaAccessLevelFromXml(XmlNode xmlNode)
		{
			PrivacyLevel retVal = PrivacyLevel.Public;
			if (xmlNode != null)
			{
				string val = xmlNode.InnerText;
				if (val == "Public")
				{
					retVal = PrivacyLevel.Public;
				}
				else if (val == "Authenticated")
				{
					retVal = PrivacyLevel.Authenticated;
				}
				else if (val == "PasswordProtected")
				{
					retVal = PrivacyLevel.PasswordProtected;
				}
				else if (val == "Hidden")
				{
					retVal = PrivacyLevel.Hidden;
				}
				else
				{
					throw new ScreencastException("Invalid Privacy Level", ScreencastException.ErrorCode.InvalidPrivacyLevel);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Each value is a distinct bit, so errors combine with |; for example, NoDimensions |
		/// NoDuration is 0x0006.
		/// </summary>
		[Flags]
		public enum MediaError
		{
			NoError = 0x0000,
			DataExtensionMismatch = 0x0001,
			NoDimensions = 0x0002,
			NoDuration = 0x0004,
			CannotUncompressZip = 0x0008,
			InvalidProductionInfo = 0x0010,
			MissingCSTemplate = 0x0020,
			ContainsInjection = 0x0040
		};
	}
}
