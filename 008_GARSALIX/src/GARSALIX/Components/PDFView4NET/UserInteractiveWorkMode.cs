using System.Windows.Forms;

namespace GARSALIX.Components.PDFView4NET
{
    #region UserInteractiveWorkMode Enumeration
    /// <summary>
    /// An enumeration that specifies the work mode of the PDFView control.
    /// </summary>
    public enum UserInteractiveWorkMode
	{
        #region Public Fields (34) 

        /// <summary>
        /// The user cannot perform any action on the control.
        /// </summary>
        None = 0,
        /// <summary>
        /// The user can easily navigate to different
        /// part of the page by straightly dragging
        /// the page being viewed using the left mouse button.
        /// </summary>
        PanAndScan = 1,
        /// <summary>
        /// The user can select texts in the PDF document displayed
        /// in the View pane with mouse.
        /// </summary>
        TextSelect = 2,
        /// <summary>
        /// The user can edit annotations.
        /// </summary>
        EditAnnotations = 3,
        /// <summary>
        /// The user can add text annotation.
        /// </summary>
        AddTextAnnotation = 4,
        /// <summary>
        /// The user can add stamp annotation.
        /// </summary>
        AddStampAnnotation = 5,
        /// <summary>
        /// The user can add file attchment annotation.
        /// </summary>
        AddFileAttachmentAnnotation = 6,
        /// <summary>
        /// The user can add rectangle annotation.
        /// </summary>
        AddRectangleAnnotation = 7,
        /// <summary>
        /// The user can add ellipse annotation.
        /// </summary>
        AddEllipseAnnotation = 8,
        /// <summary>
        /// User can add line annotation.
        /// </summary>
        AddLineAnnotation = 9,
        /// <summary>
        /// The user can add ink annotation.
        /// </summary>
        AddInkAnnotation = 10,
        /// <summary>
        /// User can add link annotation.
        /// </summary>
        AddLinkAnnotation = 11,
        /// <summary>
        /// The user can add highlight annotation.
        /// </summary>
        AddHighlightAnnotation = 12,
        /// <summary>
        /// The user can add underline annotation.
        /// </summary>
        AddUnderlineAnnotation = 13,
        /// <summary>
        /// The user can add strike out annotation.
        /// </summary>
        AddStrikeOutAnnotation = 14,
        /// <summary>
        /// The user can add squiggly annotation.
        /// </summary>
        AddSquigglyAnnotation = 15,
        /// <summary>
        /// The user can add free text annotation.
        /// </summary>
        AddFreeTextAnnotation = 16,
        /// <summary>
        /// User can add polygon annotation.
        /// </summary>
        AddPolygonAnnotation = 17,
        /// <summary>
        /// User can add polyline annotation.
        /// </summary>
        AddPolylineAnnotation = 18,
        /// <summary>
        /// User can add line measure annotation.
        /// </summary>
        AddMeasureAnnotation = 19,
        /// <summary>
        /// User can add path polygon measure annotation.
        /// </summary>
        AddPolyMeasureAnnotation = 20,
        /// <summary>
        /// User can add barcode annotation.
        /// </summary>
        AddBarcodeAnnotation = 21,

        /// <summary>
        /// The user can add textbox field.
        /// </summary>
        AddTextBoxField = 0x101,
        /// <summary>
        /// The user can add checkbox field.
        /// </summary>
        AddCheckBoxField = 0x102,
        /// <summary>
        /// The user can add radio button field.
        /// </summary>
        AddRadioButtonField = 0x103,
        /// <summary>
        /// The user can add list box field.
        /// </summary>
        AddListBoxField = 0x104,
        /// <summary>
        /// The user can add drop down list field.
        /// </summary>
        AddDropDownListField = 0x105,
        /// <summary>
        /// The user can add push button field.
        /// </summary>
        AddPushButtonField = 0x106,
        /// <summary>
        /// The user can add signature field.
        /// </summary>
        AddSignatureField = 0x107,

        /// <summary>
        /// The user can zoom in into the region
        /// he or she clicked.
        /// </summary>
        ZoomIn = 0x201,
        /// <summary>
        /// The user can zoom out of the region
        /// he or she clicked.
        /// </summary>
        ZoomOut = 0x202,
        /// <summary>
        /// The user can continously zoom in and zoom out.
        /// </summary>
        ZoomDynamic = 0x203,
        /// <summary>
        /// The user can draw a marquee with mouse,
        /// and the area within the marquee will
        /// cause the zoom in operation.
        /// </summary>
        ZoomMarquee = 0x204,
        /// <summary>
        /// The user can click at the region to cause
        /// zoom in operation.
        /// </summary>
        ZoomClick = 0x205
        #endregion Public Fields 
	}
    #endregion // class UserInteractiveWorkMode
}
