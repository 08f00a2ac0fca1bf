using System.Xml;
using System.Collections.Specialized;

using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api.Admin
{
	public class User
	{
        #region Inner Classes

		/// <summary>
		/// Holds the url and token from GetSigninToken. Success is true only when both arrived
		/// non-empty.
		/// </summary>
		public class SigninToken
		{
			private bool _success;
			private string _signinToken = string.Empty;
			private string _url = string.Empty;
            public string Token
            {
                get { return _signinToken; }
                set { _signinToken = value; }
            }

            public string Url
            {
                get { return _url; }
                set { _url = value; }
            }

			public bool Success
			{
				get { return _success; }
				set { _success = value; }
			}


			#region Methods
			public void FromXml(XmlNode xmlNode)
			{
				// Reset first so a reused instance never reports values from an earlier response.
				this.Success = false;
				this.Token = string.Empty;
				this.Url = string.Empty;

				foreach (XmlNode n in xmlNode.ChildNodes)
				{
					switch (n.Name)
					{
						case "url":
							this.Url = n.InnerText;
							break;
						case "signinToken":
							this.Token = n.InnerText;
							break;
					}
					// Checked after every child, so the loop stops once both values are set. For
					// example, children url, signinToken, url leave the first url in place.
					if (this.Token != string.Empty && this.Url != string.Empty)
					{
						this.Success = true;
						break;
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Same pattern as SigninToken, but for userId and authCode; Success needs both non-empty.
		/// </summary>
		public class SigninResponse
		{
			bool _success;
			private string _authCode = string.Empty;
			private string _userGuid = string.Empty;

            public string AuthCode
            {
                get { return _authCode; }
                set { _authCode = value; }
            }

            public string UserGuid
            {
                get { return _userGuid; }
                set { _userGuid = value; }
            }

			public bool Success
			{
				get { return _success; }
				set { _success = value; }
			}


			#region Methods
			public void FromXml(XmlNode xmlNode)
			{
				this.Success = false;
				this.UserGuid = string.Empty;
				this.AuthCode = string.Empty;

				foreach (XmlNode n in xmlNode.ChildNodes)
				{
					switch (n.Name)
					{
						case "userId":
							this.UserGuid = n.InnerText;
							break;
						case "authCode":
							this.AuthCode = n.InnerText;
							break;
					}
					// The loop stops as soon as both are set, so later duplicate userId or
					// authCode elements are ignored.
					if (this.AuthCode != string.Empty && this.UserGuid != string.Empty)
					{
						this.Success = true;
						break;
					}
				}
			}

			#endregion
		} 

		#endregion

		#region Static Methods

		/// <summary>
		/// Create a new user on the account server.
		/// </summary>
		/// <param name="userName">
		/// User name of the new user.  This needs to be in email address format.
		/// </param>
		/// <param name="email">Email address of the new user.</param>
		/// <param name="country">two character country code</param>
		/// <param name="password">password in plaintext</param>
		/// <param name="accessLevel">The access level of the user.</param>
		/// <returns>
		/// The new user's guid.
		/// </returns>
		public static string Create(string userName,
			string email,
			string country,
			string password,
			Enumerations.AccountAccessLevel accessLevel)
		{
			NameValueCollection parameters = new NameValueCollection();

			// Runs before any hashing, so an out-of-range password never reaches the parameter
			// list.
			CheckPasswordLengthAndThrowInvalidPasswordException(password);

			string passwordHash = RestUtil.ToSha1String(password);
			// Unlike the first hash, this one also takes the user name. It must be built from the
			// same userName that is sent.
			string md5PasswordHash = Crypto.MD5PasswordHash(userName, password);

			parameters.Add("userName", userName);
			parameters.Add("email", email);
			parameters.Add("country", country);
			parameters.Add("passwordHash", passwordHash);
			parameters.Add("md5passwordHash", md5PasswordHash);

			Enumerations.AccountAccessLevelToParameter(accessLevel, parameters);

			// Passes a null auth code. The returned string is the text of createdUser, the new
			// user's guid.
			return MethodCaller.PerformGetCallReturnString(
				null,
				"Screencast.Admin.User.Create",
				parameters,
				"createdUser");
		}

		/// <summary>
		/// Create a new user on the account server.
		/// </summary>
		/// <param name="userName">
		/// User name of the new user.  This needs to be in email address format.
		/// </param>
		/// <param name="email">Email address of the new user.</param>
		/// <param name="country">two character country code</param>
		/// <param name="password">password in plaintext</param>
		/// <param name="accessLevel">The access level of the user.</param>
		/// <param name="accountLevel">The account level/type of the user.</param>
		/// <returns>
		/// The new user's guid.
		/// </returns>
		public static string Create(string userName,
			string email,
			string country,
			string password,
			Enumerations.AccountAccessLevel accessLevel,
			Enumerations.AccountLevel accountLevel)
		{
			NameValueCollection parameters = new NameValueCollection();

			CheckPasswordLengthAndThrowInvalidPasswordException(password);

			string passwordHash = RestUtil.ToSha1String(password);
			string md5PasswordHash = Crypto.MD5PasswordHash(userName, password);

			parameters.Add("userName", userName);
			parameters.Add("email", email);
			parameters.Add("country", country);
			parameters.Add("passwordHash", passwordHash);
			parameters.Add("md5passwordHash", md5PasswordHash);

			Enumerations.AccountAccessLevelToParameter(accessLevel, parameters);

			// Sent as the enum member name, so renaming an Enumerations.AccountLevel member
			// changes the value the server receives.
			parameters.Add(
				"accountLevel", accountLevel.ToString());

			return MethodCaller.PerformGetCallReturnString(
				null,
				"Screencast.Admin.User.Create",
				parameters,
				"createdUser");
		}

		public static string CreateTscProductUser(string userName,
			string email,
			string country,
			string password)
		{
			CheckPasswordLengthAndThrowInvalidPasswordException(password);

			NameValueCollection parameters = new NameValueCollection();

			string passwordHash = RestUtil.ToSha1String(password);
			string md5PasswordHash = Crypto.MD5PasswordHash(userName, password);

			parameters.Add("userName", userName);
			parameters.Add("email", email);
			parameters.Add("country", country);
			parameters.Add("passwordHash", passwordHash);
			parameters.Add("md5passwordHash", md5PasswordHash);
			// Access and account levels are fixed to User and Free by name instead of going
			// through AccountAccessLevelToParameter.
			parameters.Add("accessLevel", Enumerations.AccountAccessLevel.User.ToString());
			parameters.Add("accountLevel", Enumerations.AccountLevel.Free.ToString());

			return MethodCaller.PerformGetCallReturnString(
				null,
				"Screencast.Admin.User.Create",
				parameters,
				"createdUser");
		}

		/// <summary>
		/// Delete a user from the account server
		/// </summary>
		/// <param name="authCode">The application's secret key + application key
		/// encrypted MD5like RFC 2104.  This parameter identifies the calling
		/// application and must be validated by the server.</param>
		public static bool Delete(string userId, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("userId", userId);

			return MethodCaller.PerformGetCallReturnBoolean(
				 authCode,
				 "Screencast.Admin.User.Delete",
				 parameters);
		}

		/// <summary>
		/// Returns the text of the activateCode element; the call carries no auth code.
		/// </summary>
		public static string CreateActivateCode(string userName)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("userName", userName);
			string activationCode = MethodCaller.PerformGetCallReturnString(
				 null,
				 "Screencast.Admin.User.CreateActivateCode",
				 parameters,
				 "activateCode"
				 );

			return activationCode;
		}

		/// <summary>
		/// Activates the user account with which the specified user is associated.
		/// </summary>
		public static bool ActivateUser(string userName, string activateCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("userName", userName);
			parameters.Add("activateCode", activateCode);

			return MethodCaller.PerformGetCallReturnBoolean(
				 null,
				 "Screencast.Admin.User.ActivateUser",
				 parameters);
		}

		/// <summary>
		/// Forgot password, send email to client with password link or user name
		/// </summary>
		/// <returns>bool if success</returns>
		public static bool RequestResetPassword(string userName)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("userName", userName);

			return MethodCaller.PerformGetCallReturnBoolean(
				null,
				"Screencast.Admin.User.RequestResetPassword",
				parameters);
		}
		#endregion

		#region Methods Signin Token
		/// <summary>
		/// Gets a Sigin Token from the non-blocking signin process.
		/// </summary>
		public static SigninToken GetSigninToken(string nonce, string authCode)
		{
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("nonce", nonce);

			System.Xml.XmlNode node = MethodCaller.PerformGetCallReturnXml(
				authCode,
				"Screencast.Admin.User.GetSigninToken",
				parameters);

			SigninToken token = new SigninToken();
			token.FromXml(node);
			return token;
		}

		/// <summary>
		/// Joins the inputs with no separator, in the order nonce, token, secret key, auth code,
		/// and returns the SHA-1 string. For example, "n1","t2","s3","a4" hashes "n1t2s3a4".
		/// Changing the order changes the result.
		/// </summary>
		public static string GetSigninResponse(string nonce, string signinToken, string appSecretKey, string authCode)
		{
			string hashFormat = "{0}{1}{2}{3}";
			string hash = string.Format(hashFormat, nonce, signinToken, appSecretKey, authCode);
			return ObsaDex.Net.Rest.RestUtil.ToSha1String(hash);
		}
		#endregion

		/// <summary>
		/// Convenience method, throws exception if password length doesn't fall 
		/// between 8 and 100 characters
		/// </summary>
		private static void CheckPasswordLengthAndThrowInvalidPasswordException(
			 string password)
		{
			// Bounds are inclusive: lengths 8 and 100 pass, 7 and 101 throw. A null password
			// throws NullReferenceException at Length.
			if (password.Length < 8 || password.Length > 100)
			{
				throw new ScreencastException(
					 "Password is not between 8 and 100 characters",
					 ScreencastException.ErrorCode.InvalidPassword);
			}
		}
	}
}
