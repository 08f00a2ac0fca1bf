using System.IO;
using ObsaDex.Net.Rest;
using Xunit;

namespace ObsaDex.Tests
{
	[Collection("Service")]
	public class RestCallTests
	{
		private readonly StandIn _service;

		public RestCallTests(StandIn service)
		{
			_service = service;
			service.Use();
		}

		[Fact]
		public void DirectCallReadsXmlAndRawReplies()
		{
			Recorder recorder = new Recorder();
			RestCall call = new RestCall(RestCallType.Get, new RestDataProvider(_service.Url, StandIn.ApiKey, StandIn.SecretKey), recorder);
			call.Parameters.Add("method", "Screencast.Info.Version");
			Assert.True(call.PerformCall(ResponseType.XPath));
			Assert.True(call.IsOk());
			Assert.Equal("1.0", call.GetValue("version"));
			Assert.Equal("ok", call.GetAttributeValue("rsp", "stat"));
			Assert.Equal(new[] { RestCallEvent.Begin, RestCallEvent.Complete }, recorder.Events);

			call.Parameters.Add("method", "Screencast.Info.Version");
			Assert.True(call.PerformCall(ResponseType.RawStream));
			Assert.Contains("<version>1.0</version>", new StreamReader(call.RawStream).ReadToEnd());
		}

		[Fact]
		public void DirectCallWithoutApiKeyFails()
		{
			Recorder recorder = new Recorder();
			RestCall call = new RestCall(RestCallType.Get, new RestDataProvider(_service.Url, null, null), recorder);
			call.Parameters.Add("method", "Screencast.Info.Alive");

			Assert.Equal(17, Assert.Throws<RestCallFailException>(() => call.PerformCall(ResponseType.XPath)).Code);
			Assert.Equal(RestCallEvent.Error, recorder.Events[recorder.Events.Count - 1]);
		}
	}
}
