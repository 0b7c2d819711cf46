/*
 * Maps string keys to PDF objects in a Hashtable and offers typed reads with fallback defaults,
 * typed writes, deep copies and serialisation. The typed setters for numbers, names and booleans
 * update an object already stored under the key when it has the matching type, and otherwise
 * replace the entry with a new object. Serialisation writes each kept entry under its own key plus
 * a semicolon-separated "Keys" list, which the deserialising constructor reads back to rebuild the
 * table.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Text;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Internal PDFObject, not exposed by API
	/// </summary>
	[Serializable]
	internal class PDFDictionary : PathOperations.PdfObjectBase, ISerializable
	{
		/// <summary>
		/// Once set by the first Clear, later Clear calls return at once, even if entries were
		/// added in between.
		/// </summary>
		private bool cleared;
		private Hashtable entries;
		public PDFDictionary()
		{
			entries = new Hashtable();
		}
		/// <summary>
		/// Uses the given table itself rather than a copy, so changes made through either reference
		/// show in both.
		/// </summary>
		public PDFDictionary(Hashtable table)
		{
			entries = table;
		}
		/// <summary>
		/// Rebuilds entries from the "Keys" list written by GetObjectData: for example "Type;Size;"
		/// splits into Type and Size, and each is read back as a PDFObject; empty segments are
		/// dropped, so a trailing ';' or an empty list adds nothing.
		/// </summary>
		protected PDFDictionary(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			entries = new Hashtable();
			string keys = info.GetString("Keys");
			char[] separators = new char[] { ';' };
			string[] names = keys.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < names.Length; i++)
			{
				entries[names[i]] = info.GetValue(names[i], typeof(PDFObject));
			}
		}
		public int Count
		{
			get
			{
				return entries.Count;
			}
		}
		/// <summary>
		/// Writes "&lt;&lt;", then one line per entry in Hashtable order (not insertion order),
		/// then "&gt;&gt;"; a PDFCosObject value is written as "key N 0 R" with N from anc(), and
		/// every other value through its own ToString, so each value must derive from
		/// PdfObjectBase.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<<");
			foreach (DictionaryEntry entry in entries)
			{
				PDFCosObject cosObject = entry.Value as PDFCosObject;
				if (cosObject != null)
				{
					builder.AppendFormat("{0} {1} 0 R\n", (string)entry.Key, cosObject.anc());
				}
				else
				{
					builder.AppendFormat("{0} {1}\n", (string)entry.Key, ((PathOperations.PdfObjectBase)entry.Value).ToString());
				}
			}
			builder.Append(">>");
			return builder.ToString();
		}
		public override void Clear()
		{
			if (cleared)
			{
				return;
			}
			cleared = true;
			entries.Clear();
		}
		/// <summary>
		/// Builds a new dictionary whose values are each value's CopyResolved(table) result; every
		/// value must be a PDFObject, and a copy that comes back null drops the key, because the
		/// indexer removes on null.
		/// </summary>
		public override PDFObject CopyResolved(Hashtable table)
		{
			PDFDictionary copy = new PDFDictionary();
			foreach (DictionaryEntry entry in entries)
			{
				PDFObject value = entry.Value as PDFObject;
				copy[entry.Key as string] = value.CopyResolved(table);
			}
			return copy;
		}
		/// <summary>
		/// Same walk as CopyResolved, passing flag on to each value's CopyFlagged.
		/// </summary>
		public override PDFObject CopyFlagged(bool flag)
		{
			PDFDictionary copy = new PDFDictionary();
			foreach (DictionaryEntry entry in entries)
			{
				PDFObject value = entry.Value as PDFObject;
				copy[entry.Key as string] = value.CopyFlagged(flag);
			}
			return copy;
		}
		/// <summary>
		/// context.Context, when set, is a string of excluded keys each wrapped in semicolons, such
		/// as ";Parent;P;", which skips Parent and P; every kept key is added under its own name
		/// and appended to "Keys" followed by a ';', giving for example "Type;Count;".
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			string excluded = context.Context != null ? (string)context.Context : "";
			string keys = "";
			foreach (DictionaryEntry entry in entries)
			{
				string key = (string)entry.Key;
				if (excluded.IndexOf(";" + key + ";") == -1)
				{
					keys = keys + key + ";";
					info.AddValue(key, (PDFObject)entry.Value);
				}
			}
			info.AddValue("Keys", keys);
		}
		/// <summary>
		/// Setting null removes the key instead of storing null, so this setter never leaves a key
		/// mapped to null.
		/// </summary>
		public PDFObject this[string key]
		{
			get
			{
				return GetObject(key);
			}
			set
			{
				if (value != null)
				{
					SetObject(key, value);
					return;
				}
				Remove(key);
			}
		}
		/// <summary>
		/// Returns a new array, so changing it does not change the dictionary.
		/// </summary>
		public string[] Keys
		{
			get
			{
				string[] keys = new string[entries.Count];
				entries.Keys.CopyTo(keys, 0);
				return keys;
			}
		}
		internal PDFObject GetObject(string key)
		{
			return entries[key] as PDFObject;
		}
		/// <summary>
		/// Returns the default when the key is missing or holds anything but a direct PDFArray;
		/// unlike GetDictionary, this does not look through a PDFCosObject.
		/// </summary>
		internal PDFArray GetArray(string key, PDFArray defaultValue)
		{
			PDFArray array = entries[key] as PDFArray;
			if (array != null)
			{
				return array;
			}
			return defaultValue;
		}
		/// <summary>
		/// Any PDFObject value is turned into text by its own ToString; a PDFName, for example,
		/// gives its Name.
		/// </summary>
		public string GetString(string key, string defaultValue)
		{
			PDFObject value = entries[key] as PDFObject;
			if (value != null)
			{
				return value.ToString();
			}
			return defaultValue;
		}
		/// <summary>
		/// Only a PDFString counts; the array returned is the string's own rather than a copy, and
		/// it is null if no bytes were set.
		/// </summary>
		public byte[] GetBytes(string key, byte[] defaultValue)
		{
			PDFString value = entries[key] as PDFString;
			if (value != null)
			{
				return value.Bytes;
			}
			return defaultValue;
		}
		/// <summary>
		/// Checks for a direct dictionary first, then for a PDFCosObject, whose ana() result is
		/// returned as it is; in all other cases the default is returned.
		/// </summary>
		public PDFDictionary GetDictionary(string key, PDFDictionary defaultValue)
		{
			PDFDictionary dictionary = entries[key] as PDFDictionary;
			if (dictionary != null)
			{
				return dictionary;
			}
			PDFCosObject cosObject = entries[key] as PDFCosObject;
			if (cosObject != null)
			{
				return cosObject.ana();
			}
			return defaultValue;
		}
		internal PDFCosObject GetCosObject(string key, PDFCosObject defaultValue)
		{
			PDFCosObject cosObject = entries[key] as PDFCosObject;
			if (cosObject != null)
			{
				return cosObject;
			}
			return defaultValue;
		}
		internal void SetObject(string key, PDFObject value)
		{
			entries[key] = value;
		}
		/// <summary>
		/// Reuses a PDFNumber already stored under the key and updates it through ams, so anything
		/// else holding that object sees the new value; a missing key or an entry of another type
		/// gets a new PDFNumber.
		/// </summary>
		public void SetDouble(string key, double value)
		{
			PDFNumber number = entries[key] as PDFNumber;
			if (number == null)
			{
				number = new PDFNumber();
				entries[key] = number;
			}
			number.ams(value);
		}
		/// <summary>
		/// Same as SetDouble: reuse or create a PDFNumber, then ams.
		/// </summary>
		public void SetReal(string key, double value)
		{
			PDFNumber number = entries[key] as PDFNumber;
			if (number == null)
			{
				number = new PDFNumber();
				entries[key] = number;
			}
			number.ams(value);
		}
		/// <summary>
		/// Same pattern, passing the int to ams.
		/// </summary>
		public void SetInteger(string key, int value)
		{
			PDFNumber number = entries[key] as PDFNumber;
			if (number == null)
			{
				number = new PDFNumber();
				entries[key] = number;
			}
			number.ams(value);
		}
		/// <summary>
		/// Reuses a PDFName already stored under the key and changes its Name in place; otherwise a
		/// new PDFName replaces the entry.
		/// </summary>
		public void SetName(string key, string value)
		{
			PDFName name = entries[key] as PDFName;
			if (name == null)
			{
				name = new PDFName();
				entries[key] = name;
			}
			name.Name = value;
		}
		/// <summary>
		/// Works exactly like SetName and stores the text as a PDFName.
		/// </summary>
		public void SetText(string key, string value)
		{
			PDFName name = entries[key] as PDFName;
			if (name == null)
			{
				name = new PDFName();
				entries[key] = name;
			}
			name.Name = value;
		}
		/// <summary>
		/// Reuses a PDFBoolean already stored under the key and sets it through anp; otherwise a
		/// new one replaces the entry.
		/// </summary>
		public void SetBoolean(string key, bool value)
		{
			PDFBoolean boolean = entries[key] as PDFBoolean;
			if (boolean == null)
			{
				boolean = new PDFBoolean();
				entries[key] = boolean;
			}
			boolean.anp(value);
		}
		/// <summary>
		/// Stores the value as it is, including null, unlike the indexer, which removes the key on
		/// null.
		/// </summary>
		public void SetDictionary(string key, PDFDictionary value)
		{
			entries[key] = value;
		}
		public void SetCosObject(string key, PDFCosObject value)
		{
			entries[key] = value;
		}
		/// <summary>
		/// Reuses an existing PDFArray, cleared first, or creates a new one, then appends one new
		/// PDFNumber per value through amp; for example {0, 0, 612, 792} gives four numbers, and an
		/// empty values array leaves an empty array.
		/// </summary>
		public void SetArray(string key, double[] values)
		{
			PDFArray array = entries[key] as PDFArray;
			if (array == null)
			{
				array = new PDFArray();
				entries[key] = array;
			}
			else
			{
				array.Clear();
			}
			for (int i = 0; i < values.Length; i++)
			{
				PDFNumber number = new PDFNumber(values[i]);
				array.amp(number);
			}
		}
		/// <summary>
		/// A missing key is ignored.
		/// </summary>
		internal void Remove(string key)
		{
			if (entries.ContainsKey(key))
			{
				entries.Remove(key);
			}
		}
	}
}
