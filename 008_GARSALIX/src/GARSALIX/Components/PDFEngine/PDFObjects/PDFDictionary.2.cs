/*
 * Stores a PDF dictionary as a Hashtable from key strings, which keep their leading '/', to
 * PdfObject values. Typed getters return the caller's default when an entry is missing or of
 * another type. Typed setters change an existing value of the right type in place, or put a new
 * object under the key. The same entries can be written as PDF syntax, shown as text or XML, read
 * back from XML, copied by Clone or Resolve, and carried through .NET serialization under a
 * semicolon-separated key list.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;

using Pdf.Core;
using PdfStreamFilters;
using Pdf.Security;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Represents a dictionary object.
	/// </summary>
    [Serializable()]
    internal class PdfDictionary : PdfNode, ISerializable
	{
		#region Variables
		/// <summary>
		/// Hashtable containing the dictionary entries.
		/// </summary>
		private Hashtable entries = null;

		/// <summary>
		/// Set by the first Release call so that later calls return at once.
		/// </summary>
		private bool released = false;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfDictionary() : base()
		{
			this.entries = new Hashtable();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="entries">Hashtable to add.</param>
		public PdfDictionary(Hashtable entries) : base()
		{
			// The given table is kept by reference, so later changes made through either reference
			// affect both.
			this.entries = entries;
		}

		/// <summary>
		/// Create a new instance of <see cref="PdfDictionary"/> class that is serializable.
		/// </summary>
		/// <param name="info">The object to populate with data.</param>
		/// <param name="context">The destination for this serialization.</param>
		protected PdfDictionary(SerializationInfo info, StreamingContext context)
		{
			if ( info == null ) 
			{
				throw new ArgumentNullException("info");
			}
			
            // Set the properties
            this.entries = new Hashtable();
			// GetObjectData records the keys as one string with a ';' after each key, for example
			// "/Type;/Count;", and dropping empty entries discards the piece after the final ';'.
			string keyList = info.GetString("Keys");
			string[] keys = keyList.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < keys.Length; i++)
			{				
				// Each value was stored under its own key name, so keys must not contain ';' to
				// come back intact.
				this.entries[keys[i]] = info.GetValue(keys[i], typeof(PdfObject));
			}
		}
        #endregion

		#region Properties
		public PdfObject this[string key]
		{
			get
			{
				return this.GetObject(key);
			}
			set
			{
				// Assigning null removes the key instead of storing a null entry.
				if ( value != null )
                    this.SetObject(key, value);
				else
					this.Remove(key);
			}
		}

        /// <summary>
        /// Gets the keys of the dictionary.
        /// </summary>
        /// <returns></returns>
        public string[] GetKeys()
		{
			// Returns a snapshot array, so callers may add or remove entries while walking it; the
			// order follows Hashtable enumeration, not insertion.
			string[] keys = new string[this.entries.Count];
			this.entries.Keys.CopyTo(keys, 0);
			return keys;
		}

        internal PdfObject GetObject(string key)
		{
			// A missing key and a non-PdfObject value both give null.
			return this.entries[key] as PdfObject;
		}

        internal PdfArray GetArray(string key, PdfArray defaultValue)
		{
			PdfArray array = this.entries[key] as PdfArray;
			if ( array != null )
				return array;
			return defaultValue;
		}

        public double GetNumber(string key, double defaultValue)
		{
			// A missing key, or a value that is not a PdfNumber such as a name or an indirect
			// object, gives defaultValue; no reference is followed.
			PdfNumber number = this.entries[key] as PdfNumber;
			if ( number != null )
				return number.Value;
			return defaultValue;
		}

        public double GetFloat(string key, double defaultValue)
		{
			PdfNumber number = this.entries[key] as PdfNumber;
			// Going through float loses precision before the value widens back to double: 0.1
			// comes back as about 0.100000001490116.
			if ( number != null )
				return (float) number.Value;
			return defaultValue;
		}

        public int GetInt(string key, int defaultValue)
		{
			PdfNumber number = this.entries[key] as PdfNumber;
			// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
			if ( number != null )
				return (int) number.Value;
			return defaultValue;
		}

        public long GetLong(string key, long defaultValue)
		{
			PdfNumber number = this.entries[key] as PdfNumber;
			if ( number != null )
				return (long) number.Value;
			return defaultValue;
		}

        public string GetString(string key, string defaultValue)
		{
			// Any PdfObject qualifies and its ToString is returned, so a PdfNumber holding 2.5
			// gives "2.5" and a PdfName gives its stored text.
			PdfObject value = this.entries[key] as PdfObject;
			if ( value != null )
				return value.ToString();
			return defaultValue;
		}

        public byte[] GetBytes(string key, byte[] defaultValue)
		{
			// Only PdfString entries qualify, and the result is whatever raw bytes the string
			// holds; SetString sets these to null.
			PdfString value = this.entries[key] as PdfString;
			if ( value != null )
				return value.GetRawBytes();
			return defaultValue;
		}

        public bool GetBoolean(string key, bool defaultValue)
		{
			PdfBoolean value = this.entries[key] as PdfBoolean;
			if ( value != null )
				return value.Value;
			return defaultValue;
		}

        public PdfDictionary GetDictionary(string key, PdfDictionary defaultValue)
		{
			PdfDictionary dictionary = this.entries[key] as PdfDictionary;
			if ( dictionary != null )
				return dictionary;
			// Unlike the other getters, this one follows an indirect object to its dictionary and
			// returns that dictionary.
			PdfIndirectObject indirect = this.entries[key] as PdfIndirectObject;
			if ( indirect != null )
				return indirect.GetDictionary();
			return defaultValue;
		}

        internal PdfIndirectObject GetIndirectObject(string key, PdfIndirectObject defaultValue)
		{
			PdfIndirectObject indirect = this.entries[key] as PdfIndirectObject;
			if ( indirect != null )
				return indirect;
			return defaultValue;
		}

        internal void SetObject(string key, PdfObject value)
		{
			// Replaces any entry of any type with the given object.
			this.entries[key] = value;
		}

        public void SetNumber(string key, double value)
        {
            // A PdfNumber already under the key is updated in place, so every other holder of that
            // instance sees the new value; any other type is replaced by a new number.
            PdfNumber number = this.entries[key] as PdfNumber;
            if (number == null)
            {
                number = new PdfNumber();
                this.entries[key] = number;
            }
            number.Value = value;
        }

        public void SetFloat(string key, double value)
        {
            // Same steps as SetNumber; the value keeps double precision.
            PdfNumber number = this.entries[key] as PdfNumber;
            if (number == null)
            {
                number = new PdfNumber();
                this.entries[key] = number;
            }
            number.Value = value;
        }

        public void SetInt(string key, int value)
        {
            PdfNumber number = this.entries[key] as PdfNumber;
            // The int widens to double inside the shared PdfNumber.
            if (number == null)
            {
                number = new PdfNumber();
                this.entries[key] = number;
            }
            number.Value = value;
        }

        public void SetName(string key, string value)
        {
            // PdfName writes its value exactly as stored, so the caller supplies any leading '/'.
            PdfName name = this.entries[key] as PdfName;
            if (name == null)
            {
                name = new PdfName();
                this.entries[key] = name;
            }
            name.Value = value;
        }

        public void SetNameText(string key, string value)
        {
            // Same steps as SetName; PdfSignatureDictionary uses it for preformatted text such as
            // a hex string, which PdfName writes verbatim.
            PdfName name = this.entries[key] as PdfName;
            if (name == null)
            {
                name = new PdfName();
                this.entries[key] = name;
            }
            name.Value = value;
        }

        public void SetDate(string key, DateTime value)
        {
            this.SetString(key, PdfConversions.DateToString(value));
        }

        public void SetString(string key, string value)
        {
            // A null value is stored as an empty string; the key is not removed.
            if (value == null)
                value = "";

            PdfString text = this.entries[key] as PdfString;


            if (text == null)
            {
                text = new PdfString();
                this.entries[key] = text;
            }
            text.Value = value;
            // Setting the raw bytes to null makes GetBytes on this key return null until raw bytes
            // are set again.
            text.SetRawBytes(null);
        }

        public void SetBoolean(string key, bool value)
        {
            PdfBoolean flag = this.entries[key] as PdfBoolean;
            if (flag == null)
            {
                flag = new PdfBoolean();
                this.entries[key] = flag;
            }
            flag.Value = value;
        }

        public void SetDictionary(string key, PdfDictionary value)
        {
            this.entries[key] = value;
        }

        public void SetReference(string key, PdfIndirectObject value)
        {
            this.entries[key] = value;
        }

        public void SetArray(string key, double[] values)
		{
			// An existing PdfArray is reused: it is Released and the new numbers are appended to
			// the same instance. Any other type under the key is replaced by a new array.
			PdfArray array = this.entries[key] as PdfArray;
			if ( array == null )
			{
                array = new PdfArray();
				this.entries[key] = array;
			}
			else
				array.Release();
            for (int i = 0; i < values.Length; i++)
            {
                PdfNumber number = new PdfNumber(values[i]);
				array.Add(number);
			}
		}

        public void SetArrayObject(string key, PdfArray value)
		{
			this.entries[key] = value;
		}

        internal void Remove(string key)
		{
			// A missing key is ignored.
			if ( this.entries.ContainsKey(key) )
			{
				this.entries.Remove(key);
			}
		}
        #endregion

		#region Methods
		/// <summary>
		/// Gets the string representation of the object.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<<");
			// Entries appear in Hashtable order, one per line. Indirect objects print as an "N 0
			// R" reference using their object number; every other value must be a PdfNode, and its
			// ToString is used.
			foreach(DictionaryEntry entry in this.entries)
			{
				PdfIndirectObject indirect = entry.Value as PdfIndirectObject;
				if ( indirect != null )
				{
					builder.AppendFormat("{0} {1} 0 R\n", new object[]{(string) entry.Key, indirect.GetObjectNumber()});
				}
				else
				{
					builder.AppendFormat("{0} {1}\n", new object[]{(string) entry.Key, ((PdfNode) entry.Value).ToString()});
				}
			}
			builder.Append(">>");
			return builder.ToString();
		}

        public override void WriteObject(int passId, PdfEncryptor encryptor, Stream output, long objectNumber)
		{
			WriteAscii(output, "<<");
			foreach(DictionaryEntry entry in this.entries)
			{
				string key = (string) entry.Key;
				// The key is written as '/' plus the escaped text after its first character, so
				// each key needs a one-character prefix such as '/'; an empty key makes Substring
				// throw.
				key = "/" + StreamFilters.EncodeNameEscapes(key.Substring(1));
				PdfIndirectObject indirect = entry.Value as PdfIndirectObject;
				if ( indirect != null )
				{
					// An indirect value is written only as a reference with generation 0; the body
					// of that object is not written here.
					WriteAscii(output, string.Format("{0} {1} 0 R\n", new object[]{key, indirect.GetObjectNumber()}));
				}
				else
				{
                    // A direct value is written inline after the key and receives the enclosing
                    // objectNumber, not one of its own.
                    WriteAscii(output, string.Format("{0} ", key));
					((PdfNode) entry.Value).WriteObject(passId, encryptor, output, objectNumber);
					WriteAscii(output, "\n");
				}
			}
			WriteAscii(output, ">>");
		}

		public override void  Release()
		{
			// Release may be called more than once. The first call empties the table but does not
			// Release the values themselves.
			if ( this.released)
				return;
			this.released = true;
			this.entries.Clear();
		}

		public override PdfObject Clone(Hashtable clones)
		{
			// The copy is a plain PdfDictionary even when this instance is a subclass.
			PdfDictionary copy = new PdfDictionary();
			foreach(DictionaryEntry entry in this.entries)
			{
				PdfObject value = entry.Value as PdfObject;
				// The shared clones table lets PdfIndirectObject.Clone return one copy per
				// original, so an object reached through several entries is copied once.
				copy[entry.Key as string] = value.Clone(clones);
			}
			return copy;
		}

        public override PdfObject Resolve(bool asReference)
		{
			// With asReference true, PdfIndirectObject values become PdfReference objects built
			// from their stored ids; with false they stay the same instances.
			PdfDictionary copy = new PdfDictionary();
			foreach(DictionaryEntry entry in this.entries)
			{
				PdfObject value = entry.Value as PdfObject;
				copy[entry.Key as string] = value.Resolve(asReference);
			}
			return copy;
		}

        internal override void WriteXml(System.Xml.XmlTextWriter writer)
		{
			// Produces <dictionary><key name="/K">value</key>...</dictionary>, the shape that
			// ParseDictionary reads back.
			writer.WriteStartElement("dictionary");
			foreach(DictionaryEntry entry in this.entries)
			{
				PdfObject value = entry.Value as PdfObject;
				writer.WriteStartElement("key");
				writer.WriteAttributeString("name", entry.Key as string);
				value.WriteXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal void WriteXmlExcluding(XmlTextWriter writer, string[] excludedKeys)
		{
			writer.WriteStartElement("dictionary");
			foreach(DictionaryEntry entry in this.entries)
			{
				string key = entry.Key as string;
				// Each key, leading '/' included, must match an item of excludedKeys exactly to be
				// left out.
				if ( Array.IndexOf(excludedKeys, key) == -1 )
				{
					PdfObject value = entry.Value as PdfObject;
					writer.WriteStartElement("key");
					writer.WriteAttributeString("name", key);
					value.WriteXml(writer);
					writer.WriteEndElement();
                }
			}
			writer.WriteEndElement();
		}

		internal static PdfDictionary ParseDictionary(System.Xml.XmlNode node)
		{
			PdfDictionary result = new PdfDictionary();
			// A node not named "dictionary" yields an empty dictionary, not an error.
			if ( node.Name == "dictionary" )
			{
				for(int i = 0; i < node.ChildNodes.Count; i++)
				{
					XmlNode child = node.ChildNodes[i];
					if ( child.Attributes["name"] != null )
					{
						string name = child.Attributes["name"].Value;
						// A child with no name attribute, or with an empty one, is skipped.
						if ( name != "" )
						{
							// A key element with no children becomes PdfNull. Only the first child
							// is parsed and any later children are ignored.
							PdfObject value = new PdfNull();
							if ( child.ChildNodes.Count > 0 )
							{
								value = PdfObject.FromXml(child.ChildNodes[0]);
							}
							// The indexer is used here, so a null result from FromXml removes the
							// key instead of storing it.
							result[name] = value;
						}
					}
				}
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Gets the count of entries.
		/// </summary>
		/// <value>Count of dictionary entries.</value>		
		public int GetCount()
		{
			return this.entries.Count;
		}

		/// <summary>
		/// Populates the specified <see cref="SerializationInfo"/> object with the data  needed to serialize 
		/// the current instance.
		/// </summary>
		/// <param name="info"> The object to populate with data.</param>
		/// <param name="context"> The destination for this serialization.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Add the key to the collection.
			string excluded = context.Context != null ?(string) context.Context : "";
			string keyList = "";
			// When set, context.Context must be a string that encloses each excluded key in ';',
			// for example ";/Parent;". With keys /Type and /Parent that gives a Keys value of
			// "/Type;", and only /Type's value is added.
			foreach(DictionaryEntry entry in this.entries)
			{
				string key = (string) entry.Key;
				if ( excluded.IndexOf(";" + key + ";") == -1 )
				{
					keyList = keyList + key + ";";
					info.AddValue(key, (PdfObject) entry.Value);
				}
			}
			info.AddValue("Keys", keyList);
		}
	}
}
