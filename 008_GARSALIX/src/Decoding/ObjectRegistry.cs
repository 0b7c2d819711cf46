/*
 * Wraps a single Hashtable of entries that starts empty on construction.
 */
namespace Decoding
{
    internal class ObjectRegistry
    {
        private System.Collections.Hashtable entries;
        public ObjectRegistry()
        {
            entries = new System.Collections.Hashtable();
        }
    }
}
