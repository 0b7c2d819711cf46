/*
 * Reads a measurement tag: signature and observer words at the start, XYZ values that byf reads
 * from offset + 12, and a flare word at offset + 28.
 */
using Encryption;
using Encryption2;

namespace PathOperations
{
	internal class MeasurementTag : IccProfiles.IccTag
	{
		internal XyzValue Backing;
		internal XyzValue Geometry;
		internal int Flare;
		internal int Observer;
		internal int Signature;
		protected internal MeasurementTag(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
		{
			this.Signature = IccReader.fhp(data, offset);
			this.Observer = IccReader.fhp(data, offset + 4);
			this.Backing = IccReader.byf(data, offset + 12);
			this.Geometry = IccReader.byf(data, offset + 12);
			this.Flare = IccReader.fhp(data, offset + 28);
		}
	}
}
