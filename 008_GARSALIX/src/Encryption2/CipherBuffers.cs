/*
 * Sizes the key, IV and work buffers from the block size of the BlockCipher made in the
 * constructor.
 */
using Primitives;

namespace Encryption2
{
	internal class CipherBuffers
	{
		byte [] keyBuffer;
		byte [] ivBuffer;

		byte [] workBuffer;
		int blockSize;
		BlockCipher cipher;
		bool initialized;
		public CipherBuffers()
		{
			cipher =  new BlockCipher();
			// The block size is read first so that all three buffers match it.
			blockSize = cipher.GetBlockSize();
			keyBuffer = new byte[blockSize];
			ivBuffer = new byte[blockSize];

			workBuffer = new byte[blockSize];

		
		}
	
	}
}
