// The render side names the PDF objects PDF*; they are the same objects as the fuller Pdf* family
// (parser, writer, encryption), so those names point at the Pdf* classes. The PDF* files
// (PDFName.cs, PDFNull.cs, PDFString.cs, PDFDictionary.cs, PDFIndirectReference.cs) stay out of
// the build.
global using PDFObject = GARSALIX.Components.PDFEngine.PDFObjects.PdfObject;
global using PDFCosObject = GARSALIX.Components.PDFEngine.PDFObjects.PdfIndirectObject;
global using PDFArray = GARSALIX.Components.PDFEngine.PDFObjects.PdfArray;
global using PDFNumber = GARSALIX.Components.PDFEngine.PDFObjects.PdfNumber;
global using PDFBoolean = GARSALIX.Components.PDFEngine.PDFObjects.PdfBoolean;
global using PDFDictionary = GARSALIX.Components.PDFEngine.PDFObjects.PdfDictionary;
global using PDFName = GARSALIX.Components.PDFEngine.PDFObjects.PdfName;
global using PDFNull = GARSALIX.Components.PDFEngine.PDFObjects.PdfNull;
global using PDFString = GARSALIX.Components.PDFEngine.PDFObjects.PdfString;
global using PDFIndirectReference = GARSALIX.Components.PDFEngine.PDFObjects.PdfReference;
