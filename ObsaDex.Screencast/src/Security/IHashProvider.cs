/*
 * Hashes a stream's contents into a byte array; Sha1Provider implements it.
 */
namespace ObsaDex.Screencast.Security
{
    using System.IO;

    internal interface IHashProvider
    {
        // Methods
        byte[] GetHash(Stream data);
    }
}
