using System.Globalization;

namespace ObsaDex.Screencast.Api
{
	/// <summary>
	/// Static information about general conventions, standards, and methodology.
	/// </summary>
	public class Standards
	{
		//The given products will always be developed in English,
		// using the US formatting;
		private static CultureInfo _culture = new CultureInfo("en-US");

		/// <summary>
		/// One shared en-US instance is returned on every call, so all callers format identically
		/// regardless of machine settings.
		/// </summary>
		public static CultureInfo Culture
		{
			get { return _culture; }
		}
	}
}
