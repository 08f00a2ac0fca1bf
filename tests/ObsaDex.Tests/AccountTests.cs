using System.Data;
using System.Linq;
using ObsaDex.Screencast.Api;
using ObsaDex.Screencast.Api.Admin;
using Xunit;
using User = ObsaDex.Screencast.Api.User;

namespace ObsaDex.Tests
{
	/// <summary>
	/// Classes in the "Service" collection share one StandIn fixture, and xUnit never runs them in
	/// parallel with each other; the constructor runs before each test, so each test calls Use.
	/// </summary>
	[Collection("Service")]
	public class AccountTests
	{
		public AccountTests(StandIn service)
		{
			service.Use();
		}

		[Fact]
		public void AccountInfoStorageCountriesLevelsAndDelete()
		{
			string name;
			// The asserts below expect the new account's e-mail to be its name followed by
			// @example.com, and its access level to be User.
			string authCode = StandIn.SignUp(out name);
			User.UserInfo user = User.GetInfo(new AccountIdentifier(name, AccountIdentifier.IdentifierType.UserName), authCode);
			Assert.Equal(name + "@example.com", user.EmailAddress);
			Assert.Equal(Enumerations.AccountAccessLevel.User, user.AccessLevel);

			Account.AccountInfo info = Account.GetInfo(user.UserId, authCode);
			Assert.Equal(Account.PurchaseLevel.Free, info.AccountLevel);
			Assert.Equal("US", info.CountryCode);
			Assert.True(info.ExpireDate > System.DateTime.Now);
			Assert.Equal(info.storage, Account.GetAllowedStorage(user.UserId, authCode));
			Assert.Contains(Account.GetCountryList(authCode), c => c.Code == "US" && c.Name == "United States");

			DataRow level = Assert.Single(Account.GetAccountLevelDetails("Free").Tables[0].Rows.Cast<DataRow>());
			// The row's storage value is an object, so this passes only if it is the same text as
			// the storage from GetInfo.
			Assert.Equal(info.storage.ToString(), level["storage"]);
			Assert.True(Account.SignupForTipsAndTricks(name + "@example.com"));
			// A newly signed-up user has uploaded nothing, so zero is expected.
			Assert.Equal(0, Log.GetUserDiskUsage(user.UserId, authCode));

			Assert.True(ObsaDex.Screencast.Api.Admin.User.Delete(user.UserId, authCode));
			// Once the user is deleted, a status lookup by name gives Unknown.
			Assert.Equal(User.UserStatus.Unknown, User.GetStatus(name));
		}

		[Fact]
		public void SearchRecordsReadTheirAccessLevelElement()
		{
			System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
			xml.LoadXml("<rsp><totalResults>2</totalResults>"
				+ "<searchResult><userGuid>1</userGuid><userName>ann</userName><userEmail>ann@example.com</userEmail><accessLevel>Admin</accessLevel></searchResult>"
				+ "<searchResult><userGuid>2</userGuid><userName>bob</userName><userEmail>bob@example.com</userEmail></searchResult></rsp>");
			User.SearchResult result = new User.SearchResult();
			result.FromXml(xml.DocumentElement);
			// The second record has no accessLevel element, so it is expected to read as
			// Anonymous; the first reads its Admin element into the record's AccountLevel.
			Assert.Equal(new[] { Enumerations.AccountAccessLevel.Admin, Enumerations.AccountAccessLevel.Anonymous }, result.Records.Select(r => r.AccountLevel));
		}
	}
}
