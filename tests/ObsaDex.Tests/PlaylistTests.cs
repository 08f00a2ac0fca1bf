/*
 * Lists and deletes playlists on a second, short-lived service that is loaded from the
 * Playlists.xml data file, then points the process-wide settings back at the shared service.
 */
using System;
using System.IO;
using System.Linq;
using ObsaDex.Screencast.Api;
using Xunit;

namespace ObsaDex.Tests
{
	[Collection("Service")]
	public class PlaylistTests
	{
		/// <summary>
		/// These ids must match entries in the data file. Intro is used as a media set filter and
		/// Both as a playlist id.
		/// </summary>
		private const string Intro = "a3f1e0c2-5d6b-4a8e-8f31-0c2b7d9e4a11";
		private const string Both = "c5f3a2e4-7f8d-4ca0-8b53-2e4d9f1a6c33";
		private readonly StandIn _shared;

		public PlaylistTests(StandIn shared)
		{
			_shared = shared;
		}

		[Fact]
		public void PlaylistsOfTheDataFileAreListedAndDeleted()
		{
			try
			{
				// The constructor calls Use, so every static call below goes to this service until
				// the using block disposes it.
				using (new StandIn(Path.Combine(AppContext.BaseDirectory, "Playlists.xml")))
				{
					string authCode = Auth.GetCode("lister", StandIn.Password, Auth.PasswordEncryption.Raw);
					AccountIdentifier account = new AccountIdentifier("lister", AccountIdentifier.IdentifierType.UserName);

					// With title ascending and true, both playlists come back with their media set
					// details filled in.
					var all = Playlist.GetList(account, null, 0, 0, "titleAsc", null, true, authCode);
					Assert.Equal(new[] { "Both", "Closing" }, all.Select(p => p.Title));
					Assert.Equal(2, all[0].numberOfSets);
					Assert.Equal(new[] { "Intro", "Outro" }, all[0].MediaSetsInfo.Select(s => s.Title));
					Assert.Equal(Enumerations.PrivacyLevel.Hidden, all[1].AccessLevel);

					// Filtering by Intro's id and passing false yields only the playlist that
					// holds it, with no set details.
					Playlist.PlaylistInfo holding = Assert.Single(Playlist.GetList(account, Intro, 1, 10, null, null, false, authCode));
					Assert.Equal(Both, holding.PlaylistId);
					Assert.Empty(holding.MediaSetsInfo);

					Assert.True(Playlist.Delete(Both, authCode));
					Assert.Equal("Closing", Assert.Single(Playlist.GetList(account, null, 0, 0, null, null, false, authCode)).Title);
					// A second delete of the same id fails with PlaylistNotFound.
					Assert.Equal(ScreencastException.ErrorCode.PlaylistNotFound,
						Assert.Throws<ScreencastException>(() => Playlist.Delete(Both, authCode)).Code);
				}
			}
			finally
			{
				// The temporary service has stopped by now. Without this line the later tests in
				// the collection would still aim at its dead URL.
				_shared.Use();
			}
		}
	}
}
