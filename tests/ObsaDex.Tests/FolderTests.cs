using System;
using System.Collections.Generic;
using ObsaDex.Screencast.Api;
using Xunit;
using Customization = ObsaDex.Screencast.Api.Customization;
using PrivacyLevel = ObsaDex.Screencast.Api.Enumerations.PrivacyLevel;

namespace ObsaDex.Tests
{
	/// <summary>
	/// Shares the StandIn fixture with the other "Service" classes, which xUnit does not run in
	/// parallel.
	/// </summary>
	[Collection("Service")]
	public class FolderTests
	{
		private readonly string _authCode;
		private readonly AccountIdentifier _account;

		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own user, auth code
		/// and account identifier.
		/// </summary>
		public FolderTests(StandIn service)
		{
			service.Use();
			string userName;
			_authCode = StandIn.SignUp(out userName);
			_account = new AccountIdentifier(userName, AccountIdentifier.IdentifierType.UserName);
		}

		[Fact]
		public void FoldersHoldSetsAndAreReadAsTheirAccessAllows()
		{
			string setId = MediaSet.Create("In a folder", null, _authCode);
			string groupId = MediaGroup.Create("Lessons", "my lessons", _authCode);
			Assert.True(MediaGroup.AddMediaSet(groupId, setId, _authCode));

			// The call passes "less" and "titleAsc", and one result is expected: "Lessons" is
			// matched by part of its title in another case, and it counts the one set added above.
			MediaGroup.MediaGroupInfo basic = Assert.Single(MediaGroup.GetList(_account, null, 0, 0, "titleAsc", "less", true, _authCode));
			Assert.Equal("Lessons", basic.Title);
			Assert.Equal(1, basic.numberOfSets);
			// Passing the set's id with a page of 1 and 10 is expected to give back just the
			// folder that holds that set.
			Assert.Equal(groupId, Assert.Single(MediaGroup.GetList(_account, setId, 1, 10, null, null, false, _authCode)).MediaGroupId);

			Assert.True(MediaGroup.SetRss(groupId, true, _authCode));
			Assert.True(MediaGroup.SetITunes(groupId, true, _authCode));
			// Each overload returns the addresses invited; the second takes a list and no message.
			Assert.Equal(new[] { "x@example.com" }, MediaGroup.SendInvitation(groupId, "x@example.com", "me@example.com", "Hello", _authCode));
			Assert.Equal(new[] { "y@example.com" }, MediaGroup.SendInvitation(groupId, new List<string> { "y@example.com" }, "me@example.com", _authCode));
			Assert.True(MediaGroup.SetAccess(groupId, PrivacyLevel.PasswordProtected, _authCode));
			Assert.True(MediaGroup.SetPassword(groupId, "open sesame", _authCode));

			string otherName;
			string other = StandIn.SignUp(out otherName);
			// The second user reads the folder only by giving the password set above on a
			// PasswordProtected folder.
			MediaGroup.MediaGroupInfo info = MediaGroup.GetInfo(groupId, "open sesame", other);
			Assert.Equal(PrivacyLevel.PasswordProtected, info.AccessLevel);
			Assert.True(info.RssFeed && info.ITunesFeed);
			Assert.Equal(new[] { setId }, info.MediaSetIds);
			Assert.Equal(setId, Assert.Single(info.MediaSetsInfo).MediaSetId);
			// Pending invitations are keyed by address, in the order they were sent.
			Assert.Equal(new[] { "x@example.com", "y@example.com" }, info.PendingInvitations.Keys);
			// With the last flag false no set ids come back; with it true the one set does.
			Assert.Empty(MediaGroup.GetInfo(groupId, "open sesame", "titleAsc", other, false).MediaSetIds);
			Assert.Single(MediaGroup.GetInfo(groupId, "open sesame", other, true).MediaSetIds);
			Assert.Single(MediaGroup.GetInfo(groupId, "open sesame", new ApiListParameters(1, 5, ApiListParameters.SortOrder.TitleAsc), other).MediaSetsInfo);

			Assert.Equal(groupId, MediaGroup.FindByUserAndTitle("Lessons", _account, _authCode));
			Assert.Equal(groupId, MediaGroup.GetDefault(_account, _authCode));
			Assert.True(MediaGroup.Delete(groupId, _authCode));
			// The deleted folder was this user's only one, so asking for a default folder now
			// fails with MediaGroupNotFound.
			Assert.Equal(ScreencastException.ErrorCode.MediaGroupNotFound,
				Assert.Throws<ScreencastException>(() => MediaGroup.GetDefault(_account, _authCode)).Code);
		}

		[Fact]
		public void FoldersTakeAndDropTemplates()
		{
			string groupId = MediaGroup.Create("Styled", string.Empty, _authCode);
			List<Template.TemplateInfo> templates = Template.GetList(_authCode);
			Assert.True(templates.Count >= 2);

			// SetTemplate takes the folder id as a Guid, so the id returned by Create must parse
			// as one.
			Assert.True(MediaGroup.SetTemplate(new Guid(groupId), templates[1].TemplateId, _authCode));
			Assert.Equal(templates[1].TemplateId, MediaGroup.GetInfo(groupId, null, _authCode).TemplateId);
			// Choosing a template by title returns that title and switches the folder to that
			// template's id.
			Assert.Equal(templates[0].Title, Customization.MediaGroup.SetCustomizationGuidFromTemplate(groupId, templates[0].Title, _authCode));
			Assert.Equal(templates[0].TemplateId, MediaGroup.GetInfo(groupId, null, _authCode).TemplateId);
			// Clear answers with the text "True" and leaves the folder with template id 0.
			Assert.Equal("True", Customization.MediaGroup.Clear(groupId, _authCode));
			Assert.Equal(0, MediaGroup.GetInfo(groupId, null, _authCode).TemplateId);
		}

		[Fact]
		public void FolderErrors()
		{
			string groupId = MediaGroup.Create("Private", string.Empty, _authCode);
			// The same user creating a second folder with the same title fails.
			Assert.Equal(ScreencastException.ErrorCode.MediaGroupNameAlreadyExists,
				Assert.Throws<ScreencastException>(() => MediaGroup.Create("Private", string.Empty, _authCode)).Code);
			Assert.Equal(ScreencastException.ErrorCode.TemplateDoesNotExist,
				Assert.Throws<ScreencastException>(() => MediaGroup.SetTemplate(new Guid(groupId), 999, _authCode)).Code);

			string otherName;
			string other = StandIn.SignUp(out otherName);
			MediaGroup.SetAccess(groupId, PrivacyLevel.Hidden, _authCode);
			// A Hidden folder is refused to another user even though no password is involved.
			Assert.Equal(ScreencastException.ErrorCode.InsufficientPermission,
				Assert.Throws<ScreencastException>(() => MediaGroup.GetInfo(groupId, null, other)).Code);
			MediaGroup.SetAccess(groupId, PrivacyLevel.PasswordProtected, _authCode);
			MediaGroup.SetPassword(groupId, "right", _authCode);
			// Once the folder is PasswordProtected, a wrong password gives IncorrectPassword
			// instead of a permission error.
			Assert.Equal(ScreencastException.ErrorCode.IncorrectPassword,
				Assert.Throws<ScreencastException>(() => MediaGroup.GetInfo(groupId, "wrong", other)).Code);
		}
	}
}
