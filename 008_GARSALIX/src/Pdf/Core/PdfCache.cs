/*
 * Keeps byte arrays in a Hashtable keyed by string; the indexer returns null for a missing key and
 * overwrites on a repeated key, and GetEntries exposes the live table rather than a copy.
 */
using System.Collections;

namespace Pdf.Core
{
    internal class PdfCache
    {
         private Hashtable entries = new Hashtable();

        [System.Diagnostics.DebuggerNonUserCode]
        public Hashtable GetEntries()
        {
            Hashtable result = this.entries;
            return result;
        }

        public byte[] this[string key]
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return (byte[]) this.entries[key];
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.entries[key] = value;
            }
        }
    }
}
