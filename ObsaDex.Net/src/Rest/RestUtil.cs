using System;
using System.Text;
using System.Security.Cryptography;
namespace ObsaDex.Net.Rest
{
	/// <summary>
	/// Utility methods for ObsaDex's REST API.
	/// </summary>
	public static class RestUtil
	{
		/// <summary>
		/// Convert string to its sha1 value.
		/// </summary>
		/// <param name="toHash">The string value to hash.</param>
		/// <returns>A string hex value of sha1.</returns>
		public static string ToSha1String(string toHash)
		{
			// return as HexStringBinary not Base64 string.
			return StringHash(toHash, new SHA1CryptoServiceProvider());
		}

		/// <summary>
		/// Computes an md5 hex hash value of the string specified 
		/// </summary>
		/// <param name="toHash">The string to hash</param>
		/// <returns>An md5 hash as a string</returns>
		public static string MD5Hash(string toHash)
		{
			return StringHash(toHash, new MD5CryptoServiceProvider());
		}

		private static string StringHash(string toHash, HashAlgorithm hasher)
		{
			// Get the bytes from the string.
			ASCIIEncoding ascEncoding = new ASCIIEncoding();

			// Compute the hash value, then release the provider.
			byte[] hashString;
			using (hasher)
			{
				hashString = hasher.ComputeHash(ascEncoding.GetBytes(toHash));
			}

			// Convert back to a hex string and return.
			return ToHexString(hashString);
		}

		/// <summary>
		/// Converts an array of bytes to a hex string of characters.
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public static string ToHexString(byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException("bytes", "The array must not be null.");
			}
			char[] hexDigits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };
			char[] hexChars = new char[bytes.Length * 2]; // each byte is two characters
			for (int i = 0; i < bytes.Length; i++)
			{
				int value = bytes[i];
				// A byte is 0..255, so both nibbles index 0..15. For example, 0xAB gives "ab".
				hexChars[i * 2] = hexDigits[value >> 4]; // take the high order nybble (4 bits)
				hexChars[(i * 2) + 1] = hexDigits[value & 0xf]; // take the low order nybble (4 bits)
			}
			// Lowercase hex, two characters per byte; an empty array gives an empty string.
			return new string(hexChars);
		}

		/// <summary>
		/// Encodes a string so any special characters are the proper representation
		/// for Urls.  Use this to encode url data: using EncodeUrlDataString(String.Format("system=[{0}]", System.Environment.OSVersion.ToString());
		/// </summary>
		public static string EncodeUrlDataString(string original)
		{
			string newString = Uri.EscapeDataString(original);

			// Ensure we are also encoding these things...
			newString = newString.Replace("!", "%21");
			newString = newString.Replace("*", "%2A");
			newString = newString.Replace("'", "%27");
			newString = newString.Replace("(", "%28");
			newString = newString.Replace(")", "%29");
			newString = newString.Replace("~", "%7E");

			return newString;
		}

		/// <summary>
		/// Does the opposite of encode.
		/// </summary>
		public static string DecodeString(string original)
		{
			// The replaces act on the encoded text, before unescaping, so a literal "%21" in the
			// original text comes back unchanged.
			string newString = original;

			// Change back the escaped character we have changed
			newString = newString.Replace("%21", "!");
			newString = newString.Replace("%2A", "*");
			newString = newString.Replace("%27", "'");
			newString = newString.Replace("%28", "(");
			newString = newString.Replace("%29", ")");
			newString = newString.Replace("%7E", "~");

			return Uri.UnescapeDataString(newString);
		}
		/// <summary>
		/// Creates a user name from the prefix, the current Windows user name and a random fragment.
		/// </summary>
		public static string CreateUniqueUserName(string prefix)
		{
			// Uses the first eight hex characters of a new GUID, joined directly to the Windows
			// user name without a separator.
			return prefix + "-" + Environment.UserName + Guid.NewGuid().ToString().Split('-')[0];
		}
	}
}
