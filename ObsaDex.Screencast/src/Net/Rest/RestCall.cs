using System;
using System.Collections.Generic;
using System.Text;

using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Security;

namespace ObsaDex.Screencast.Net.Rest
{
	/// <summary>
	/// Whether a call carries the user's auth code.
	/// </summary>
	public enum AuthenticationType
	{
		None,
		Authenticated
	}

	/// <summary>
	/// A REST call to the Screencast service: adds the application's key, the user's auth code
	/// and the signature of the parameters, then lets the base class do the HTTP work.
	/// </summary>
	public class RestCall : ObsaDex.Net.Rest.RestCall
	{
		#region Member Variables
		private static string _apiKey;
		private static string _secretKey;
		private string _authorizationCode;
		#endregion

		#region Constructors
		public RestCall(RestCallType callType, IRestApiUrlProvider urlProvider, IRestCallListener restListener)
			: base(callType, urlProvider, restListener)
		{
		}
		#endregion

		#region Exposed Object Properties
		/// <summary>
		/// Process-wide key of the calling application, sent with every call.
		/// </summary>
		public static string ApiKey
		{
			get { return _apiKey; }
			set { _apiKey = value; }
		}

		/// <summary>
		/// Process-wide secret of the calling application; it keys the signature and is never sent.
		/// </summary>
		public static string SecretKey
		{
			get { return _secretKey; }
			set { _secretKey = value; }
		}

		/// <summary>
		/// The user's auth code, sent as "authCode" on authenticated calls.
		/// </summary>
		public string AuthorizationCode
		{
			get { return _authorizationCode; }
			set { _authorizationCode = value; }
		}
		#endregion

		#region Exposed Object Methods
		/// <summary>
		/// Adds apiKey, authCode (when authenticated) and signature to the parameters, then performs
		/// the call.
		/// </summary>
		public bool PerformCall(AuthenticationType authType, ResponseType responseType)
		{
			Parameters.Add("apiKey", ApiKey);
			if (authType == AuthenticationType.Authenticated)
			{
				Parameters.Add("authCode", AuthorizationCode);
			}
			Parameters.Add("signature", ComputeSignature());

			return PerformCall(responseType);
		}

		/// <summary>
		/// Every parameter but the signature, ordered by name, each name followed by its value,
		/// checksummed with the secret key and written as hex.
		/// </summary>
		private string ComputeSignature()
		{
			List<string> keys = new List<string>(Parameters.AllKeys);
			keys.Remove("signature");
			keys.Sort(StringComparer.Ordinal);

			StringBuilder toSign = new StringBuilder();
			foreach (string key in keys)
			{
				toSign.Append(key).Append(Parameters[key] ?? string.Empty);
			}

			byte[] checksum = new SecretKeyChecksum().Compute(Encoding.UTF8.GetBytes(toSign.ToString()), SecretKey);
			return RestUtil.ToHexString(checksum);
		}
		#endregion
	}
}
