/*
 * Base for ICC profile tags. Each tag keeps its type, the raw profile bytes, its offset, a flags
 * value, and a Header word read at the offset with fhp. A static constructor computes the
 * four-character signature constants through ctl once, before the type is first used.
 */
using Encryption2;
using System;

namespace IccProfiles
{
	internal abstract partial class IccTag
	{
		private static readonly int BlackPointSignature;
		private static readonly int BlueTrcSignature;
		private static readonly int BlueColorantSignature;
		private static readonly int CopyrightSignature;
		private static readonly int CurveTypeSignature;
		private static readonly int ReversedCurveTypeSignature;
		private static readonly int DataTypeSignature;
		private static readonly int DescriptionSignature;
		private static readonly int DeviceModelSignature;
		private static readonly int DeviceMakerSignature;
		private static readonly int GreenTrcSignature;
		private static readonly int GreenColorantSignature;
		private static readonly int GrayTrcSignature;
		private static readonly int MeasurementSignature;
		private static readonly int RedTrcSignature;
		private static readonly int RedColorantSignature;
		private static readonly int SignatureTypeSignature;
		private static readonly int DescriptionTypeSignature;
		private static readonly int TextTypeSignature;
		private static readonly int ViewingConditionsSignature;
		private static readonly int WhitePointSignature;
		private static readonly int XyzTypeSignature;
		private static readonly int ReversedXyzTypeSignature;
		/// <summary>
		/// Subclasses supply Flags. Several of them pass offset + 8 rather than a separate value.
		/// </summary>
		internal int Flags;
		internal byte[] RawData;
		internal int Offset;
		internal int TagType;
		internal int Header;
		/// <summary>
		/// These are ICC tag and type signatures. "desc" sets both DescriptionSignature and
		/// DescriptionTypeSignature. "vruc" and " ZYX" are the reversed spellings of "curv" and
		/// "XYZ ".
		/// </summary>
		static IccTag()
		{
			IccTag.CopyrightSignature = IccTag.ctl("cprt");
			IccTag.DescriptionSignature = IccTag.ctl("desc");
			IccTag.WhitePointSignature = IccTag.ctl("wtpt");
			IccTag.BlackPointSignature = IccTag.ctl("bkpt");
			IccTag.RedColorantSignature = IccTag.ctl("rXYZ");
			IccTag.GreenColorantSignature = IccTag.ctl("gXYZ");
			IccTag.BlueColorantSignature = IccTag.ctl("bXYZ");
			IccTag.ctl("kXYZ");
			IccTag.RedTrcSignature = IccTag.ctl("rTRC");
			IccTag.GreenTrcSignature = IccTag.ctl("gTRC");
			IccTag.BlueTrcSignature = IccTag.ctl("bTRC");
			IccTag.GrayTrcSignature = IccTag.ctl("kTRC");
			IccTag.DeviceMakerSignature = IccTag.ctl("dmnd");
			IccTag.DeviceModelSignature = IccTag.ctl("dmdd");
			IccTag.DescriptionTypeSignature = IccTag.ctl("desc");
			IccTag.TextTypeSignature = IccTag.ctl("text");
			IccTag.CurveTypeSignature = IccTag.ctl("curv");
			IccTag.ReversedCurveTypeSignature = IccTag.ctl("vruc");
			IccTag.XyzTypeSignature = IccTag.ctl("XYZ ");
			IccTag.ReversedXyzTypeSignature = IccTag.ctl(" ZYX");
			IccTag.MeasurementSignature = IccTag.ctl("meas");
			IccTag.SignatureTypeSignature = IccTag.ctl("sig ");
			IccTag.ViewingConditionsSignature = IccTag.ctl("view");
			IccTag.DataTypeSignature = IccTag.ctl("data");
		}

		/// <summary>
		/// The data must hold at least the word at offset that fhp reads for Header. Subclasses
		/// then read their own fields after it.
		/// </summary>
		protected internal IccTag(int tagType, byte[] data, int offset, int flags)
		{
			this.TagType = tagType;
			this.RawData = data;
			this.Offset = offset;
			this.Flags = flags;
			this.Header = IccReader.fhp(data, offset);
		}
	}
}
