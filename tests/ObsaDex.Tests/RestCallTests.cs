/*
 * Drives RestCall directly, without the static API. It reads XML and raw replies from the StandIn
 * service, checks the failure raised when no keys are given, and posts a stream chunk to a
 * throwaway local echo server to see which bytes are actually sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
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
			// The recorder is passed to the constructor as this call's own listener instead of
			// through RestCallListener.
			RestCall call = new RestCall(RestCallType.Get, new RestDataProvider(_service.Url, StandIn.ApiKey, StandIn.SecretKey), recorder);
			call.Parameters.Add("method", "Screencast.Info.Version");
			Assert.True(call.PerformCall(ResponseType.XPath));
			Assert.True(call.IsOk());
			Assert.Equal("1.0", call.GetValue("version"));
			Assert.Equal("ok", call.GetAttributeValue("rsp", "stat"));
			// A successful call notifies exactly Begin, then Complete.
			Assert.Equal(new[] { RestCallEvent.Begin, RestCallEvent.Complete }, recorder.Events);

			call.Parameters.Add("method", "Screencast.Info.Version");
			Assert.True(call.PerformCall(ResponseType.RawStream));
			// With RawStream the reply is left unparsed, so the XML text itself can be searched.
			Assert.Contains("<version>1.0</version>", new StreamReader(call.RawStream).ReadToEnd());
		}

		[Fact]
		public void DirectCallWithoutApiKeyFails()
		{
			Recorder recorder = new Recorder();
			RestCall call = new RestCall(RestCallType.Get, new RestDataProvider(_service.Url, null, null), recorder);
			call.Parameters.Add("method", "Screencast.Info.Alive");

			// When the call is made with null keys, it throws RestCallFailException carrying this
			// code, and the last event the recorder sees is Error.
			Assert.Equal(17, Assert.Throws<RestCallFailException>(() => call.PerformCall(ResponseType.XPath)).Code);
			Assert.Equal(RestCallEvent.Error, recorder.Events[recorder.Events.Count - 1]);

			Assert.Equal("no reply", new RestCallFailException("no reply", new IOException()).Message);
			Assert.Equal("bad reply", new InvalidRestResponseException("bad reply", new XmlException()).Message);
		}

		/// <summary>Hands out at most 7 bytes a read.</summary>
		private class TrickleStream : MemoryStream
		{
			public TrickleStream(byte[] data) : base(data) { }
			/// <summary>
			/// Capping each read at 7 bytes makes the test fail if the posting code takes a short
			/// read as the whole chunk.
			/// </summary>
			public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 7)); }
			public override int Read(Span<byte> buffer) { return base.Read(buffer.Slice(0, Math.Min(buffer.Length, 7))); }
		}

		[Fact]
		public void PostSendsTheChunkFromItsOffset()
		{
			// Port 0 lets the OS pick a free loopback port, and echo.Urls reports the port it
			// picked.
			WebApplication echo = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
			echo.MapPost("/", async (HttpRequest request) =>
			{
				MemoryStream received = new MemoryStream();
				// The handler echoes the posted fileData part back as hex, so the assertions see
				// exactly the bytes that were sent.
				await (await request.ReadFormAsync()).Files["fileData"].CopyToAsync(received);
				return Results.Content("<rsp stat=\"ok\"><data>" + Convert.ToHexString(received.ToArray()) + "</data></rsp>", "text/xml");
			});
			echo.Start();
			try
			{
				byte[] data = Enumerable.Range(1, 100).Select(i => (byte)i).ToArray();
				RestCall call = new RestCall(RestCallType.Post, new RestDataProvider(new Uri(echo.Urls.First() + "/"), null, null));
				call.Parameters.Add("offset", "10");
				call.Parameters.Add("dataLength", "30");
				call.StreamParameters.Add("fileData", new TrickleStream(data));
				Assert.True(call.PerformCall(ResponseType.XPath));
				// Offset 10 and length 30 select indexes 10 to 39, which hold the values 11 to 40.
				Assert.Equal(Convert.ToHexString(data, 10, 30), call.GetValue("data"));

				// The call type is set again before the call object is reused for a second post.
				call.CallType = RestCallType.Post;
				call.Parameters.Add("offset", "90");
				call.StreamParameters.Add("fileData", new MemoryStream(data));
				Assert.True(call.PerformCall(ResponseType.XPath));
				// Starting from offset 90, the 10 bytes at indexes 90 to 99 (the end of the
				// 100-byte array) are expected.
				Assert.Equal(Convert.ToHexString(data, 90, 10), call.GetValue("data"));
			}
			finally
			{
				// The echo host is stopped in finally so that its port is released even when an
				// assertion fails.
				echo.StopAsync().Wait();
			}
		}
	}
}
