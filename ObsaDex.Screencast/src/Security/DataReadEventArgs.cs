/*
 * Carries the byte count returned by one WindowStream Read, raised through WindowStream.DataRead
 * and relayed by Checksum.DataRead; the count is 0 at the window end.
 */
using System;

namespace ObsaDex.Screencast.Security
{
    public class DataReadEventArgs : EventArgs
    {
        // Fields /////////////////////////////////////////////
        private int _bytesRead;

        // Constructors ///////////////////////////////////////
        public DataReadEventArgs(int bytesRead)
        {
            _bytesRead = bytesRead;
        }

        // Properties /////////////////////////////////////////
        public int BytesRead
        {
            get
            {
                return _bytesRead;
            }
        }
    }
}
