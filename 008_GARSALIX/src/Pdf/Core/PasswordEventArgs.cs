/*
 * Event data that carries a password as raw bytes and a Cancel flag. Both are plain read-write
 * properties, and the byte array is stored and returned as the same instance, not a copy.
 */
using System;

namespace Pdf.Core
{
    #region Class PasswordEventArgs
    internal class PasswordEventArgs : EventArgs
    {
        #region Instance Fields
        private bool cancel;
        private byte[] password;
        #endregion

        #region Constructors
        public PasswordEventArgs()
        {
        }
        #endregion

        #region Properties
        public bool Cancel
        {
                        set
            {
                cancel = value;
            }
            get
            {
                return cancel;
            }
        }

        public byte[] Password
        {
                    set
            {
                password = value;
            }
            get
            {
                return password;
            }
        }
        #endregion
    }
    #endregion
}
