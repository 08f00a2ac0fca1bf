// Stand-in for the hosted Screencast service, which these machines can't reach: a small ASP.NET
// Core app that keeps its state in memory and answers the REST methods the library calls.
//   dotnet run --project stubs/ScreencastServer -- --urls http://127.0.0.1:5080 --apiKey demo-key --secretKey demo-secret [--data FILE]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Security;
using ErrorCode = ObsaDex.Screencast.Api.ScreencastException.ErrorCode;

namespace ScreencastServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Build(args).Run();
		}

		/// <summary>
		/// Builds the app from the command line: --urls, --apiKey, --secretKey and --data.
		/// </summary>
		public static WebApplication Build(string[] args)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
			builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
			WebApplication app = builder.Build();

			string dataFile = app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.xml");
			Service service = new Service(Store.Load(dataFile), app.Configuration["secretKey"]);
			string apiKey = app.Configuration["apiKey"];

			app.Run(context => Handle(context, service, apiKey));
			return app;
		}

		private static async Task Handle(HttpContext context, Service service, string apiKey)
		{
			HttpRequest request = context.Request;
			Call call = new Call();
			call.BaseUrl = request.Scheme + "://" + request.Host + request.PathBase + "/";

			if (request.HasFormContentType)
			{
				IFormCollection form = await request.ReadFormAsync();
				foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> pair in form)
					call.Parameters[pair.Key] = pair.Value.ToString();
				IFormFile file = form.Files["fileData"];
				if (file != null)
				{
					MemoryStream data = new MemoryStream();
					await file.CopyToAsync(data);
					call.FileData = data.ToArray();
				}
			}
			else
			{
				foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> pair in request.Query)
					call.Parameters[pair.Key] = pair.Value.ToString();
			}

			string authorization = request.Headers.Authorization.ToString();
			if (authorization.StartsWith("Bearer ", StringComparison.Ordinal))
				call.Parameters["authCode"] = authorization.Substring("Bearer ".Length);

			XElement rsp;
			try
			{
				string method = call.Get("method") ?? string.Empty;
				if (method != "Screencast.Info.Version" && service.Knows(method))
				{
					if (apiKey == null || call.Get("apiKey") != apiKey)
						throw new ServiceException(ErrorCode.ApiKeyNotFound, "Unknown apiKey.");
					if (call.Get("signature") != service.Sign(call.Parameters))
						throw new ServiceException(ErrorCode.InvalidSecurityChecksum, "The signature does not match.");
				}
				rsp = new XElement("rsp", new XAttribute("stat", "ok"), service.Perform(method, call));
			}
			catch (ServiceException e)
			{
				rsp = new XElement("rsp", new XAttribute("stat", "fail"),
					new XElement("err", new XAttribute("code", e.Code), new XAttribute("msg", e.Message)));
				context.Response.Headers["ObsaDex-Screencast-Response-Type"] = "Error";
			}

			context.Response.ContentType = "text/xml; charset=utf-8";
			await context.Response.WriteAsync(rsp.ToString(SaveOptions.DisableFormatting), Encoding.UTF8);
		}
	}

	/// <summary>
	/// One request: its parameters (an authorization bearer counts as "authCode"), the bytes of its
	/// file part, and the address it came to.
	/// </summary>
	public class Call
	{
		public Dictionary<string, string> Parameters = new Dictionary<string, string>(StringComparer.Ordinal);
		public byte[] FileData;
		public string BaseUrl;

		/// <summary>The value, or null when the parameter is absent or empty.</summary>
		public string Get(string name)
		{
			string value;
			return Parameters.TryGetValue(name, out value) && value.Length > 0 ? value : null;
		}

		public string Required(string name)
		{
			string value = Get(name);
			if (value == null)
				throw new ServiceException(ErrorCode.MissingParameter, "Missing parameter " + name + ".");
			return value;
		}

		public bool Flag(string name)
		{
			return string.Equals(Get(name), "True", StringComparison.OrdinalIgnoreCase);
		}

		public long Number(string name)
		{
			long value;
			return long.TryParse(Get(name), out value) ? value : 0;
		}
	}

	public class ServiceException : Exception
	{
		public ServiceException(ErrorCode code, string message) : base(message)
		{
			Code = (int)code;
		}

		public int Code { get; private set; }
	}
}
