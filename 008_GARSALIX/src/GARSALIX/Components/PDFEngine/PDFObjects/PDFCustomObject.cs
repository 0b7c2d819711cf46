using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;

using Pdf.Core;
using Pdf.Security;
using PdfStreamFilters;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Represents a custom object that is written as null.
	/// </summary>
	[Serializable()]
    class PDFCustomObject : PdfNode, ISerializable
	{
		#region Variables
		/// <summary>
		/// The value is not serialized, so a deserialized instance always has a null Value.
		/// </summary>
		object value = null;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public PDFCustomObject() : base()
		{
		}

		public PDFCustomObject(object value) : base()
		{
			this.value = value;
		}

		/// <summary>
		/// Create a new instance of <see cref="PDFCustomObject"/> class that is serializable.
		/// </summary>
		/// <param name="info">The object to populate with data.</param>
		/// <param name="context">The destination for this serialization.</param>
		protected PDFCustomObject(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion

		public object Value
		{
			get{return this.value;}
		}

        public override void WriteObject(int passId, PdfEncryptor encryptor, Stream output, long objectNumber)
		{
			// Always writes the PDF keyword null; the held value never reaches the output.
			WriteAscii(output, "null");
		}

		public override PdfObject Clone(Hashtable clones)
		{
			// Returns the same instance, so clones share the held value.
			return this;
		}

		/// <summary>
		/// Populates the specified <see cref="SerializationInfo"/> object with the data  needed to serialize 
		/// the current instance.
		/// </summary>
		/// <param name="info"> The object to populate with data.</param>
		/// <param name="context"> The destination for this serialization.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	}

}
