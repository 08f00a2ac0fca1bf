/*
 * Checks that SecretKeyChecksum's byte array, stream range and file overloads all give the same
 * result as a reference built with SHA1 directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ObsaDex.Screencast.Security;
using Xunit;

namespace ObsaDex.Tests
{
	public class SecretKeyChecksumTests
	{
		private const string Key = "SeCrEt-Key";
		/// <summary>
		/// The bytes wrap, for example i = 40 gives 280 mod 256 = 24, so the 3000 bytes are not one
		/// repeating run of 0 to 255.
		/// </summary>
		private static readonly byte[] Data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();

		/// <summary>SHA-1(SHA-1(data) followed by the ASCII of the lower-cased key).</summary>
		private static byte[] Expected(byte[] data)
		{
			// The key is lower-cased before it is appended, so the key's case has no effect on the
			// checksum.
			byte[] keyed = SHA1.HashData(data).Concat(Encoding.ASCII.GetBytes(Key.ToLowerInvariant())).ToArray();
			return SHA1.HashData(keyed);
		}

		[Fact]
		public void ComputeOverByteArray()
		{
			Assert.Equal(Expected(Data), new SecretKeyChecksum().Compute(Data, Key));
		}

		[Fact]
		public void ComputeOverStreamRangeRaisesDataReadForTheRange()
		{
			SecretKeyChecksum checksum = new SecretKeyChecksum();
			int bytesRead = 0;
			checksum.DataRead += (sender, e) => bytesRead += e.BytesRead;

			// Offset 100 and length 2500 cover indexes 100 to 2599. The DataRead events must add
			// up to exactly those 2500 bytes.
			byte[] result = checksum.Compute(new MemoryStream(Data), 100, 2500, Key);

			Assert.Equal(Expected(Data.Skip(100).Take(2500).ToArray()), result);
			Assert.Equal(2500, bytesRead);
		}

		[Fact]
		public void ComputeOverFile()
		{
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(path, Data);
				Assert.Equal(Expected(Data), new SecretKeyChecksum().Compute(path, Key));
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
