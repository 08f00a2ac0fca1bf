/*
 * Computes a keyed checksum over a byte array, a stream, a slice of a stream or a file, and every
 * overload ends in the abstract GetChecksum that a subclass supplies. Byte arrays are wrapped in a
 * MemoryStream. File paths open a FileStream and go through the slice overload, which wraps the
 * stream in a WindowStream and relays its DataRead events as this object's DataRead. Only the
 * slice and file overloads raise DataRead. Each overload disposes the streams it opens itself, but
 * not a stream the caller passes in.
 */
namespace ObsaDex.Screencast.Security
{
    using System;
    using System.IO;

    public abstract class Checksum
    {
        // Events ///////////////////////////////////////////
        public event EventHandler<DataReadEventArgs> DataRead;

        // Constructors /////////////////////////////////////
        internal Checksum()
        {
        }

        // Computation of a checksum ////////////////////////

        public byte[] Compute(byte[] data, string secretKey)
        {
            return Compute(data, 0, data.Length, secretKey);
        }

        public byte[] Compute(byte[] data, int offset, int length, string secretKey)
        {
            MemoryStream theDataStream = null;
            try
            {
                // The MemoryStream views data from offset for length bytes without copying, and
                // bounds that don't fit the array throw here.
                theDataStream = new MemoryStream(data, offset, length);
                return Compute(theDataStream, secretKey);
            }
            finally
            {
                if (theDataStream != null)
                    theDataStream.Dispose();
            }
        }

        public byte[] Compute(Stream data, string secretKey)
        {
            return GetChecksum(data, secretKey);
        }

        public byte[] Compute(Stream data, long offset, long length, string secretKey)
        {
            WindowStream window = null;
            try
            {
                window = new WindowStream(data, offset, length);
                // Subscribing before hashing lets each Read that GetChecksum makes on the window
                // be reported through DataRead.
                window.DataRead += OnStreamDataRead;
                return Compute(window, secretKey);
            }
            finally
            {
                if (window != null)
                    window.Dispose();
            }
        }

        public byte[] Compute(string pathToDataFile, string secretKey)
        {
            FileInfo info = new FileInfo(pathToDataFile);
            // The length is taken before the file is opened, so the whole file as it was at that
            // moment is hashed as the window 0..Length.
            return Compute(pathToDataFile, 0, info.Length, secretKey);

        }

        public byte[] Compute(string pathToDataFile, long offset, long length, string secretKey)
        {
            FileStream dataStream = null;
            try
            {
                // FileShare.ReadWrite lets other handles keep the file open for reading or writing
                // while it is hashed.
                dataStream = new FileStream(pathToDataFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                return Compute(dataStream, offset, length, secretKey);
            }
            finally
            {
                if (dataStream != null)
                    dataStream.Dispose();
            }
        }

        // Private instance methods /////////////////////////

        protected abstract byte[] GetChecksum(Stream data, string secretKey);

        private void OnStreamDataRead(object sender, DataReadEventArgs e)
        {
            OnDataRead(e);
        }

        private void OnDataRead(DataReadEventArgs e)
        {
            EventHandler<DataReadEventArgs> handler = DataRead;
            if (handler != null)
                handler(this, e);
        }
    }
}
