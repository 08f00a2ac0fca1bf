using System;

namespace ObsaDex.Net.Rest
{
	/// <summary>
	/// The IRestApiUrlProvider object is responsible
	/// for providing the URL to the service.
	/// </summary>
	public interface IRestApiUrlProvider
	{
		/// <summary>
		/// Gets the URL for the service.
		/// </summary>
		/// <returns> A full URL to a web service.</returns>
		Uri ProvideUrl ();
	}
}
