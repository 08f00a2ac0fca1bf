// Uploads a file to the media service, as a caller of ObsaDex.Screencast would:
//   dotnet run --project example -- <service url> <api key> <secret key> <e-mail> <password> <file>
using System;
using System.IO;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Api;
using ObsaDex.Screencast.Net.Rest;

namespace Example
{
	/// <summary>Prints the bytes each upload request has sent so far.</summary>
	class Progress : IRestCallListener
	{
		/// <summary>
		/// Running byte total for the current request; each Begin event resets it, so the count
		/// never carries over from one request to the next.
		/// </summary>
		private long _sent;

		/// <summary>
		/// Only Begin and Data events are handled, and each Data event adds its byte count. For
		/// example, Data events of 4096 and then 1000 after a Begin print 4096 and then 5096.
		/// </summary>
		public void Notify(RestCallEvent restEvent, object data)
		{
			if (restEvent == RestCallEvent.Begin)
				_sent = 0;
			else if (restEvent == RestCallEvent.Data)
				Console.WriteLine("  sent {0} bytes", _sent += (int)data);
		}
	}

	static class Program
	{
		static int Main(string[] args)
		{
			// A wrong argument count exits with 2, which sets it apart from 1 for a service error
			// and 0 for success.
			if (args.Length != 6)
			{
				Console.Error.WriteLine("usage: <service url> <api key> <secret key> <e-mail> <password> <file>");
				return 2;
			}
			string email = args[3], password = args[4], file = args[5];
			// The same api and secret keys go to both the URL provider and Authentication, set
			// once before the first service call.
			ApiUrl.UrlProvider = new RestDataProvider(new Uri(args[0]), args[1], args[2]);
			Authentication.ApiKey = args[1];
			Authentication.SecretKey = args[2];

			try
			{
				// Only an e-mail the service reports as unknown gets an account created and
				// activated, with the e-mail as both user name and address.
				if (User.GetStatus(email) == User.UserStatus.Unknown)
				{
					ObsaDex.Screencast.Api.Admin.User.Create(email, email, "US", password, Enumerations.AccountAccessLevel.User);
					ObsaDex.Screencast.Api.Admin.User.ActivateUser(email, ObsaDex.Screencast.Api.Admin.User.CreateActivateCode(email));
					Console.WriteLine("Created user {0}", email);
				}
				string authCode = Auth.GetCode(email, password, Auth.PasswordEncryption.Raw);

				string mediaSetId = MediaSet.Create(Path.GetFileName(file), "Uploaded by the example", authCode);
				long length = new FileInfo(file).Length;
				// Each pass sends min(chunk, remaining) bytes at the current offset. For example,
				// a length of 10000 with a chunk of 4096 sends 4096, 4096 and 1808 bytes at
				// offsets 0, 4096 and 8192.
				int chunk = Upload.GetMaxChunkSize();
				string mediaId = Upload.BeginUpload(length, Path.GetFileName(file), mediaSetId, 0, 0, authCode);
				// The progress listener is in place only for the data loop.
				RestCallListener.Listener = new Progress();
				using (FileStream stream = File.OpenRead(file))
				{
					for (long offset = 0; offset < length; offset += chunk)
					{
						int received = Upload.AppendData(mediaId, (int)Math.Min(chunk, length - offset), offset, stream, authCode);
						Console.WriteLine("Uploaded {0} of {1} bytes", received, length);
					}
				}
				RestCallListener.Listener = null;

				// The title carries the local time to the second, so runs a second or more apart
				// get different titles.
				string folderId = MediaGroup.Create("Uploads " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), string.Empty, authCode);
				MediaGroup.AddMediaSet(folderId, mediaSetId, authCode);

				MediaSet.MediaSetInfo info = MediaSet.GetInfo(mediaSetId, authCode);
				Console.WriteLine("Media set {0}: \"{1}\", media {2}, default media {3}",
					mediaSetId, info.Title, string.Join(", ", info.MediaIdList), info.DefaultMediaId);
				AccountIdentifier account = new AccountIdentifier(email, AccountIdentifier.IdentifierType.UserName);
				foreach (MediaGroup.MediaGroupInfo folder in MediaGroup.GetList(account, null, 0, 0, "createAsc", null, true, authCode))
					Console.WriteLine("Folder {0}: \"{1}\", {2} media set(s)", folder.MediaGroupId, folder.Title, folder.numberOfSets);
				return 0;
			}
			catch (ScreencastException e)
			{
				Console.Error.WriteLine("Service error {0} ({1}): {2}", (int)e.Code, e.Code, e.Message);
				return 1;
			}
		}
	}
}
