// Stand-in for the hosted Screencast service: service info, sign-in, users, sign-up and accounts.
using System;
using System.Linq;
using System.Xml.Linq;
using ObsaDex.Net.Rest;
using ErrorCode = ObsaDex.Screencast.Api.ScreencastException.ErrorCode;

namespace ScreencastServer
{
	public partial class Service
	{
		#region Info
		private object Screencast_Info_Version(Call call)
		{
			return new XElement("version", "1.0");
		}

		private object Screencast_Info_Alive(Call call)
		{
			string code = call.Get("authCode");
			return new XElement("aliveResponse", code == null || _authCodes.ContainsKey(code) ? "alive" : "notAuthorized");
		}
		#endregion

		#region Auth
		private object Screencast_Auth_GetCode(Call call)
		{
			User user = Account(call);
			if (call.Get("hashedPassword") != RestUtil.ToSha1String(user.PasswordHash + _secretKey))
				throw Fail(ErrorCode.IncorrectPassword, "The password is not right.");
			if (user.Status == "notActivated")
				throw Fail(ErrorCode.UserNotActivated, "The user is not activated.");
			if (user.Status == "disabled")
				throw Fail(ErrorCode.UserDisabled, "The user is disabled.");

			string code = NewToken();
			_authCodes[code] = user.UserId;
			return new XElement("authCode", code);
		}

		private object Screencast_Auth_CheckCode(Call call)
		{
			string code = call.Required("authCode");
			string userId;
			bool valid = _authCodes.TryGetValue(code, out userId);
			return new object[]
			{
				new XElement("authCode", code),
				new XElement("status", valid ? "valid" : "invalid"),
				valid ? new XElement("userName", UserWithId(userId).UserName) : null
			};
		}

		private object Screencast_Auth_GetTrustedPartyLoginToken(Call call)
		{
			User caller = Caller(call);
			string token = NewToken();
			caller.Tokens.Add(token);
			return new XElement("trustedPartyLoginToken", token);
		}
		#endregion

		#region User
		private object Screencast_User_GetStatus(Call call)
		{
			User user = _store.Users.FirstOrDefault(u => string.Equals(u.UserName, call.Get("userName"), StringComparison.OrdinalIgnoreCase));
			return new XElement("userStatus", user == null ? "unknown" : user.Status);
		}

		private object Screencast_User_GetInfo(Call call)
		{
			User user = OwnAccount(call);
			return new XElement("userInfo",
				new XElement("userName", user.UserName),
				new XElement("userId", user.UserId),
				new XElement("emailAddress", user.Email),
				new XElement("accessLevel", user.AccessLevel),
				new XElement("featureList", new XElement("allowCustomTemplates", (user.AccountLevel == "Pro").ToString())));
		}
		#endregion

		#region Admin.User, Admin.Notify
		private object Screencast_Admin_User_Create(Call call)
		{
			string userName = call.Required("userName");
			string email = call.Required("email");
			string passwordHash = call.Required("passwordHash");
			if (_store.Users.Any(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase)))
				throw Fail(ErrorCode.UserNameInUse, "The user name is in use.");
			if (_store.Users.Any(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
				throw Fail(ErrorCode.EmailAddressInUse, "The e-mail address is in use.");
			if (!IsEmail(email))
				throw Fail(ErrorCode.InvalidEmail, "Not an e-mail address.");
			string accountLevel = call.Get("accountLevel") ?? "Free";
			if (!_store.AccountLevels.Any(l => l.Name == accountLevel))
				throw Fail(ErrorCode.InvalidParameter, "Unknown account level.");

			User user = new User();
			user.UserName = userName;
			user.Email = email;
			user.Country = call.Get("country");
			user.PasswordHash = passwordHash;
			user.Md5PasswordHash = call.Get("md5passwordHash");
			user.AccessLevel = call.Get("accessLevel") ?? "User";
			user.AccountLevel = accountLevel;
			_store.Users.Add(user);
			return new XElement("createdUser", user.UserId);
		}

		private object Screencast_Admin_User_CreateActivateCode(Call call)
		{
			User user = UserNamed(call.Required("userName"));
			user.ActivateCode = Guid.NewGuid().ToString();
			return new XElement("activateCode", user.ActivateCode);
		}

		private object Screencast_Admin_User_ActivateUser(Call call)
		{
			User user = UserNamed(call.Required("userName"));
			if (user.ActivateCode == null || call.Get("activateCode") != user.ActivateCode)
				throw Fail(ErrorCode.InvalidParameter, "The activate code is not right.");
			user.Status = "active";
			user.ActivateCode = null;
			return null;
		}

		private object Screencast_Admin_User_RequestResetPassword(Call call)
		{
			User user = UserNamed(call.Required("userName"));
			user.ResetCode = Guid.NewGuid().ToString();
			return null;
		}

		private object Screencast_Admin_Notify_SendActivateEmail(Call call)
		{
			User user = UserNamed(call.Required("userName"));
			if (user.Status == "active")
				throw Fail(ErrorCode.InvalidOperation, "The user is already active.");
			if (user.ActivateCode == null)
				user.ActivateCode = Guid.NewGuid().ToString();
			Mail mail = new Mail();
			mail.To = user.Email;
			mail.Text = "Activate code for " + user.UserName + ": " + user.ActivateCode;
			_store.Outbox.Add(mail);
			return new XElement("smtpResponse", "250 OK");
		}

		private object Screencast_Admin_User_Delete(Call call)
		{
			User user = OwnAccount(call);
			foreach (MediaSet set in _store.MediaSets.Where(s => s.OwnerId == user.UserId).ToList())
				RemoveMediaSet(set);
			_store.MediaGroups.RemoveAll(g => g.OwnerId == user.UserId);
			_store.Playlists.RemoveAll(p => p.OwnerId == user.UserId);
			foreach (string code in _authCodes.Where(pair => pair.Value == user.UserId).Select(pair => pair.Key).ToList())
				_authCodes.Remove(code);
			_store.Users.Remove(user);
			return null;
		}

		private object Screencast_Admin_User_GetSigninToken(Call call)
		{
			User caller = Caller(call);
			string token = NewToken();
			caller.Tokens.Add(token);
			return new object[] { new XElement("signinToken", token), new XElement("url", call.BaseUrl + "signin?token=" + token) };
		}
		#endregion

		#region Admin.Account, Admin.Log
		private object Screencast_Admin_Account_GetInfo(Call call)
		{
			User user = OwnAccount(call);
			AccountLevel level = LevelOf(user);
			return new XElement("accountInfo",
				new XElement("userId", user.UserId),
				new XElement("accountLevel", level.Name),
				new XElement("usedBandwidth", _store.MediaSets.Where(s => s.OwnerId == user.UserId).Sum(s => s.Bandwidth)),
				new XElement("bandwidth", level.Bandwidth),
				new XElement("storage", level.Storage),
				new XElement("additionalBandwidth", 0),
				new XElement("additionalStorage", 0),
				new XElement("billingStartDay", user.Created.Day),
				new XElement("expireDate", Date(user.Created.AddYears(1))),
				new XElement("overageType", 0),
				new XElement("bandwidthNotification", 0),
				new XElement("userCountry", user.Country),
				new XElement("annualSubscription", false.ToString()),
				new XElement("isCanceled", false.ToString()));
		}

		private object Screencast_Admin_Account_GetAllowedStorage(Call call)
		{
			return new XElement("totalBytes", LevelOf(OwnAccount(call)).Storage);
		}

		private object Screencast_Admin_Account_GetCountryList(Call call)
		{
			Caller(call);
			return new XElement("countryList", _store.Countries.Select(c =>
				new XElement("country", new XAttribute("code", c.Code), new XAttribute("name", c.Name))));
		}

		private object Screencast_Admin_Account_GetAccountLevelDetails(Call call)
		{
			string name = call.Get("accountLevel");
			AccountLevel[] levels = _store.AccountLevels.Where(l => name == null || l.Name == name).ToArray();
			if (levels.Length == 0)
				throw Fail(ErrorCode.InvalidParameter, "Unknown account level.");
			return new XElement("accountLevels", levels.Select(l => new XElement("accountLevel",
				new XElement("name", l.Name), new XElement("storage", l.Storage), new XElement("bandwidth", l.Bandwidth))));
		}

		private object Screencast_Admin_Account_SignupForTipsAndTricks(Call call)
		{
			string email = call.Required("emailAddress");
			if (!IsEmail(email))
				throw Fail(ErrorCode.InvalidEmail, "Not an e-mail address.");
			_store.TipsAndTricks.Add(email);
			return null;
		}

		private object Screencast_Admin_Log_GetUserDiskUsage(Call call)
		{
			User user = OwnAccount(call);
			return new XElement("bytesUsed", _store.MediaSets.Where(s => s.OwnerId == user.UserId).SelectMany(s => s.Media).Sum(m => m.Received));
		}
		#endregion
	}
}
