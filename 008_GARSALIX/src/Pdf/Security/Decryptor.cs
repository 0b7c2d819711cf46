/*
 * Runs AES in CBC mode with PKCS7 padding through a BouncyCastle buffered cipher, set up once in
 * the constructor for either encryption or decryption. Process pushes a whole buffer through
 * ProcessBytes and then DoFinal, and collects both outputs in one array. When encrypting, the IV
 * is fed into the cipher before any data, so its cipher block comes ahead of the data in the
 * output.
 */
using System;
using System.IO;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Pdf.Security
{
    internal class Decryptor
    {
        // Fields
        //*******
        private PaddedBufferedBlockCipher cipherEngine;

        private byte[] block = new byte[16];

        // Methods
        //********
        public Decryptor(bool encrypt, byte[] key, byte[] iv)
        {
            this.cipherEngine = new PaddedBufferedBlockCipher(new CbcBlockCipher(new AesEngine()), new Pkcs7Padding());
            // The key length picks the AES variant, and the IV must be one 16-byte block for CBC.
            this.cipherEngine.Init(encrypt, new ParametersWithIV(new KeyParameter(key), iv));
            if (encrypt)
            {
                this.ProcessBytes(iv, 0, iv.Length);
            }
        }



        private byte[] ProcessBytes(byte[] input, int offset, int length)
        {
            // Sizes the buffer to what this update can emit; a padded cipher holds back its last
            // full block, so a small input can yield zero and a null buffer while the input stays
            // inside the cipher.
            int item = this.cipherEngine.GetUpdateOutputSize(length);
            byte[] buffer = null;
            if (item > 0)
            {
                buffer = new byte[item];
            }
            else
            {
                item = 0;
            }

            this.cipherEngine.ProcessBytes(input, offset, length, buffer, 0);
            return buffer;
        }

        private byte[] DoFinal()
        {
            // GetOutputSize(0) is the most the final step can write; when decrypting, removing the
            // padding makes the real count smaller, e.g. 12 of 16 bytes for a block with four pad
            // bytes, so the array is trimmed.
            int dataOutputSize = this.cipherEngine.GetOutputSize(0);
            byte[] outBuffer = new byte[dataOutputSize];

            int length = 0;
            length = this.cipherEngine.DoFinal(outBuffer, 0);
            if (length != outBuffer.Length)
            {
                byte[] lastBlock = new byte[length];

                System.Array.Copy(outBuffer, 0, lastBlock, 0, length);

                return lastBlock;
            }
            else
            {
                return outBuffer;
            }
        }

        public byte[] Process(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                byte[] buffer = this.ProcessBytes(data, 0, data.Length);
                if ((buffer != null) && (buffer.Length > 0))
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                // Emits the held-back block with padding added or removed; bad padding during
                // decryption makes DoFinal throw.
                byte[] buffer2 = this.DoFinal();
                if ((buffer2 != null) && (buffer2.Length > 0))
                {
                    stream.Write(buffer2, 0, buffer2.Length);
                }

                return stream.ToArray();
            }
        }
    }
}
