/*
 * Wraps a Stream for buffered byte reading. The constructor checks its arguments, allocates the
 * buffer, and starts with no data and no end of stream seen.
 */
using System;
using System.IO;
using ErrorTypes;

namespace IccProfiles
{
	internal class BufferedStream : ErrorTypes.ByteSource
	{
		private byte[] buffer;
		private bool endOfStream;
		private readonly int readSize;
		private Stream stream;
		private int start;
		private readonly int maxLength;
		private int length;
		internal BufferedStream(Stream stream, int bufferSize, int readSize, int maxLength)
		{
			// A zero buffer size is accepted. A negative size, a non-positive read size or maximum
			// length, or a null stream throws ArgumentException.
			if (bufferSize < 0 || readSize <= 0 || maxLength <= 0 || stream == null)
			{
				throw new ArgumentException();
			}
			this.stream = stream;
			// One extra slot is added unless the value is int.MaxValue, where adding would
			// overflow; a size of 262144 becomes 262145.
			if (bufferSize < 2147483647)
			{
				bufferSize++;
			}
			this.buffer = new byte[bufferSize];
			this.readSize = readSize;
			if (maxLength < 2147483647)
			{
				maxLength++;
			}
			this.maxLength = maxLength;
			this.length = 0;
			this.start = 0;
			this.endOfStream = false;
		}

		/// <summary>
		/// The defaults are 256 KiB for the buffer and for each read, with maxLength left at
		/// int.MaxValue.
		/// </summary>
		internal BufferedStream(Stream stream) : this(stream, 262144, 262144, 2147483647)
		{
		}
	}
}
