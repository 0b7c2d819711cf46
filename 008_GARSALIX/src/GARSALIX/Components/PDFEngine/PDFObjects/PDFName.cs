/*
 * Wraps a single name string. ToString returns it unchanged, which is null for a name never set,
 * and CopyResolved makes a new PDFName with the same text without consulting the table.
 * Serialisation stores the text under "Name", and the protected constructor reads it back.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Internal PDFObject, not exposed by API
	/// </summary>
	[Serializable]
	internal class PDFName : PathOperations.PdfObjectBase, ISerializable
	{
		private string name;
		public PDFName()
		{
		}
		public PDFName(string value)
		{
			name = value;
		}
		protected PDFName(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			Name = info.GetString("Name");
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public override string ToString()
		{
			return name;
		}
		public override PDFObject CopyResolved(Hashtable table)
		{
			PDFName copy = new PDFName();
			copy.Name = Name;
			return copy;
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Name", Name);
		}
	}
}
