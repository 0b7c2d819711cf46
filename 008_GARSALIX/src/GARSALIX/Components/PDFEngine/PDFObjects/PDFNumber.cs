using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;

using Pdf.Core;
using Pdf.Security;
using PdfStreamFilters;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
    [Serializable()]
    internal class PdfNumber : PdfNode, ISerializable
	{
		#region Variables
		private double number = 0;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfNumber() : base()
		{		
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="value">Number value.</param>
		public PdfNumber(double value) : base()
		{
			this.number = value;
		}

		/// <summary>
		/// Create a new instance of <see cref="PdfNumber"/> class that is serializable.
		/// </summary>
		/// <param name="info">The object to populate with data.</param>
		/// <param name="context">The destination for this serialization.</param>
		protected PdfNumber(SerializationInfo info, StreamingContext context)
		{
			if ( info == null ) 
			{
				throw new ArgumentNullException("info");
			}
			
			// Set the properties
			Value = info.GetDouble("Number");
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the number value.
		/// </summary>
		public double Value
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Gets string representation of this number.
		/// </summary>
		/// <returns>string representation.</returns>
		public override string ToString()
		{
			// At most six decimals with invariant culture, so 1.5 writes "1.5", 2.0 writes "2",
			// and 0.0000001 writes "0".
			return this.number.ToString("0.######", CultureInfo.InvariantCulture);
		}

        public override void WriteObject(int passId, PdfEncryptor encryptor, Stream output, long objectNumber)
		{
			WriteAscii(output, this.ToString());
		}

		public override PdfObject Clone(Hashtable clones)
		{		
			PdfNumber copy = new PdfNumber();
			copy.Value = this.Value;
			return copy;
		}
		
		
		internal override void WriteXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("number");
			// XML uses the same rounded text, so values finer than six decimals are lost on
			// round-trip.
			writer.WriteString(this.ToString());
			writer.WriteEndElement();
		}
		#endregion

		/// <summary>
		/// Populates the specified <see cref="SerializationInfo"/> object with the data  needed to serialize 
		/// the current instance.
		/// </summary>
		/// <param name="info"> The object to populate with data.</param>
		/// <param name="context"> The destination for this serialization.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Number", this.Value);
		}
	}
}
