/*
 * Presents a read-only view of the bytes from windowStart through windowStart + windowLength - 1
 * of another stream, with positions counted from the start of the window. The constructor seeks
 * the underlying stream to that start. After that the window keeps its own index and never reads
 * the underlying position, so anything else that moves that stream puts the two out of step. Each
 * Read stops at the window end and raises DataRead with its byte count.
 */
namespace ObsaDex.Screencast.Security
{
    using System;
    using System.IO;

    internal class WindowStream : Stream
    {
        // Fields ///////////////////////////////////////////
        private Stream _stream;
        /// <summary>
        /// The offset inside the window starts at 0 and moves with Read, Position and Seek.
        /// </summary>
        private long _windowStart;
        private long _windowLength;
        private long _windowIndex;

        // Constructors /////////////////////////////////////
        internal WindowStream(Stream stream, long windowStart, long windowLength)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (windowStart < 0)
                throw new ArgumentException("The argument must be greater than or equal to zero.", "windowStart");
            if (windowLength < 0)
                throw new ArgumentException("The argument must be greater than or equal to zero.", "windowLength");

            _stream = stream;
            _windowStart = windowStart;
            _windowLength = windowLength;
            // This needs a stream that accepts setting Position, and it runs before any read.
            _stream.Position = windowStart;
        }

        // Events ///////////////////////////////////////////
        public event EventHandler<DataReadEventArgs> DataRead;

        // Stream Methods ///////////////////////////////////
        public override bool CanRead
        {
            get { return _stream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return _stream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override void Flush()
        {
            throw new NotSupportedException("The flush operation is not supported by this stream.");
        }

        public override long Length
        {
            get { return _windowLength; }
        }

        public override long Position
        {
            get
            {
                return _windowIndex;
            }
            set
            {
                if (!_stream.CanSeek)
                    throw new NotSupportedException("The seek operation is not supported by this stream.");
                // Position can't be set to the window length itself, so the last position it can
                // reach is windowLength - 1.
                if (value < 0 || value >= _windowLength)
                    throw new ArgumentOutOfRangeException("value");

                _windowIndex = value;
                _stream.Position = _windowStart + _windowIndex;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (!_stream.CanRead)
                throw new NotSupportedException("The read operation is not supported by this stream.");

            // Example: with length 50, index 45 and count 10, count becomes 5; at the end of the
            // window it becomes 0, and Read returns 0.
            if (_windowIndex + count > _windowLength)
                count = (int) (_windowLength - _windowIndex);
            int totalBytesRead = _stream.Read(buffer, offset, count);
            // Advances by the bytes actually read, which may be fewer than count.
            _windowIndex += totalBytesRead;

            // Raised on every call, including a zero-byte read at the window end.
            OnDataRead(new DataReadEventArgs(totalBytesRead));

            return totalBytesRead;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            if (!_stream.CanSeek)
                throw new NotSupportedException("The seek operation is not supported by this stream.");

            long potentialPosition = 0;

            switch (origin)
            {
                case SeekOrigin.Begin:
                    // Each case clamps the target into 0..windowLength - 1 rather than throwing.
                    // With length 50, Seek(80, Begin) lands on 49 and Seek(-10, End) on 39,
                    // because End counts from the last byte rather than from past it.
                    if (offset < 0)
                        potentialPosition = 0;
                    else
                        potentialPosition = Math.Min(offset, _windowLength - 1);
                    break;

                case SeekOrigin.Current:
                    if (offset + _windowIndex < 0)
                        potentialPosition = 0;
                    else if (offset + _windowIndex >= _windowLength)
                        potentialPosition = _windowLength - 1;
                    else
                        potentialPosition = offset + _windowIndex;
                    break;

                case SeekOrigin.End:
                    if (offset > 0)
                        potentialPosition = _windowLength - 1;
                    else
                        potentialPosition = Math.Max(0, (_windowLength - 1) + offset);
                    break;

                default:
                    throw new ArgumentException(string.Format("Unknown value \"{0}\" encountered.", origin), "origin");
            }

            // Setting Position also moves the underlying stream; with a zero-length window the
            // target is -1, and the setter throws.
            Position = potentialPosition;

            return Position;
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException("The set length operation is not supported by the stream.");
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException("The write operation is not supported by the stream.");
        }

        /// <summary>
        /// Neither Close nor Dispose touches _stream, so whoever opened the underlying stream must
        /// dispose it, as Checksum does.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override int ReadByte()
        {
            // Goes through Read, so the window bounds, the index and DataRead hold.
            return base.ReadByte();
        }

        public override void WriteByte(byte value)
        {
            throw new NotSupportedException("The write byte operation is not supported by this stream.");
        }

        // Private methods //////////////////////////////////
        protected virtual void OnDataRead(DataReadEventArgs e)
        {
            EventHandler<DataReadEventArgs> handler = DataRead;
            if (handler != null) handler(this, e);
        }
    }
}
