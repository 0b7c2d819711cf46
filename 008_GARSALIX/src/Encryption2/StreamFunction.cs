/*
 * A function type that keeps only a reference to its raw stream bytes.
 */
namespace Encryption2
{
	internal partial class StreamFunction : Functions.GeometryBase
	{
		public StreamFunction(byte[] streamData)
		{
			data = streamData;
		}

		private byte[] data;
	}
}
