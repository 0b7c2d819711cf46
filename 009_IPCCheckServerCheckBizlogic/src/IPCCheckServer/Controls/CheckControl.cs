/*
 * Searches the trusted root stores for a certificate by name, checking the current user's store
 * first and then the local machine's. One shared instance serves all callers, and the first store
 * that holds a match ends the search.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace IPCCheckServer.Controls
{
    /// <summary>
    /// 控件与根证书的检查
    /// </summary>
    public class CheckControl
    {
        private static readonly CheckControl instance = new CheckControl();

        public static CheckControl Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 当前用户或本机的受信任根证书中是否有该名称（CN 或完整主题）的证书
        /// </summary>
        public bool CheckRoot(string rootName)
        {
            // A null or empty name returns false before any store is opened, so it can never match
            // a certificate with a blank subject.
            if (string.IsNullOrEmpty(rootName))
            {
                return false;
            }
            foreach (StoreLocation location in new[] { StoreLocation.CurrentUser, StoreLocation.LocalMachine })
            {
                X509Store store = new X509Store(StoreName.Root, location);
                try
                {
                    store.Open(OpenFlags.ReadOnly);
                    foreach (X509Certificate2 cert in store.Certificates)
                    {
                        // A match on either the simple name or the full subject counts, ignoring
                        // case. For example, "Example Root" matches a certificate whose subject is
                        // "CN=Example Root, O=Example" through the simple name.
                        if (string.Equals(cert.GetNameInfo(X509NameType.SimpleName, false), rootName, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(cert.Subject, rootName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                finally
                {
                    // The store is closed in finally, so it is released even when a match returns
                    // early from inside the loop.
                    store.Close();
                }
            }
            return false;
        }
    }
}
