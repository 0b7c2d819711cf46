/*
 * Numbers each PDF content-stream operator the renderer can recognise, from 0 and 1 for invalid or
 * unrecognised operators up to 62, with no gaps. Every member has the same name and value as its
 * counterpart in PdfGraphicOperator in the same namespace, so a cast between the two enums keeps
 * the meaning. Adding or renumbering a member in one enum without the other breaks that match.
 */
namespace GARSALIX.Components.PDFRender4NET
{
    enum PdfOperatorCode
    {
        /// <summary>
        /// Zero is the default value of the enum, so a field that was never assigned reads as
        /// InvalidOp.
        /// </summary>
        InvalidOp = 0,
        UnknownOp = 1,
        EndPath = 2,
        SaveGraphicsState = 3,
        RestoreGraphicsState = 4,
        ConcatenateMatrix = 5,
        SetExtendedGraphicsState = 6,
        SetLineWidth = 7,
        SetMiterLimit = 8,
        SetLineCap = 9,
        SetLineJoin = 10,
        SetDashPattern = 11,
        SetStrokeColorSpace = 12,
        SetFillColorSpace = 13,
        SetStrokeRgbColor = 14,
        SetFillRgbColor = 15,
        SetStrokeCmykColor = 16,
        SetFillCmykColor = 17,
        SetStrokeGrayColor = 18,
        SetFillGrayColor = 19,
        SetStrokeColor = 20,
        SetStrokePatternColor = 21,
        SetFillColor = 22,
        SetFillPatternColor = 23,
        PaintShading = 24,
        MoveTo = 25,
        LineTo = 26,
        CurveTo = 27,
        CurveToFinalControl = 28,
        CurveToInitialControl = 29,
        ClosePath = 30,
        AppendRectangle = 31,
        PaintXObject = 32,
        BeginInlineImage = 33,
        InlineImageData = 34,
        EndInlineImage = 35,
        StrokePath = 36,
        CloseAndStrokePath = 37,
        FillPath = 38,
        fStar = 39,
        FillAndStrokePath = 40,
        CloseFillAndStrokePath = 41,
        BStar = 42,
        bStar = 43,
        ClipNonZero = 44,
        WStar = 45,
        BeginText = 46,
        EndText = 47,
        /// <summary>
        /// SetTextMatrix sits here at 48 in numeric order, while PdfGraphicOperator gives it the
        /// same value but declares it among the text positioning operators.
        /// </summary>
        SetTextMatrix = 48,
        SetCharacterSpacing = 49,
        SetWordSpacing = 50,
        SetHorizontalScaling = 51,
        SetTextLeading = 52,
        SetTextRenderMode = 53,
        SetTextRise = 54,
        SetFont = 55,
        MoveTextPosition = 56,
        MoveTextPositionAndSetLeading = 57,
        TStar = 58,
        ShowText = 59,
        ShowTextWithPositioning = 60,
        ShowTextOnNextLine = 61,
        ShowTextOnNextLineWithSpacing = 62
    }
}
