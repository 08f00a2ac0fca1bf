/*
 * Computes the SHA-1 hash of the data, appends the lowercased secret key as ASCII bytes to that
 * 20-byte hash, and returns the SHA-1 hash of the combined bytes, again 20 bytes.
 */
namespace ObsaDex.Screencast.Security
{
    using System;
    using System.IO;
    using System.Text;

    public class SecretKeyChecksum : Checksum
    {
        protected override byte[] GetChecksum(Stream data, string secretKey)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            // A null key counts as empty, so the result is then the SHA-1 of the data hash alone.
            secretKey = secretKey ?? string.Empty;

            using (Sha1Provider sha1provider = new Sha1Provider())
            {
                byte[] dataHash = sha1provider.GetHash(data);
                ASCIIEncoding encoding = new ASCIIEncoding();
                // Lowercasing makes keys that differ only in case give the same checksum;
                // ASCIIEncoding turns characters outside ASCII into '?'.
                byte[] secretKeyBytes = encoding.GetBytes(secretKey.ToLower());
                byte[] final = new byte[secretKeyBytes.Length + dataHash.Length];
                Array.Copy(dataHash, final, dataHash.Length);
                Array.Copy(secretKeyBytes, 0, final, dataHash.Length, secretKeyBytes.Length);

                MemoryStream finalStream = new MemoryStream(final);
                try
                {
                    return sha1provider.GetHash(finalStream);
                }
                finally
                {
                    if (finalStream != null)
                        finalStream.Dispose();
                }
            }
        }
    }
}
