using ObsaDex.Net.Rest;

namespace ObsaDex.Screencast.Api
{
	/// <summary>
	/// Password hashes in the forms the service expects.
	/// </summary>
	internal static class Crypto
	{
		/// <summary>
		/// SHA-1 of the password, then SHA-1 of that hash followed by the secret key: the
		/// SHA1SecretKey form of Auth.GetCode.
		/// </summary>
		public static string Sha1PasswordHash(string password)
		{
			return RestUtil.ToSha1String(RestUtil.ToSha1String(password) + Authentication.SecretKey);
		}

		/// <summary>
		/// MD5 of the user name followed by the password.
		/// </summary>
		public static string MD5PasswordHash(string userName, string password)
		{
			return RestUtil.MD5Hash(userName + password);
		}
	}
}
