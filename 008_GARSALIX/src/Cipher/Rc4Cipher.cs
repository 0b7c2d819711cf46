/*
 * Sets up a working byte buffer sized by ato() on a fresh CipherBuffers, a zero start offset and a
 * new StubContext; the encrypting flag keeps its default of false.
 */
namespace Cipher
{
    internal class Rc4Cipher
    {
        private byte[] buffer;
        private int bufferOffset;
        private bool encrypting;
        private Crypto.StubContext context;
        private Encryption2.CipherBuffers buffers;

        public Rc4Cipher()
        {
            buffers = new Encryption2.CipherBuffers();
            context = new Crypto.StubContext();
            buffer = new byte[buffers.ato()];
            bufferOffset = 0;
        }
    }
}
