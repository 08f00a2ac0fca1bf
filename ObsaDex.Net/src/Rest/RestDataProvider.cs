using System;

namespace ObsaDex.Net.Rest
{
	/// <summary>
	/// The RestDataProvider class allows the developer
	/// to set up the 3 most common pieces data into one object.
	/// The attributes are the web service URL the API KEY, and the Secret.
	/// </summary>
	public class RestDataProvider : IRestApiUrlProvider
	{
		private Uri _apiUrl = null;
		private string _apiKey;
		private string _secretKey;

		/// <summary>
		/// Gets/Sets the url provider.
		/// </summary>
		public Uri ApiUrl
		{
			get { return _apiUrl; }
			set { _apiUrl = value; }
		}

		/// <summary>
		/// Gets/sets the API Key.
		/// </summary>
		public string ApiKey
		{
			get { return _apiKey; }
			set { _apiKey = value; }
		}

		/// <summary>
		/// Gets/sets the secret key.
		/// </summary>
		public string SecretKey
		{
			get { return _secretKey; }
			set { _secretKey = value; }
		}

		/// <summary>
		/// Base contructor.
		/// </summary>
		public RestDataProvider()
		{
		}

		/// <summary>
		/// Constructor that allows the developer to
		/// initialize this class with data.
		/// </summary>
		/// <param name="apiUrl"></param>
		/// <param name="apiKey"></param>
		/// <param name="secretKey"></param>
		public RestDataProvider( Uri apiUrl, string apiKey, string secretKey )
		{
			// Assigns through the properties, so any logic later added to the setters also applies
			// to values given here.
			ApiUrl = apiUrl;
			ApiKey = apiKey;
			SecretKey = secretKey;
		}

		#region IRestApiUrlProvider Members

		/// <summary>
		/// Method to provide the web service URL.
		/// </summary>
		/// <returns></returns>
		public Uri ProvideUrl()
		{
			// Returns the stored Uri as it is, with no check; it is null until ApiUrl is set, and
			// RestCall builds its request from this value.
			return ApiUrl;
		}
		#endregion
	}
}
