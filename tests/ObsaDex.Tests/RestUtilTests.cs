/*
 * Unit-tests RestUtil's URL encoding and hash helpers, and the admin sign-in response hash. None
 * of these tests needs a running service.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ObsaDex.Net.Rest;
using Xunit;

namespace ObsaDex.Tests
{
	public class RestUtilTests
	{
		[Fact]
		public void EncodeUrlDataStringEscapesReservedCharactersAndDecodeRestoresThem()
		{
			string encoded = RestUtil.EncodeUrlDataString("a!*'()~ b/c");

			// Each of ! * ' ( ) ~, the space and / is escaped as % plus upper-case hex, and
			// DecodeString reverses it exactly.
			Assert.Equal("a%21%2A%27%28%29%7E%20b%2Fc", encoded);
			Assert.Equal("a!*'()~ b/c", RestUtil.DecodeString(encoded));
		}

		[Fact]
		public void HashesAreLowerCaseHexOfKnownDigests()
		{
			// Both helpers must return lower-case hex of the fixed expected digests for "abc".
			Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", RestUtil.ToSha1String("abc"));
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", RestUtil.MD5Hash("abc"));
		}

		[Fact]
		public void SigninResponseIsSha1OfNonceTokenSecretAndAuthCode()
		{
			// The four strings are joined with no separators, hashed with SHA-1 and written as
			// lower-case hex.
			string expected = Convert.ToHexString(SHA1.HashData(Encoding.ASCII.GetBytes("nopkf6lgikt7yrumtb8zxbm9"))).ToLowerInvariant();

			Assert.Equal(expected, ObsaDex.Screencast.Api.Admin.User.GetSigninResponse("nonce1", "token2", "secret3", "code4"));
		}
	}
}
