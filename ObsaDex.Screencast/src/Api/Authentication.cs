/*
 * Exposes the API key and secret key as static properties stored in RestCall's shared static
 * state.
 */
using ObsaDex.Screencast.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	public class Authentication
	{
		public static string ApiKey
		{
			get { return RestCall.ApiKey; }
			set { RestCall.ApiKey = value; }
		}

		public static string SecretKey
		{
			get { return RestCall.SecretKey; }
			set { RestCall.SecretKey = value; }
		}

	}
}
