/*
 * Carries no state. CopyResolved returns a new PDFNull and ToString2 returns the text "null".
 * Serialising stores the result of ToString under "Null", while deserialising reads nothing back.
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
	internal class PDFNull : PathOperations.PdfObjectBase, ISerializable
	{
		public PDFNull()
		{
		}
		protected PDFNull(SerializationInfo info, StreamingContext context)
		{
		}
		public override string ToString2()
		{
			return "null";
		}
		public override PDFObject CopyResolved(Hashtable table)
		{
			return new PDFNull();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Null", ToString());
		}
	}
}
