namespace GARSALIX.Components.PDFRender4NET
{
    /// <summary>
	/// PDF Graphic Operators
	/// </summary>
	enum PdfGraphicOperator
	{
		/// <summary>
		/// No valid graphics found. Possibly wrong operator.
		/// </summary>
		InvalidOp=0,
		/// <summary>
		/// No valid graphics found, but still could be something we display.
		/// </summary>
		UnknownOp=1,

		#region Path constructor
		/// <summary>
		/// Ends the path without filling or stroking it.
		/// </summary>
		EndPath=2,
		/// <summary>
		/// Save graphic state.
		/// </summary>
		SaveGraphicsState=3,
		/// <summary>
		/// Restore graphic state.
		/// </summary>
		RestoreGraphicsState=4,
        /// <summary>
        /// Concat transform matrix to current CTM.
        /// </summary>
        ConcatenateMatrix=5,
		#endregion

		#region Graphic state operators
		/// <summary>
		/// Sets all the graphic state parameters of the
		/// dictionary as current values.
		/// </summary>
		SetExtendedGraphicsState=6,
		/// <summary>
		/// Sets current line width.
		/// </summary>
		SetLineWidth=7,
		/// <summary>
		/// Sets miter limit.
		/// </summary>
		SetMiterLimit=8,
		/// <summary>
		/// Sets line cap.
		/// </summary>
		SetLineCap=9,
		/// <summary>
		/// Sets line join styles.
		/// </summary>
		SetLineJoin=10,
		/// <summary>
		/// Sets dash patterns.
		/// </summary>
		SetDashPattern=11,
		/// <summary>
		/// Sets color space for stroking.
		/// </summary>
		SetStrokeColorSpace=12,
		/// <summary>
		/// Set color space for filling.
		/// </summary>
		SetFillColorSpace=13,
		/// <summary>
		/// Sets color triple for stroking.
		/// </summary>
		SetStrokeRgbColor=14,
		/// <summary>
		/// Sets color triple for filling.
		/// </summary>
		SetFillRgbColor=15,
		/// <summary>
		/// Sets CMYK color for stroking.
		/// </summary>
		SetStrokeCmykColor=16,
		/// <summary>
		/// Sets CMYK color for filling.
		/// </summary>
		SetFillCmykColor=17,
		/// <summary>
		/// Sets gray level for stroking.
		/// </summary>
		SetStrokeGrayColor=18,
		/// <summary>
		/// Sets gray level for filling.
		/// </summary>
		SetFillGrayColor=19,
		/// <summary>
		/// Sets color for stroking.
		/// </summary>
		SetStrokeColor=20,
		/// <summary>
		/// Sets color for stroking for special colorspaces.
		/// </summary>
		SetStrokePatternColor=21,
		/// <summary>
		/// Sets color for filling.
		/// </summary>
		SetFillColor=22,
		/// <summary>
		/// Sets color for filling for special colorspaces.
		/// </summary>
		SetFillPatternColor=23,
		/// <summary>
		/// Shading fill.
		/// </summary>
		PaintShading=24,
		#endregion

		#region Path construction
		/// <summary>
		/// Pops from stack. Move to this locatio.
		/// </summary>
		MoveTo=25,
		/// <summary>
		/// Pops from stack. LineTo to this point.
		/// </summary>
		LineTo=26,
		/// <summary>
		/// Pops from stack. Bezier curve to this point.
		/// </summary>
		CurveTo=27,
		/// <summary>
		/// Pops from stack. Bezier curve to this point.
		/// </summary>
		CurveToFinalControl=28,
		/// <summary>
		/// Pops from stack. Bezier curve to this point.
		/// </summary>
		CurveToInitialControl=29,
		/// <summary>
		/// Pops from stack. Close subpath.
		/// </summary>
		ClosePath=30,
		/// <summary>
		/// Pops from stack. Append rectangle to path.
		/// </summary>
		AppendRectangle=31,
		#endregion

		#region XObject operators 
		/// <summary>
		/// Pops from stack. Draw an external object.
		/// </summary>
		PaintXObject=32,
		#endregion
		
		#region Inline images
		/// <summary>
		/// Inline image characters. Push.
		/// </summary>
		BeginInlineImage=33,
		/// <summary>
		/// Inline image data characters. Pop.
		/// </summary>
		InlineImageData=34,
		/// <summary>
		/// Inline image characters. 
		/// </summary>
		EndInlineImage=35,
		#endregion
		
		#region Path paint operators
		/// <summary>
		/// Stroke path.
		/// </summary>
		StrokePath=36,
		/// <summary>
		/// Close and stroke path.
		/// </summary>
		CloseAndStrokePath=37,
		/// <summary>
		/// fill path using non-zero winding number.
		/// </summary>
		FillPath=38,
		/// <summary>
		/// Fill path using even-odd winding rule.
		/// </summary>
		fStar=39,
		/// <summary>
		/// Fill and stroke path with non-zero winding number.
		/// </summary>
		FillAndStrokePath=40,
		/// <summary>
		/// Close, fill and stroke path using non-zero winding number.
		/// </summary>
		CloseFillAndStrokePath=41,
		/// <summary>
		/// Fill and stroke paths using even-odd winding number.
		/// </summary>
		BStar=42,
		/// <summary>
		/// Close, fill, stroke path using even-odd winding rule.
		/// </summary>
		bStar=43,
		#endregion
		
		#region Clipping path operators
		/// <summary>
		/// Set clipping path using non-zero winding number.
		/// </summary>
		ClipNonZero=44,
		/// <summary>
		/// Set clipping path using even-odd winding number.
		/// </summary>
		WStar=45,
		#endregion
		
		#region Text object operators
		/// <summary>
		/// Start text mode.
		/// </summary>
		BeginText=46,
		/// <summary>
		/// End text mode.
		/// </summary>
		EndText=47,
		#endregion
		
		#region Text state operators
		/// <summary>
		/// Set text inter char spacing.
		/// </summary>
		SetCharacterSpacing=49,
		/// <summary>
		/// Set text inter word spacing.
		/// </summary>
		SetWordSpacing=50,
		/// <summary>
		/// Set horizontal char scaling.
		/// </summary>
		SetHorizontalScaling=51,
		/// <summary>
		/// Set max line feed value.
		/// </summary>
		SetTextLeading=52,
		/// <summary>
		/// Set rendering mode of text (fill,stroke, clip etc).
		/// </summary>
		SetTextRenderMode=53,
		/// <summary>
		/// Set text rise factor.
		/// </summary>
		SetTextRise=54,
		/// <summary>
		/// Set font and scale.
		/// </summary>
		SetFont=55,
		#endregion
		
		#region Text positioning operators
		/// <summary>
		/// Move to next line displaced from current line.
		/// </summary>
		MoveTextPosition=56,
		/// <summary>
		/// Move to next line offset from current line and set leading.
		/// </summary>
		MoveTextPositionAndSetLeading=57,
		/// <summary>
		/// Set text matrix.
		/// </summary>
		SetTextMatrix=48,
		/// <summary>
		/// Move to start of next text line.
		/// </summary>
		TStar=58,
		#endregion

		#region Text showing operators
		/// <summary>
		/// Show text.
		/// </summary>
		ShowText=59,
		/// <summary>
		/// Show text allowing per font spacing (kerning).
		/// </summary>
		ShowTextWithPositioning=60,
		/// <summary>
		/// Move to next line and show string.
		/// </summary>
		ShowTextOnNextLine=61,
		/// <summary>
		/// Set spacing, move to next line and show string.
		/// </summary>
		ShowTextOnNextLineWithSpacing=62,
		#endregion
	}
}
