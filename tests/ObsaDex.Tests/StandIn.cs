using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Api;
using ObsaDex.Screencast.Net.Rest;
using Xunit;

namespace ObsaDex.Tests
{
	/// <summary>
	/// The stand-in service of stubs/ScreencastServer, hosted in the test process on a free
	/// loopback port.
	/// </summary>
	public sealed class StandIn : IDisposable
	{
		public const string ApiKey = "test-key";
		public const string SecretKey = "test-secret";
		public const string Password = "password1";

		private readonly WebApplication _app;

		public StandIn() : this(null)
		{
		}

		internal StandIn(string dataFile)
		{
			List<string> args = new List<string> { "--urls", "http://127.0.0.1:0", "--apiKey", ApiKey, "--secretKey", SecretKey };
			if (dataFile != null)
				args.AddRange(new[] { "--data", dataFile });
			_app = ScreencastServer.Program.Build(args.ToArray());
			_app.Start();
			Url = new Uri(_app.Urls.First() + "/");
			Use();
		}

		public Uri Url { get; private set; }

		/// <summary>Points the library's process-wide settings at this service.</summary>
		public void Use()
		{
			ApiUrl.UrlProvider = new RestDataProvider(Url, ApiKey, SecretKey);
			Authentication.ApiKey = ApiKey;
			Authentication.SecretKey = SecretKey;
			RestCallListener.Listener = null;
		}

		public static string UniqueName()
		{
			return "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
		}

		/// <summary>Creates and activates a user, and returns its auth code.</summary>
		public static string SignUp(out string userName)
		{
			userName = UniqueName();
			ObsaDex.Screencast.Api.Admin.User.Create(userName, userName + "@example.com", "US", Password, Enumerations.AccountAccessLevel.User);
			ObsaDex.Screencast.Api.Admin.User.ActivateUser(userName, ObsaDex.Screencast.Api.Admin.User.CreateActivateCode(userName));
			return Auth.GetCode(userName, Password, Auth.PasswordEncryption.Raw);
		}

		public void Dispose()
		{
			_app.StopAsync().Wait();
		}
	}

	/// <summary>Records what a call tells its listener.</summary>
	public class Recorder : IRestCallListener
	{
		public List<RestCallEvent> Events = new List<RestCallEvent>();
		public long DataBytes;

		public void Notify(RestCallEvent restEvent, object data)
		{
			Events.Add(restEvent);
			if (restEvent == RestCallEvent.Data)
				DataBytes += (int)data;
		}
	}

	/// <summary>The library's settings are process-wide, so the tests that use them run one at a time.</summary>
	[CollectionDefinition("Service")]
	public class ServiceCollection : ICollectionFixture<StandIn>
	{
	}
}
