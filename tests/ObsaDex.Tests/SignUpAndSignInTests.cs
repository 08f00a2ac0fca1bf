/*
 * Covers account creation and activation, each sign-in password form, code checking, service info,
 * and errors for wrong keys, passwords and user states against the shared StandIn service. The
 * process-wide settings are reset before each test.
 */
using System;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Api;
using ObsaDex.Screencast.Net.Rest;
using Xunit;
using AdminUser = ObsaDex.Screencast.Api.Admin.User;

namespace ObsaDex.Tests
{
	[Collection("Service")]
	public class SignUpAndSignInTests
	{
		public SignUpAndSignInTests(StandIn service)
		{
			service.Use();
		}

		[Fact]
		public void SignUpCreatesActivatesAndResets()
		{
			string name = StandIn.UniqueName();
			string userId = AdminUser.Create(name, name + "@example.com", "US", StandIn.Password, Enumerations.AccountAccessLevel.User);
			// A new user stays NotActivated until ActivateUser receives the code from
			// CreateActivateCode.
			Assert.Equal(User.UserStatus.NotActivated, User.GetStatus(name));

			Assert.NotEmpty(ObsaDex.Screencast.Api.Admin.Notify.SendActivateEmail(name, null));
			Assert.True(AdminUser.ActivateUser(name, AdminUser.CreateActivateCode(name)));
			Assert.Equal(User.UserStatus.Activate, User.GetStatus(name));
			Assert.True(AdminUser.RequestResetPassword(name));

			string pro = StandIn.UniqueName();
			AdminUser.Create(pro, pro + "@example.com", "DE", StandIn.Password, Enumerations.AccountAccessLevel.User, Enumerations.AccountLevel.Pro);
			AdminUser.ActivateUser(pro, AdminUser.CreateActivateCode(pro));
			string proCode = Auth.GetCode(pro, StandIn.Password, Auth.PasswordEncryption.Raw);
			// Creating the user with the Pro account level is what turns on AllowCustomTemplates.
			Assert.True(User.GetInfo(new AccountIdentifier(pro, AccountIdentifier.IdentifierType.UserName), proCode).AllowCustomTemplates);

			string product = StandIn.UniqueName();
			// The product user gets its own id and, like any other new user, starts out not
			// activated.
			Assert.NotEqual(userId, AdminUser.CreateTscProductUser(product, product + "@example.com", "FR", StandIn.Password));
			Assert.Equal(User.UserStatus.NotActivated, User.GetStatus(product));
		}

		[Fact]
		public void SignInWithEachPasswordFormAndCheckTheCode()
		{
			string name;
			string rawCode = StandIn.SignUp(out name);
			// Each form must yield a valid code for the same user. SHA1 is the hash of the
			// password. SHA1SecretKey is the hash of that hex followed by the secret key. The last
			// form is the raw password with the email as the identifier.
			string sha1 = RestUtil.ToSha1String(StandIn.Password);
			string sha1Code = Auth.GetCode(name, sha1, Auth.PasswordEncryption.SHA1);
			string keyedCode = Auth.GetCode(name, RestUtil.ToSha1String(sha1 + StandIn.SecretKey), Auth.PasswordEncryption.SHA1SecretKey);
			string emailCode = Auth.GetCode(new AccountIdentifier(name + "@example.com", AccountIdentifier.IdentifierType.Email), StandIn.Password, Auth.PasswordEncryption.Raw);

			foreach (string code in new[] { rawCode, sha1Code, keyedCode, emailCode })
			{
				Auth.CheckCodeInfo info = Auth.CheckCode(code);
				Assert.True(info.IsValid);
				Assert.Equal(name, info.UserName);
			}
			// An arbitrary string is reported as invalid instead of throwing.
			Assert.False(Auth.CheckCode("not-a-code").IsValid);

			Assert.False(string.IsNullOrEmpty(Auth.GetTrustedPartyLoginToken(rawCode)));
			AdminUser.SigninToken token = AdminUser.GetSigninToken("nonce", rawCode);
			Assert.True(token.Success);
			// The sign-in URL embeds the returned token.
			Assert.Contains(token.Token, token.Url);
		}

		[Fact]
		public void ServiceInfo()
		{
			Assert.True(Info.Alive());
			Assert.Equal(new Version(1, 0), Info.Version());
		}

		[Fact]
		public void WrongKeyOrSecretIsRefused()
		{
			try
			{
				// These keys are process-wide, so the finally block restores both of them for the
				// later tests in the collection.
				Authentication.SecretKey = "wrong-secret";
				Assert.Equal(ScreencastException.ErrorCode.InvalidSecurityChecksum, Assert.Throws<ScreencastException>(() => Info.Alive()).Code);
				Authentication.SecretKey = StandIn.SecretKey;
				// The secret is correct again here, so the only fault is the API key, which yields
				// ApiKeyNotFound.
				Authentication.ApiKey = "wrong-key";
				Assert.Equal(ScreencastException.ErrorCode.ApiKeyNotFound, Assert.Throws<ScreencastException>(() => Info.Alive()).Code);
			}
			finally
			{
				Authentication.ApiKey = StandIn.ApiKey;
				Authentication.SecretKey = StandIn.SecretKey;
			}
		}

		[Fact]
		public void SignInAndSignUpErrors()
		{
			string name;
			StandIn.SignUp(out name);
			Assert.Equal(ScreencastException.ErrorCode.IncorrectPassword,
				Assert.Throws<ScreencastException>(() => Auth.GetCode(name, "wrong-password", Auth.PasswordEncryption.Raw)).Code);
			Assert.Equal(ScreencastException.ErrorCode.UserNameInUse,
				Assert.Throws<ScreencastException>(() => AdminUser.Create(name, "other@example.com", "US", StandIn.Password, Enumerations.AccountAccessLevel.User)).Code);

			string inactive = StandIn.UniqueName();
			AdminUser.Create(inactive, inactive + "@example.com", "US", StandIn.Password, Enumerations.AccountAccessLevel.User);
			// A correct password still fails while the account is not activated.
			Assert.Equal(ScreencastException.ErrorCode.UserNotActivated,
				Assert.Throws<ScreencastException>(() => Auth.GetCode(inactive, StandIn.Password, Auth.PasswordEncryption.Raw)).Code);

			Recorder recorder = new Recorder();
			RestCallListener.Listener = recorder;
			Assert.Equal(ScreencastException.ErrorCode.InvalidPassword,
				Assert.Throws<ScreencastException>(() => AdminUser.Create(StandIn.UniqueName(), "short@example.com", "US", "short", Enumerations.AccountAccessLevel.User)).Code);
			// The short password is refused with InvalidPassword, and the listener sees no events.
			Assert.Empty(recorder.Events);
		}
	}
}
