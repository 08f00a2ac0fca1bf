/*
 * Wraps a SHA1Managed instance behind IHashProvider; Dispose releases it and sets the field to
 * null, so a second Dispose does nothing.
 */
namespace ObsaDex.Screencast.Security
{
    using System.IO;
    using System.Security.Cryptography;

    internal class Sha1Provider : IHashProvider, System.IDisposable
    {
        // Fields
        private SHA1Managed _sha1 = new SHA1Managed();

        // IHashProvider Methods
        public byte[] GetHash(Stream data)
        {
            // ComputeHash reads from the stream's current position to its end and starts fresh
            // each call, so one instance can hash several streams in turn.
            return _sha1.ComputeHash(data);
        }

        // IDisposable Methods
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _sha1 != null)
            {
                using(_sha1)
                {}
                _sha1 = null;
            }
        }
    }
}
