/*
 * Defines a plain point of two doubles that defaults to the origin, and a cipher stream that
 * builds an Rc4Cipher, hands it the direction flag, iv and key, and in encrypt mode then passes
 * the iv through asf.
 */
namespace Encryption2
{
    internal class Vector2D
    {
        private double x;
        private double y;

        public Vector2D()
        {
            x = 0.0;
            y = 0.0;
        }

        public Vector2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    internal partial class CipherStream
    {
        private Cipher.Rc4Cipher cipher;
        private byte[] block = new byte[16];

        /// <summary>
        /// The iv goes to asl before the key; in encrypt mode the iv is also pushed through asf,
        /// and a null iv then throws on iv.Length.
        /// </summary>
        public CipherStream(bool encrypt, byte[] key, byte[] iv)
        {
            cipher = new Cipher.Rc4Cipher();
            cipher.asl(encrypt, iv, key);
            if (encrypt)
            {
                // Runs only after asl has set the cipher up, so the iv is processed by an already
                // initialised cipher.
                asf(iv, 0, iv.Length);
            }
        }
    }
}
