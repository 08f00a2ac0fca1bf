/*
 * Defines the exceptions raised while reading API responses, and the process-wide settings that
 * MethodCaller passes into each new RestCall: the URL provider and the call listener.
 */
using System;
using ObsaDex.Net.Rest;


namespace ObsaDex.Screencast.Net.Rest
{
	[Serializable]
	public class XmlValueNotFoundException : Exception
	{
		public XmlValueNotFoundException(string tagNotFound) : base(
			"An expected value was not found for XML tag \"" + tagNotFound + "\"")
		{
		}
	}

	[Serializable]
	public class AuthenticationCodeRequiredException : Exception
	{
		public AuthenticationCodeRequiredException(string method) : base(
			"User-level authentication was requested in the call to \"" + method + "\" but was not provided.")
		{
		}
	}

	/// <summary>
	/// This is shared static state read on every call, so it must be set before the first API call,
	/// and a change affects all later calls.
	/// </summary>
	public static class ApiUrl
	{
		private static IRestApiUrlProvider _urlProvider;
		public static IRestApiUrlProvider UrlProvider
		{
			get { return _urlProvider; }
			set { _urlProvider = value; }
		}
	}

	public static class RestCallListener
	{
		private static IRestCallListener _listener;
		public static IRestCallListener Listener
		{
			get { return _listener; }
			set { _listener = value; }
		}

	}
}
