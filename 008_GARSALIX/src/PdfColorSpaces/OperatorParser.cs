/*
 * Classifies a content-stream operator token, given as raw bytes, into a PdfOperatorCode by exact
 * byte comparison. Null or empty input gives InvalidOp. Otherwise the token's length picks one
 * group of one-, two- or three-byte comparisons, and the first match returns; anything unmatched
 * or longer than three bytes gives UnknownOp. The method keeps no state and matches
 * case-sensitively, so tokens that differ only in the case of one byte map to different codes.
 */
using GARSALIX.Components.PDFRender4NET;
namespace PdfColorSpaces
{
internal class OperatorParser
{
	/// <summary>
	/// The token must hold exactly the operator bytes; an extra byte such as a trailing space moves
	/// it into another length group where nothing matches, so the result is UnknownOp.
	/// </summary>
	internal static PdfOperatorCode ParseOperator(byte[] data)
	{

        // Null and empty are reported as InvalidOp rather than UnknownOp, so a caller can tell a
        // missing token from an unrecognised one.
        if (data == null || (int)data.Length == 0)
        {
            return PdfOperatorCode.InvalidOp;
        }
        // Each test in a group checks a distinct byte value, so the order of the tests within a
        // group does not change the result.
        if ((int)data.Length == 1)
        {
            if (data[0] == 113)
            {
                return PdfOperatorCode.SaveGraphicsState;
            }
            if (data[0] == 81)
            {
                return PdfOperatorCode.RestoreGraphicsState;
            }
            if (data[0] == 119)
            {
                return PdfOperatorCode.SetLineWidth;
            }
            if (data[0] == 77)
            {
                return PdfOperatorCode.SetMiterLimit;
            }
            if (data[0] == 74)
            {
                return PdfOperatorCode.SetLineCap;
            }
            if (data[0] == 106)
            {
                return PdfOperatorCode.SetLineJoin;
            }
            if (data[0] == 100)
            {
                return PdfOperatorCode.SetDashPattern;
            }
            // The CMYK, gray and (further down) RGB operator pairs differ by 32 in each byte, and
            // the larger value gives the fill variant.
            if (data[0] == 75)
            {
                return PdfOperatorCode.SetStrokeCmykColor;
            }
            if (data[0] == 107)
            {
                return PdfOperatorCode.SetFillCmykColor;
            }
            if (data[0] == 71)
            {
                return PdfOperatorCode.SetStrokeGrayColor;
            }
            if (data[0] == 103)
            {
                return PdfOperatorCode.SetFillGrayColor;
            }
            if (data[0] == 83)
            {
                return PdfOperatorCode.StrokePath;
            }
            if (data[0] == 115)
            {
                return PdfOperatorCode.CloseAndStrokePath;
            }
            // Two byte values lead to FillPath, the only code in this group reached from more than
            // one token.
            if (data[0] == 102 || data[0] == 70)
            {
                return PdfOperatorCode.FillPath;
            }
            if (data[0] == 66)
            {
                return PdfOperatorCode.FillAndStrokePath;
            }
            if (data[0] == 98)
            {
                return PdfOperatorCode.CloseFillAndStrokePath;
            }
            if (data[0] == 87)
            {
                return PdfOperatorCode.ClipNonZero;
            }
            if (data[0] == 110)
            {
                return PdfOperatorCode.EndPath;
            }
            if (data[0] == 109)
            {
                return PdfOperatorCode.MoveTo;
            }
            if (data[0] == 108)
            {
                return PdfOperatorCode.LineTo;
            }
            if (data[0] == 99)
            {
                return PdfOperatorCode.CurveTo;
            }
            if (data[0] == 118)
            {
                return PdfOperatorCode.CurveToFinalControl;
            }
            if (data[0] == 121)
            {
                return PdfOperatorCode.CurveToInitialControl;
            }
            if (data[0] == 104)
            {
                return PdfOperatorCode.ClosePath;
            }
            // The two one-byte text-showing operators sit here, apart from the other text
            // operators in the two-byte group.
            if (data[0] == 39)
            {
                return PdfOperatorCode.ShowTextOnNextLine;
            }
            if (data[0] == 34)
            {
                return PdfOperatorCode.ShowTextOnNextLineWithSpacing;
            }
        }
        // Two-byte tokens are matched on both bytes, so a token that shares its first byte with a
        // one-byte operator never falls back to that operator.
        if ((int)data.Length == 2)
        {
            if (data[0] == 103 && data[1] == 115)
            {
                return PdfOperatorCode.SetExtendedGraphicsState;
            }
            // The four star variants here and TStar below share the second byte 42, and the first
            // bytes of fStar, BStar, bStar and WStar equal those of FillPath, FillAndStrokePath,
            // CloseFillAndStrokePath and ClipNonZero.
            if (data[0] == 102 && data[1] == 42)
            {
                return PdfOperatorCode.fStar;
            }
            if (data[0] == 66 && data[1] == 42)
            {
                return PdfOperatorCode.BStar;
            }
            if (data[0] == 98 && data[1] == 42)
            {
                return PdfOperatorCode.bStar;
            }
            if (data[0] == 87 && data[1] == 42)
            {
                return PdfOperatorCode.WStar;
            }
            if (data[0] == 99 && data[1] == 109)
            {
                return PdfOperatorCode.ConcatenateMatrix;
            }
            // SetStrokeColor and SetStrokeColorSpace use the same two bytes in opposite order, as
            // do SetFillColor and SetFillColorSpace, so byte order decides between colour and
            // colour space.
            if (data[0] == 83 && data[1] == 67)
            {
                return PdfOperatorCode.SetStrokeColor;
            }
            if (data[0] == 115 && data[1] == 99)
            {
                return PdfOperatorCode.SetFillColor;
            }
            if (data[0] == 115 && data[1] == 104)
            {
                return PdfOperatorCode.PaintShading;
            }
            if (data[0] == 67 && data[1] == 83)
            {
                return PdfOperatorCode.SetStrokeColorSpace;
            }
            if (data[0] == 99 && data[1] == 115)
            {
                return PdfOperatorCode.SetFillColorSpace;
            }
            if (data[0] == 82 && data[1] == 71)
            {
                return PdfOperatorCode.SetStrokeRgbColor;
            }
            if (data[0] == 114 && data[1] == 103)
            {
                return PdfOperatorCode.SetFillRgbColor;
            }
            if (data[0] == 114 && data[1] == 101)
            {
                return PdfOperatorCode.AppendRectangle;
            }
            if (data[0] == 68 && data[1] == 111)
            {
                return PdfOperatorCode.PaintXObject;
            }
            // The inline-image operators are only classified here; this method does not read the
            // image bytes that follow InlineImageData.
            if (data[0] == 66 && data[1] == 73)
            {
                return PdfOperatorCode.BeginInlineImage;
            }
            if (data[0] == 73 && data[1] == 68)
            {
                return PdfOperatorCode.InlineImageData;
            }
            if (data[0] == 69 && data[1] == 73)
            {
                return PdfOperatorCode.EndInlineImage;
            }
            if (data[0] == 66 && data[1] == 84)
            {
                return PdfOperatorCode.BeginText;
            }
            if (data[0] == 69 && data[1] == 84)
            {
                return PdfOperatorCode.EndText;
            }
            // The operators from here through ShowTextWithPositioning all share first byte 84, so
            // the second byte alone tells them apart.
            if (data[0] == 84 && data[1] == 109)
            {
                return PdfOperatorCode.SetTextMatrix;
            }
            if (data[0] == 84 && data[1] == 99)
            {
                return PdfOperatorCode.SetCharacterSpacing;
            }
            if (data[0] == 84 && data[1] == 119)
            {
                return PdfOperatorCode.SetWordSpacing;
            }
            if (data[0] == 84 && data[1] == 122)
            {
                return PdfOperatorCode.SetHorizontalScaling;
            }
            if (data[0] == 84 && data[1] == 76)
            {
                return PdfOperatorCode.SetTextLeading;
            }
            if (data[0] == 84 && data[1] == 114)
            {
                return PdfOperatorCode.SetTextRenderMode;
            }
            if (data[0] == 84 && data[1] == 115)
            {
                return PdfOperatorCode.SetTextRise;
            }
            if (data[0] == 84 && data[1] == 102)
            {
                return PdfOperatorCode.SetFont;
            }
            if (data[0] == 84 && data[1] == 100)
            {
                return PdfOperatorCode.MoveTextPosition;
            }
            if (data[0] == 84 && data[1] == 68)
            {
                return PdfOperatorCode.MoveTextPositionAndSetLeading;
            }
            if (data[0] == 84 && data[1] == 42)
            {
                return PdfOperatorCode.TStar;
            }
            if (data[0] == 84 && data[1] == 106)
            {
                return PdfOperatorCode.ShowText;
            }
            if (data[0] == 84 && data[1] == 74)
            {
                return PdfOperatorCode.ShowTextWithPositioning;
            }
            if (data[0] == 98 && data[1] == 121)
            {
                return PdfOperatorCode.UnknownOp;
            }
        }
        // The pattern colour operators extend the SetFillColor and SetStrokeColor byte pairs with
        // one more byte, so only the length branch keeps them apart.
        if ((int)data.Length == 3)
        {
            if (data[0] == 115 && data[1] == 99 && data[2] == 110)
            {
                return PdfOperatorCode.SetFillPatternColor;
            }
            if (data[0] == 83 && data[1] == 67 && data[2] == 78)
            {
                return PdfOperatorCode.SetStrokePatternColor;
            }
        }
        // Tokens longer than three bytes are not inspected at all.
        if ((int)data.Length > 3)
        {
            return PdfOperatorCode.UnknownOp;
        }
        // Unmatched operators of one to three bytes (ri, i, d0, d1, BMC, BDC, EMC, MP, DP, BX, EX)
        // are unknown too, so they leave a path under construction alone.
        return PdfOperatorCode.UnknownOp;
    }
}
}
