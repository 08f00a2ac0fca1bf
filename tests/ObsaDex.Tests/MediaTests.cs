/*
 * Runs upload, media set and media calls through the library's static API against the shared
 * StandIn service, with a fresh signed-up user per test. The constructor runs once per test. It
 * first repoints the process-wide settings and clears any listener, then creates an activated user
 * whose auth code every call below passes. UploadFile is the common helper: it writes a temporary
 * file, begins an upload and appends it chunk by chunk, and the other tests build their sets from
 * it. Several tests install a Recorder as the global RestCallListener to check which call events
 * fire, or that none fire.
 */
using System;
using System.IO;
using System.Linq;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Api;
using ObsaDex.Screencast.Net.Rest;
using Xunit;

namespace ObsaDex.Tests
{
	[Collection("Service")]
	public class MediaTests
	{
		private readonly string _authCode;
		private readonly string _userName;

		/// <summary>
		/// xUnit hands in the one StandIn shared by the "Service" collection. Use must come before
		/// SignUp, because SignUp goes through the process-wide URL and keys that Use sets, and it
		/// also drops a Recorder a previous test may have left installed.
		/// </summary>
		public MediaTests(StandIn service)
		{
			service.Use();
			_authCode = StandIn.SignUp(out _userName);
		}

		/// <summary>Uploads a file of the given length in chunks of the service's maximum; returns the media id.</summary>
		internal static string UploadFile(string mediaSetId, int length, string authCode)
		{
			string path = Path.GetTempFileName();
			// The cast wraps, so byte k holds k mod 256; for example, offset 300 holds 44. The
			// content varies, yet any length can be produced.
			File.WriteAllBytes(path, Enumerable.Range(0, length).Select(i => (byte)i).ToArray());
			try
			{
				// The chunk size is asked of the service once per upload, and every append uses
				// it.
				int chunk = Upload.GetMaxChunkSize();
				// The 640 by 480 size given here is what the embed code in
				// MediaDataDownloadEmbedAndDelete is expected to echo back.
				string mediaId = Upload.BeginUpload(length, "clip.mp4", mediaSetId, 640, 480, authCode);
				using (FileStream stream = File.OpenRead(path))
				{
					// Say the chunk were 65536 and the length 150000. The offsets would then be 0,
					// 65536 and 131072, and the last size would be min(65536, 18928) = 18928. The
					// assertions would expect running totals of 65536, 131072 and 150000. The same
					// open stream and the current offset go into every append.
					for (int offset = 0; offset < length; offset += chunk)
					{
						int size = Math.Min(chunk, length - offset);
						Assert.Equal(offset + size, Upload.AppendData(mediaId, size, offset, stream, authCode));
					}
				}
				return mediaId;
			}
			finally
			{
				// The finally block removes the temporary file even when an append assertion
				// throws.
				File.Delete(path);
			}
		}

		[Fact]
		public void UploadInChunksFinishesTheMedia()
		{
			string setId = MediaSet.Create("Upload", null, _authCode);
			Recorder recorder = new Recorder();
			RestCallListener.Listener = recorder;

			// This guarantees the 150000-byte file needs at least two appends, so the multi-chunk
			// path really runs.
			Assert.True(Upload.GetMaxChunkSize() < 150000);
			string mediaId = UploadFile(setId, 150000, _authCode);

			Assert.Contains(RestCallEvent.Data, recorder.Events);
			// The Data events must add up to more bytes than the file itself holds.
			Assert.True(recorder.DataBytes > 150000);
			Upload.UploadInfo info = Upload.GetInfo(mediaId, _authCode);
			Assert.Equal(150000, info.BytesReceived);
			Assert.Equal("clip.mp4", info.FileName);
			MediaSet.MediaSetInfo set = MediaSet.GetInfo(setId, _authCode);
			// Once the upload is complete, the media counts as finished. It is the only one in the
			// set, so it also becomes the default.
			Assert.Equal(new[] { mediaId }, set.MediaIdList);
			Assert.Empty(set.UnfinishedMediaIdList);
			Assert.Equal(mediaId, set.DefaultMediaId);
		}

		[Fact]
		public void MediaSetsAreEditedListedSharedAndDeleted()
		{
			string first = MediaSet.Create("Bravo", "first set", _authCode);
			string second = MediaSet.Create("Charlie", null, _authCode);
			Assert.True(MediaSet.SetTitle(second, "Alpha", _authCode));
			Assert.True(MediaSet.SetDescription(second, "second set", _authCode));
			AccountIdentifier account = new AccountIdentifier(_userName, AccountIdentifier.IdentifierType.UserName);
			// Page 1 of 10 is sorted by title. The second set was renamed "Alpha", so it now sorts
			// before "Bravo".
			Assert.Equal(new[] { second, first }, MediaSet.GetList(account, new ApiListParameters(1, 10, ApiListParameters.SortOrder.TitleAsc), _authCode));
			// The sort order here is passed as a string, with a page size of 1. Newest first puts
			// the second set on page 1 and the first set on page 2.
			Assert.Equal(new[] { first }, MediaSet.GetList(account, new ApiListParameters(2, 1, "createDesc"), _authCode));

			string mediaA = UploadFile(first, 1000, _authCode);
			string mediaB = UploadFile(first, 2000, _authCode);
			Assert.True(MediaSet.SetDefaultMedia(first, mediaB, _authCode));
			Assert.Equal(mediaB, MediaSet.GetInfo(first, _authCode).DefaultMediaId);
			Assert.True(MediaSet.SetDefaultMedia(first, mediaA, true, _authCode));
			// This overload stores a duration of 15, which GetInfo reads back below as the string
			// "15".
			Assert.True(MediaSet.SetDefaultMedia(first, mediaA, "renamed.mp4", 320, 240, 15, _authCode));
			Assert.True(MediaSet.SetIsCommentVisible(first, true, _authCode));
			Assert.True(MediaSet.SetIsCommentEnabled(first, true, _authCode));
			Assert.True(MediaSet.SetIsCommentEmailNotificationEnabled(first, true, _authCode));
			Assert.True(MediaSet.SetRdtData(first, new MemoryStream(new byte[] { 1, 2, 3 }), "rdt", _authCode));
			Assert.True(MediaSet.GenerateThumbnail(first, mediaA, _authCode));
			Assert.True(MediaSet.GenerateFirstFrame(first, mediaA, _authCode));
			Assert.True(MediaSet.AddControllerParameter("autoplay", "true", first, _authCode));

			MediaSet.MediaSetInfo info = MediaSet.GetInfo(first, string.Empty, null, _authCode);
			Assert.Equal("Bravo", info.Title);
			Assert.Equal("first set", info.Description);
			Assert.Equal(mediaA, info.DefaultMediaId);
			Assert.Equal("15", info.DefaultMediaDuration);
			// 3000 is the sum of the 1000-byte and 2000-byte uploads into this set.
			Assert.Equal("3000", info.MediaSetTotalSize);
			Assert.True(info.IsCommentVisible && info.IsCommentEnabled && info.IsCommentEmailNotificationEnabled);
			Assert.NotNull(info.ThumbnailContentUrl);
			Assert.NotNull(info.FirstFrameContentUrl);
			// The set stays Private until it is added to a group. Read through that group below,
			// it reports Public.
			Assert.Equal(MediaSet.MediaSetAccess.Private, info.AccessLevel);

			string groupId = MediaGroup.Create("Shared", string.Empty, _authCode);
			MediaGroup.AddMediaSet(groupId, first, _authCode);
			Assert.Equal(MediaSet.MediaSetAccess.Public, MediaSet.GetInfo(first, groupId, string.Empty, null, _authCode).AccessLevel);
			Assert.Contains(first, MediaSet.GetUrl(first, groupId, _authCode));
			// Only the two well-formed entries come back; the malformed middle entry is dropped
			// from the result.
			Assert.Equal(new[] { "a@example.com", "b@example.com" }, MediaSet.SendInvitation(first, "a@example.com, not-an-address, b@example.com", "me@example.com", "Look", _authCode));

			Assert.True(MediaSet.Delete(first, groupId, _authCode));
			Assert.True(MediaSet.Delete(second, _authCode));
			// Page 0 with a size of int.MaxValue asks for everything, and nothing is left after
			// both deletes.
			Assert.Empty(MediaSet.GetList(account, new ApiListParameters(0, int.MaxValue, ApiListParameters.SortOrder.None), _authCode));
			// Deleting the set with the group id also takes it out of that group.
			Assert.Empty(MediaGroup.GetInfo(groupId, null, _authCode).MediaSetIds);
		}

		[Fact]
		public void MediaDataDownloadEmbedAndDelete()
		{
			string setId = MediaSet.Create("Media", null, _authCode);
			string mediaId = UploadFile(setId, 500, _authCode);
			Media.AuthorMetadata author = new Media.AuthorMetadata();
			author.creator = "Ann";
			Assert.True(Media.UpdateAuthorData(mediaId, author, _authCode));
			Media.ProjectMetadata project = new Media.ProjectMetadata();
			project.title = "Demo";
			Assert.True(Media.UpdateProjectData(mediaId, project, _authCode));
			Assert.True(Media.SetDownloadStatus(mediaId, Media.DownloadStatus.Disable, _authCode));

			string embed = Media.GetEmbedCode(mediaId, string.Empty, null, _authCode);
			Assert.Contains(mediaId, embed);
			// The 640 by 480 comes from the BeginUpload call inside UploadFile.
			Assert.Contains("width=\"640\"", embed);
			Assert.Contains("height=\"480\"", embed);

			Assert.True(Media.Delete(mediaId, _authCode));
			// Deleting the media removes it from its set's list.
			Assert.Empty(MediaSet.GetInfo(setId, _authCode).MediaIdList);
		}

		[Fact]
		public void UploadAndMediaSetErrors()
		{
			string setId = MediaSet.Create("Errors", null, _authCode);
			string mediaId = Upload.BeginUpload(100, "a.bin", setId, 0, 0, _authCode);
			MemoryStream data = new MemoryStream(new byte[100]);
			// Nothing has been received yet, but the first append starts at offset 50 instead of
			// 0, and the service answers with InvalidChunkSize.
			Assert.Equal(ScreencastException.ErrorCode.InvalidChunkSize,
				Assert.Throws<ScreencastException>(() => Upload.AppendData(mediaId, 50, 50, data, _authCode)).Code);
			// A freshly generated GUID names no existing set.
			Assert.Equal(ScreencastException.ErrorCode.MediaSetNotFound,
				Assert.Throws<ScreencastException>(() => MediaSet.GetInfo(Guid.NewGuid().ToString(), _authCode)).Code);

			Recorder recorder = new Recorder();
			RestCallListener.Listener = recorder;
			Assert.Throws<ArgumentException>(() => MediaSet.AddControllerParameter(string.Empty, "value", setId, _authCode));
			// The empty parameter name is rejected with ArgumentException, and the listener sees
			// no events at all.
			Assert.Empty(recorder.Events);
		}
	}
}
