/*
 * Wraps a parsed PdfDocument and offers opening from a file or stream, drawing pages onto a
 * Graphics surface, rendering them to colour or black-and-white bitmaps and multipage TIFF, and
 * printing through System.Drawing.Printing. The static Open methods build a bare loader instance
 * whose LoadDocument parses the PDF and returns a second, fully built instance. Every drawing path
 * ends in DrawPageContent, which builds a PageRenderContext for one page and shares the font cache
 * and substitute-font map across pages. Print stores the settings and content flags in fields and
 * wires BeginPrint, QueryPageSettings and PrintPage handlers. BeginPrint builds the page list that
 * PrintPage then consumes through a cursor. Each printed cell goes through PrintSinglePage, which
 * picks a vector or bitmap path.
 */
using GARSALIX.Components.PDFEngine.PDFObjects;
using GARSALIX.Components.PDFRender4NET.Exceptions;
using GARSALIX.Components.PDFRender4NET.Printing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using ah;
using Pdf.Core;
using Functions;
using PageRendering;

namespace GARSALIX.Components.PDFRender4NET
{
    /// <summary>
    /// Used to open, render and print Adobe PDF files in .NET.
    /// </summary>
    public class PDFFile : IDisposable
    {
        /// <summary>
        /// Set when a password request was passed to a subscriber; LoadDocument then returns null
        /// instead of throwing, and resets the flag.
        /// </summary>
        private bool passwordReady;

        /// <summary>
        /// Invoked by OnPasswordRequested; while it is null, any password request from the parser
        /// is cancelled.
        /// </summary>
        private EventHandler<PasswordEventArgs> passwordReceived;

        /// <summary>
        /// Closed by this class only when fileName is non-empty, that is when Open created it from
        /// a path.
        /// </summary>
        private Stream stream;

        /// <summary>
        /// Empty for stream opens; it decides who owns the stream and supplies the default print
        /// document name.
        /// </summary>
        private string fileName;

        /// <summary>
        /// These three flags are passed to CreateOutlineTree in LoadDocument.
        /// </summary>
        private bool unsafeMode;

        private bool useGARSALIXEngine;

        private bool SyncEncrypted;

        /// <summary>
        /// While false, DrawPageContent stamps a watermark after each page; only the SerialNumber
        /// setter changes it.
        /// </summary>
        private bool desktopMode;

        private PdfDocument document;

        /// <summary>
        /// Font cache handed to every PageRenderContext so pages can share loaded fonts; Dispose
        /// clears it.
        /// </summary>
        private Hashtable fonts;

        /// <summary>
        /// Page currently being drawn, copied into rendering error arguments by
        /// OnPageRenderingError.
        /// </summary>
        private int pageNumber;

        /// <summary>
        /// One slot per page, filled only by OnBeginPrint for the pages being printed and disposed
        /// in Dispose.
        /// </summary>
        private PageInfo[] pages;

        /// <summary>
        /// Cursor into pagesToPrint; reset at BeginPrint and advanced once per page drawn, across
        /// sheets.
        /// </summary>
        private int printPageIndex;

        /// <summary>
        /// Zero-based page indices in print order; a page may appear more than once, for duplicates
        /// in the range text or emulated copies.
        /// </summary>
        private int[] pagesToPrint;

        /// <summary>
        /// Stored by Print and read by the BeginPrint, QueryPageSettings and PrintPage handlers
        /// during that job.
        /// </summary>
        private PDFPrintSettings printSettings;

        private PDFPrintContent printContent;

        /// <summary>
        /// Subscriber lists for the public events below, invoked from the print and render handlers
        /// with this instance as sender.
        /// </summary>
        private EventHandler<PrintProgressEventArgs> printProgressEventHandler;

        private EventHandler<PrintPageEventArgs> beforePrintPageEventHandler;

        private EventHandler<PrintPageEventArgs> afterPrintPageEventHandler;

        private EventHandler<QueryPageSettingsEventArgs> queryPageSettingsEventHandler;

        private EventHandler<PageRenderingErrorEventArgs> renderingErrorHandler;

        /// <summary>
        /// Handed to each PageRenderContext as AlternativeFonts; null means no substitution map.
        /// </summary>
        private Dictionary<string, string> alternativeFonts;

        private Dictionary<int, int> PageMappingTable = new Dictionary<int, int>();

        /// <summary>
        /// Occurs when a page of a multi-page print job is printed.
        /// </summary>
        public event EventHandler<PrintProgressEventArgs> PrintProgress
        {
            add
            {
                // Each accessor folds the subscriber into or out of the private delegate field; a
                // null field means no subscribers and the handler checks skip the call.
                this.printProgressEventHandler = (EventHandler<PrintProgressEventArgs>)System.Delegate.Combine(this.printProgressEventHandler, value);
            }
            remove
            {
                this.printProgressEventHandler = (EventHandler<PrintProgressEventArgs>)System.Delegate.Remove(this.printProgressEventHandler, value);
            }
        }

        /// <summary>
        /// Occurs before a page is printed.
        /// </summary>
        public event EventHandler<PrintPageEventArgs> BeforePrintPage
        {
            add
            {
                this.beforePrintPageEventHandler = (EventHandler<PrintPageEventArgs>)System.Delegate.Combine(this.beforePrintPageEventHandler, value);
            }
            remove
            {
                this.beforePrintPageEventHandler = (EventHandler<PrintPageEventArgs>)System.Delegate.Remove(this.beforePrintPageEventHandler, value);
            }
        }

        /// <summary>
        /// Occurs after a page is printed.
        /// </summary>
        public event EventHandler<PrintPageEventArgs> AfterPrintPage
        {
            add
            {
                this.afterPrintPageEventHandler = (EventHandler<PrintPageEventArgs>)System.Delegate.Combine(this.afterPrintPageEventHandler, value);
            }
            remove
            {
                this.afterPrintPageEventHandler = (EventHandler<PrintPageEventArgs>)System.Delegate.Remove(this.afterPrintPageEventHandler, value);
            }
        }

        /// <summary>
        /// Occurs before a page in this document is printed. Gives your application an opportunity to override the default page settings on a print document as it relates to a particular page.
        /// </summary>
        public event EventHandler<QueryPageSettingsEventArgs> QueryPageSettings
        {
            add
            {
                // Unlike the other events, OnQueryPageSettings forwards the PrintDocument's sender
                // to these subscribers, after the paper size and source from the print settings
                // have been applied.
                this.queryPageSettingsEventHandler = (EventHandler<QueryPageSettingsEventArgs>)System.Delegate.Combine(this.queryPageSettingsEventHandler, value);
            }
            remove
            {
                this.queryPageSettingsEventHandler = (EventHandler<QueryPageSettingsEventArgs>)System.Delegate.Remove(this.queryPageSettingsEventHandler, value);
            }
        }

        /// <summary>
        /// Occurs after not critical error occurred during page rendering.
        /// </summary>
        public event EventHandler<PageRenderingErrorEventArgs> PageRenderingError
        {
            add
            {
                // Raised only while DrawPageContent has the PageRenderContext attached, and the
                // page number is filled in before subscribers see it.
                this.renderingErrorHandler = (EventHandler<PageRenderingErrorEventArgs>)System.Delegate.Combine(this.renderingErrorHandler, value);
            }
            remove
            {
                this.renderingErrorHandler = (EventHandler<PageRenderingErrorEventArgs>)System.Delegate.Remove(this.renderingErrorHandler, value);
            }
        }

        /// <summary>
        /// Sets SerialNumber for full mode access.
        /// </summary>
        public string SerialNumber
        {
            set
            {
                // Each assignment replaces the earlier result; a false result leaves the watermark
                // on every page drawn afterwards.
                desktopMode = LicenseChecker.IsDesktop(value, "GARSALIX.Components.PDFRender4NET.License.PDFRender4NET4.WinForms.lic", "GARSALIX.Components.PDFRender4NET.License.GARSALIX.Components.PDFRender4NET.4.plsk");
            }
        }

        /// <summary>
        /// Get count of pages in PDFFile
        /// </summary>
        public int PageCount
        {
            get
            {
                // Counts pages straight from the parsed document each time, so GetPageSize and the
                // print handlers always see the current count.
                return this.document.PageCount();
            }
        }

        /// <summary>
        /// Gets or sets substituting between PDF fonts and font files on hard disk.
        /// </summary>
        /// <value>Dictionary with Adobe PDF font as a key and font file name as a value. Font name should not contain spaces and style suffixes. E.g "Arial".</value>
        public Dictionary<string, string> SubstituteFonts
        {
            get
            {
                return this.alternativeFonts;
            }
            set
            {
                this.alternativeFonts = value;
            }
        }

        /// <summary>
        /// The Open methods create this bare instance only to call LoadDocument; it has no
        /// document, page array or font cache, so its other members can't be used.
        /// </summary>
        internal PDFFile()
        {
            this.passwordReady = false;
        }

        /// <summary>
        /// Sizes the page cache to the document's page count, with every slot empty until printing
        /// fills it; the watermark stays on until SerialNumber is set.
        /// </summary>
        internal PDFFile(PdfDocument document, string fileName, Stream stream)
        {
            this.PageMappingTable = new Dictionary<int, int>();
            this.passwordReady = false;
            this.document = document;
            this.fileName = fileName;
            this.stream = stream;
            this.pages = new PageInfo[document.PageCount()];
            this.fonts = new Hashtable();
            this.desktopMode = false;
        }

        /// <summary>
        /// Opens an Adobe PDF file.
        /// </summary>
        /// <param name="fileName">PDF file name.</param>
        public static PDFFile Open(string fileName)
        {
            return PDFFile.Open(fileName, null);
        }

        /// <summary>
        /// Opens an Adobe PDF file with password protection.
        /// </summary>
        /// <param name="fileName">PDF file name.</param>
        /// <param name="userPassword">Password.</param>
        public static PDFFile Open(string fileName, byte[] userPassword)
        {
            // Opened with FileShare.Read so other readers can open the file too; the non-empty
            // file name makes this instance the stream's owner.
            Stream inputStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            PDFFile pDFFile = (new PDFFile()).LoadDocument(fileName, inputStream, userPassword);
            return pDFFile;
        }

        /// <summary>
        /// Open Adobe PDF Stream
        /// </summary>
        /// <param name="stream">PDF Stream</param>
        public static PDFFile Open(Stream stream)
        {
            // The empty file name leaves the stream with the caller: neither the failure path in
            // LoadDocument nor Dispose closes it.
            PDFFile pDFFile = (new PDFFile()).LoadDocument("", stream, null);
            return pDFFile;
        }

        /// <summary>
        /// Opens an Adobe PDF file with password protection.
        /// </summary>
        /// <param name="stream">Adobe PDF File stream.</param>
        /// <param name="userPassword">Password.</param>
        public static PDFFile Open(Stream stream, byte[] userPassword)
        {
            PDFFile pDFFile = (new PDFFile()).LoadDocument("", stream, userPassword);
            return pDFFile;
        }

        internal PDFFile LoadDocument(string fileName, Stream stream, byte[] userPassword)
        {
            PdfDocument pDFDocument = new PdfDocument();
            // The handler is attached only for the Parse call, so password requests during parsing
            // reach this loader instance's OnPasswordRequested.
            pDFDocument.PasswordRequired += new EventHandler<PasswordEventArgs>(OnPasswordRequested);
            bool num = pDFDocument.Parse(stream, userPassword);
            pDFDocument.PasswordRequired -= new EventHandler<PasswordEventArgs>(OnPasswordRequested);
            // Parse returns false when the document could not be opened with the given password,
            // for example after a password request was cancelled.
            if (num)
            {
                pDFDocument.CreateOutlineTree(false, unsafeMode, SyncEncrypted, useGARSALIXEngine);
                // The returned object is a new instance; the loader is discarded, so anything set
                // on the loader doesn't carry over.
                PDFFile result = new PDFFile(pDFDocument, fileName, stream);
                return result;
            }
            // A subscriber took the password request, so the failure is reported by returning null
            // rather than by an exception.
            if (this.passwordReady)
            {
                this.passwordReady = false;
                return null;
            }
            // Only a stream this class opened from a path is closed; a caller's stream stays open
            // when the exception is thrown.
            if (fileName != null && fileName.Length > 0)
            {
                stream.Close();
            }
            throw new InvalidPasswordException("Invalid PDF password.");
        }

        internal void OnPasswordRequested(object sender, PasswordEventArgs e)
        {
            // With a subscriber, the request is passed on and the flag records that the outcome is
            // now theirs to handle.
            if (this.passwordReceived != null)
            {
                this.passwordReady = true;
                this.passwordReceived(this, e);
            }
            else
            {
                this.passwordReady = false;
                // Without a subscriber there is no way to get a password, so the request is
                // cancelled and Parse fails.
                e.Cancel = true;
            }
        }

        private void OnPageRenderingError(object sender, PageRenderingErrorEventArgs e)
        {
            if (this.renderingErrorHandler != null)
            {
                // The page number comes from the field set at the start of DrawPageContent,
                // because the render context's event doesn't carry it.
                e.PageNumber = this.pageNumber;
                this.renderingErrorHandler(this, e);
            }
        }

        internal void DrawPage(int pageNumber, Graphics g, double x, double y, bool useAcroForm, PDFPrintContent printContent)
        {
            // Drawing for a caller's surface: not printing, no image downscaling and no pen
            // adjustment.
            DrawPageContent(pageNumber, g, x, y, useAcroForm, printContent, false, false, 0.0);
        }

        internal void DrawPageContent(int pageNumber, Graphics g, double x, double y, bool useAcroForm, PDFPrintContent printContent, bool isPrinting, bool downscaleLargeImages, double penAdjust)
        {
            // Recorded first so any rendering error raised below reports this page.
            this.pageNumber = pageNumber;
            PDFCosObject pDFCosObject = document.GetPage(pageNumber);
            PageInfo pageProcessor = new PageInfo(pDFCosObject.GetDictionary());
            // The state is saved so the offset transform and drawing settings don't leak onto the
            // caller's Graphics.
            GraphicsState gState = g.Save();
            if (x != 0.0 || y != 0.0)
            {
                // The offset arrives in device pixels and becomes points, the unit set just below:
                // 96 px on a 96 dpi surface gives 72 pt, one inch.
                x = x * 72.0 / g.DpiX;
                y = y * 72.0 / g.DpiY;
                g.TranslateTransform((float)x, (float)y);
            }
            // The caller's page unit is put back after drawing, before the saved state is
            // restored.
            GraphicsUnit pageUnit = g.PageUnit;
            g.PageUnit = GraphicsUnit.Point;
            // Reads the AcroForm dictionary from the document catalog; a document without forms
            // yields null, which the render context receives as is.
            PDFDictionary oDic = this.document.GetCatalog().GetDictionary().GetDictionary("/AcroForm", null);
            if (oDic != null)
            {
                // In PDF, NeedAppearances false tells the renderer to use the stored field
                // appearance streams; this changes the in-memory document on every draw.
                oDic.SetBoolean("/NeedAppearances", false);
            }
            PageRenderContext pageProcessor2 = new PageRenderContext(pageProcessor, oDic, fonts);
            pageProcessor2.AlternativeFonts = alternativeFonts;
            // Attached only for the duration of ProcessPage and removed straight after, so a
            // context never outlives its page.
            pageProcessor2.PageRenderingError += new EventHandler<PageRenderingErrorEventArgs>(OnPageRenderingError);
            pageProcessor2.ProcessPage(g, printContent, isPrinting, downscaleLargeImages, penAdjust);
            pageProcessor2.PageRenderingError -= new EventHandler<PageRenderingErrorEventArgs>(OnPageRenderingError);
            pageProcessor2 = null;
            g.PageUnit = pageUnit;
            g.Restore(gState);
            // The watermark is drawn after the state is restored, so it sits outside the page's
            // transforms.
            if (!desktopMode)
            {
                Watermark(g, x, y);
            }
        }

        internal Bitmap RenderBitmap(int pageNumber, double resolution, PDFPrintContent printContent, bool isPrinting, double penAdjust, int rotate)
        {
            Bitmap bitmap = null;
            PDFSize pageSize = GetPageSize(pageNumber);
            // For quarter turns the bitmap takes the swapped size, so a 612 x 792 pt page rotated
            // 90 needs a 792 x 612 pt canvas.
            if (rotate == 90 || rotate == 270)
            {
                double width = pageSize.Width;
                pageSize.Width = pageSize.Height;
                pageSize.Height = (float)width;
            }
            // Points to pixels with rounding: a 612 x 792 pt page at 150 dpi gives 612 * 150 / 72
            // = 1275 by 792 * 150 / 72 = 1650 pixels.
            bitmap = new Bitmap((int)((double)(pageSize.Width * resolution / 72.0) + 0.5), (int)((double)(pageSize.Height * resolution / 72.0) + 0.5), PixelFormat.Format24bppRgb);
            // At 96 dpi, point units map to 96/72 pixels per point; scaling by resolution/96 makes
            // that resolution/72, matching the size above.
            bitmap.SetResolution(96f, 96f);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.ScaleTransform((float)resolution / 96f, (float)resolution / 96f, MatrixOrder.Prepend);
            // Filled white first so areas the page doesn't paint come out white.
            graphics.Clear(Color.White);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.PageUnit = GraphicsUnit.Point;
            switch (rotate)
            {
                case 90:
                    // For 90 the drawing is turned 270 degrees and moved down by the canvas height
                    // so it lands inside the bitmap.
                    graphics.TranslateTransform(0f, pageSize.Height, MatrixOrder.Prepend);
                    graphics.RotateTransform(270f, MatrixOrder.Prepend);
                    break;
                case 270:
                    // For 270 the drawing is turned 90 degrees and moved right by the canvas width
                    // to bring it back into view.
                    graphics.TranslateTransform(pageSize.Width, 0f, MatrixOrder.Prepend);
                    graphics.RotateTransform(90f, MatrixOrder.Prepend);
                    break;
                // 0 and 180 add no transform here; only quarter turns are handled.
                case 0:
                    break;
                case 180:
                    break;
            }
            // Bitmaps are drawn from offset 0 with form fields on and without image downscaling.
            DrawPageContent(pageNumber, graphics, 0.0, 0.0, true, printContent, isPrinting, false, penAdjust);
            graphics.Dispose();
            // The real resolution is set only after drawing, so the DPI stored in the image
            // matches the pixel size computed above.
            bitmap.SetResolution((float)resolution, (float)resolution);
            return bitmap;
        }

        private void Watermark(Graphics aGraphics, double anX, double anY)
        {
            // Drawn in 16 pt bold red Verdana at the given offset; the four version parts of the
            // executing assembly are the format arguments.
            Font font = new Font("Verdana", 16f, FontStyle.Bold, GraphicsUnit.Point);
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string format = "";
            object[] args = new object[4]
            {
            version.Major,
            version.Minor,
            version.Build,
            version.Revision
            };
            string s = string.Format(format, args);
            aGraphics.DrawString("" + s + "", font, Brushes.Red, (float)anX, (float)anY);
            font.Dispose();
        }

        private void OnBeginPrint(object sender, PrintEventArgs e)
        {
            // A new job starts from the first entry of the page list.
            this.printPageIndex = 0;
            // Settings made without PrinterSettings print on the document's printer.
            PrinterSettings printerSettings = this.printSettings.PrinterSettings ?? ((PrintDocument)sender).PrinterSettings;
            string printRanges = this.printSettings.PrintRanges;
            // The printer dialog's range is used only when the settings carry no range text of
            // their own.
            if (printRanges == null || printRanges.Length == 0)
            {
                if (printerSettings.PrintRange == PrintRange.AllPages)
                {
                    this.pagesToPrint = new int[this.PageCount];
                    for (int i = 0; i < this.pagesToPrint.Length; i++)
                    {
                        this.pagesToPrint[i] = i;
                    }
                }
                // Current page and selection both print only the first page, index 0.
                if (printerSettings.PrintRange == PrintRange.CurrentPage || printerSettings.PrintRange == PrintRange.Selection)
                {
                    this.pagesToPrint = new int[1];
                    this.pagesToPrint[0] = 0;
                }
                // A from/to range is turned into range text so it goes through the same parsing as
                // PrintRanges; reversed bounds are swapped, so 5 to 2 becomes "2-5".
                if (printerSettings.PrintRange == PrintRange.SomePages)
                {
                    int fromPage = printerSettings.FromPage;
                    int toPage = printerSettings.ToPage;
                    if (fromPage > toPage)
                    {
                        int temp = fromPage;
                        fromPage = toPage;
                        toPage = temp;
                    }
                    printRanges = fromPage + "-" + toPage;
                }
            }
            if (!string.IsNullOrEmpty(printRanges))
            {
                // Range text is one-based, comma-separated, with dashes for spans: "2,4-6" gives
                // indices 1, 3, 4, 5. Entries that don't parse are skipped, and duplicates are
                // kept and print twice.
                string[] ranges = printRanges.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<int> pageList = new List<int>();
                for (int i = 0; i < ranges.Length; i++)
                {
                    string[] bounds = ranges[i].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    // Because empty pieces are dropped, "-3" splits to the single piece "3" and
                    // prints only page 3.
                    if (bounds.Length == 1)
                    {
                        int page = -1;
                        // Single pages outside 1..PageCount are dropped silently.
                        if (int.TryParse(bounds[0], out page) && page >= 1 && page <= this.PageCount)
                        {
                            pageList.Add(page - 1);
                        }
                    }
                    else if (bounds.Length > 1)
                    {
                        int firstPage = -1;
                        int lastPage = -1;
                        // Only the first and last numbers count, so "1-3-5" covers pages 1 through
                        // 5; reversed spans are swapped.
                        if (int.TryParse(bounds[0], out firstPage) && int.TryParse(bounds[bounds.Length - 1], out lastPage))
                        {
                            if (firstPage > lastPage)
                            {
                                int temp = firstPage;
                                firstPage = lastPage;
                                lastPage = temp;
                            }
                            for (int page = firstPage; page <= lastPage; page++)
                            {
                                // A span partly past the end keeps its valid pages: "8-12" in a
                                // 10-page document prints 8, 9 and 10.
                                if (page >= 1 && page <= this.PageCount)
                                {
                                    pageList.Add(page - 1);
                                }
                            }
                        }
                    }
                }
                this.pagesToPrint = pageList.ToArray();
            }
            // When no listed page exists, the job is cancelled before any sheet prints.
            if (this.pagesToPrint.Length == 0)
            {
                e.Cancel = true;
                return;
            }
            // More copies than the printer supports are emulated by repeating the whole list:
            // pages [0, 1] with 3 copies become [0, 1, 0, 1, 0, 1], and the printer is told to
            // print one copy.
            if (printerSettings.Copies > printerSettings.MaximumCopies)
            {
                int copies = printerSettings.Copies;
                int[] allPages = new int[this.pagesToPrint.Length * copies];
                for (int i = 0; i < allPages.Length; i++)
                {
                    allPages[i] = this.pagesToPrint[i % this.pagesToPrint.Length];
                }
                printerSettings.Copies = 1;
                this.pagesToPrint = allPages;
            }
            // Fills the page cache for each page about to print, once per distinct index.
            for (int i = 0; i < this.pagesToPrint.Length; i++)
            {
                int pageIndex = this.pagesToPrint[i];
                if (this.pages[pageIndex] == null)
                {
                    PDFCosObject pageCatalog = this.document.GetPage(pageIndex);
                    this.pages[pageIndex] = new PageInfo(pageCatalog.GetDictionary());
                }
            }
        }

        private void OnQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            // Paper size and source from the print settings override the printer's defaults for
            // each page, before the user's handler gets the last word.
            if (this.printSettings.PaperSize != null)
            {
                e.PageSettings.PaperSize = this.printSettings.PaperSize;
            }
            if (this.printSettings.PaperSource != null)
            {
                e.PageSettings.PaperSource = this.printSettings.PaperSource;
            }
            if (this.queryPageSettingsEventHandler != null)
            {
                this.queryPageSettingsEventHandler(sender, e);
            }
        }

        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // An empty list ends the job at once without drawing.
            if (this.pagesToPrint.Length == 0)
            {
                e.HasMorePages = false;
                return;
            }
            // All layout below works in points, so the handler sets the unit before user handlers
            // run.
            e.Graphics.PageUnit = GraphicsUnit.Point;
            if (this.beforePrintPageEventHandler != null)
            {
                this.beforePrintPageEventHandler(this, e);
            }
            RectangleF printableArea = e.PageSettings.PrintableArea;
            // In landscape the printable width and height are swapped so the area matches the
            // sheet's orientation.
            if (e.PageSettings.Landscape)
            {
                double width = printableArea.Width;
                printableArea.Width = printableArea.Height;
                printableArea.Height = (float)width;
            }
            // PrintableArea and PageBounds are in hundredths of an inch; times 72/100 gives
            // points, so an 850-wide area becomes 612 pt.
            printableArea.X = 72f * printableArea.X / 100f;
            printableArea.Y = 72f * printableArea.Y / 100f;
            printableArea.Width = 72f * printableArea.Width / 100f;
            printableArea.Height = 72f * printableArea.Height / 100f;
            RectangleF pageBounds = default(RectangleF);
            pageBounds.X = 72 * e.PageBounds.X / 100f;
            pageBounds.Y = 72 * e.PageBounds.Y / 100f;
            pageBounds.Width = 72 * e.PageBounds.Width / 100f;
            pageBounds.Height = 72 * e.PageBounds.Height / 100f;
            // With a single cell the steps only feed the orientation test below, because the
            // translation multiplies them by column and row 0.
            int rows = 1;
            int columns = 1;
            double stepY = pageBounds.Width;
            double stepX = pageBounds.Height;
            PageScaling pageScaling = this.printSettings.PageScaling;
            if (this.printSettings.PageScaling == PageScaling.MultiplePagesPerSheet || this.printSettings.PageScaling == PageScaling.MultiplePagesPerSheetProportional)
            {
                // The printable area is split into equal cells: 576 x 756 pt with 2 rows and 2
                // columns gives cells 288 wide and 378 tall. Each cell then acts as its own page
                // with origin 0,0, and the matching fit mode is used inside it.
                rows = this.printSettings.Rows;
                columns = this.printSettings.Columns;
                stepY = printableArea.Height / this.printSettings.Rows;
                stepX = printableArea.Width / this.printSettings.Columns;
                printableArea.Width = (float)stepX;
                printableArea.Height = (float)stepY;
                printableArea.X = 0f;
                printableArea.Y = 0f;
                pageBounds = printableArea;
                if (this.printSettings.PageScaling == PageScaling.MultiplePagesPerSheet)
                {
                    pageScaling = PageScaling.FitToPrinterMargins;
                }
                else
                {
                    pageScaling = PageScaling.FitToPrinterMarginsProportional;
                }
            }
            PDFSize pageSize = GetPageSize(this.pagesToPrint[this.printPageIndex]);
            // With AutoRotate, when the page and the cells differ in orientation the pages will be
            // turned, so rows are filled from the last row up to keep the reading order on the
            // turned sheet.
            bool reverseRows = ((pageSize.Width < pageSize.Height && stepX > stepY) || (pageSize.Width > pageSize.Height && stepX < stepY)) && this.printSettings.AutoRotate;
            bool done = false;
            // One call fills one physical sheet, cell by cell, until the sheet is full or the list
            // runs out.
            for (int r = 0; r < rows && !done; r++)
            {
                int row = reverseRows ? rows - 1 - r : r;
                for (int column = 0; column < columns; column++)
                {
                    // Each cell saves and restores the state so its translation and the page's
                    // rotation and scaling don't build up from one cell to the next.
                    GraphicsState state = e.Graphics.Save();
                    e.Graphics.TranslateTransform((float)(column * stepX), (float)(row * stepY), MatrixOrder.Prepend);
                    // The size is read again for each cell because each cell holds a different
                    // page.
                    pageSize = GetPageSize(this.pagesToPrint[this.printPageIndex]);
                    PrintSinglePage(e.Graphics, this.pagesToPrint[this.printPageIndex], pageSize, pageBounds, printableArea, pageScaling, this.printSettings.AutoRotate, this.printSettings.DownscaleLargeImages, this.printSettings.PenAdjust);
                    this.printPageIndex++;
                    e.Graphics.Restore(state);
                    if (this.printPageIndex >= this.pagesToPrint.Length)
                    {
                        done = true;
                        break;
                    }
                }
            }
            if (this.afterPrintPageEventHandler != null)
            {
                this.afterPrintPageEventHandler(this, e);
            }
            // Progress reports the one-based number of the last page drawn, how many entries are
            // done, and the total: last index 4 after 5 of 6 gives page 5, 5, 6.
            PrintProgressEventArgs progress = new PrintProgressEventArgs(this.pagesToPrint[this.printPageIndex - 1] + 1, this.printPageIndex, this.pagesToPrint.Length);
            if (this.printProgressEventHandler != null)
            {
                this.printProgressEventHandler(this, progress);
            }
            // Subscribers can stop the job by setting Cancel in the progress event; otherwise it
            // goes on while list entries remain.
            e.HasMorePages = this.printPageIndex < this.pagesToPrint.Length && !progress.Cancel;
        }

        private void PrintSinglePage(Graphics g, int pageIndex, PDFSize pageSize, RectangleF pageBounds, RectangleF printableArea, PageScaling pageScaling, bool autoRotate, bool downscaleLargeImages, double penAdjust)
        {
            // A bitmap resolution of 0.5 or less selects vector drawing; any larger value is the
            // DPI used to rasterize the page first.
            if (this.printSettings.BitmapPrintResolution <= 0.5)
            {
                PrintPageAsVector(g, pageIndex, pageSize, pageBounds, printableArea, pageScaling, autoRotate, downscaleLargeImages, penAdjust);
                return;
            }
            PrintPageAsBitmap(g, pageIndex, pageSize, pageBounds, printableArea, pageScaling, autoRotate, penAdjust);
        }

        private void PrintPageAsVector(Graphics g, int pageIndex, PDFSize pageSize, RectangleF pageBounds, RectangleF printableArea, PageScaling pageScaling, bool autoRotate, bool downscaleLargeImages, double penAdjust)
        {
            if (autoRotate)
            {
                double pageRatio = pageSize.Width / pageSize.Height;
                double boundsRatio = pageBounds.Width / pageBounds.Height;
                double boundsWidth = pageBounds.Width;
                // A landscape page on a portrait area is turned 90 degrees, and the printable
                // rectangle is remapped into the turned frame so the scaling below uses its
                // rotated width and height.
                if (pageRatio > 1.0 && boundsRatio < 1.0)
                {
                    double areaX = printableArea.Y;
                    double areaY = boundsWidth - printableArea.X - printableArea.Width;
                    double areaWidth = printableArea.Height;
                    double areaHeight = printableArea.Width;
                    printableArea = new RectangleF((float)areaX, (float)areaY, (float)areaWidth, (float)areaHeight);
                    g.TranslateTransform((float)areaHeight, 0f, MatrixOrder.Prepend);
                    g.RotateTransform(90f);
                }
                // A portrait page on a landscape area is turned -90 degrees and moved down by the
                // turned width, and the area is reset to the origin.
                if (pageRatio < 1.0 && boundsRatio > 1.0)
                {
                    double areaWidth = printableArea.Height;
                    double areaHeight = printableArea.Width;
                    printableArea = new RectangleF(0f, 0f, (float)areaWidth, (float)areaHeight);
                    g.TranslateTransform(0f, (float)areaWidth, MatrixOrder.Prepend);
                    g.RotateTransform(-90f);
                }
            }
            if (pageScaling == PageScaling.ActualSize)
            {
                // At actual size the page moves back by the printable margin, so its origin sits
                // on the sheet's corner instead of the margin.
                g.TranslateTransform(-printableArea.Left, -printableArea.Top, MatrixOrder.Prepend);
            }
            if (pageScaling == PageScaling.FitToPrinterMargins)
            {
                // Stretches each axis on its own: 576/612 = 0.941 across and 756/792 = 0.955 down,
                // which can distort the page.
                g.ScaleTransform((float)(printableArea.Width / pageSize.Width), (float)(printableArea.Height / pageSize.Height));
            }
            if (pageScaling == PageScaling.FitToPrinterMarginsProportional)
            {
                double scaleX = printableArea.Width / pageSize.Width;
                double scaleY = printableArea.Height / pageSize.Height;
                // The smaller factor keeps the aspect ratio, so the example above uses 0.941 on
                // both axes and leaves spare height.
                double scale = scaleX < scaleY ? scaleX : scaleY;
                g.ScaleTransform((float)scale, (float)scale);
            }
            if (pageScaling == PageScaling.ReduceToPrinterMargins)
            {
                // Reduce modes only shrink: a page smaller than the area stays at factor 1.0 on
                // that axis.
                double scaleX = printableArea.Width >= pageSize.Width ? 1.0 : printableArea.Width / pageSize.Width;
                double scaleY = printableArea.Height >= pageSize.Height ? 1.0 : printableArea.Height / pageSize.Height;
                g.ScaleTransform((float)scaleX, (float)scaleY);
            }
            if (pageScaling == PageScaling.ReduceToPrinterMarginsProportional)
            {
                double scaleX = printableArea.Width >= pageSize.Width ? 1.0 : printableArea.Width / pageSize.Width;
                double scaleY = printableArea.Height >= pageSize.Height ? 1.0 : printableArea.Height / pageSize.Height;
                double scale = scaleX < scaleY ? scaleX : scaleY;
                g.ScaleTransform((float)scale, (float)scale);
            }
            // Printing draws without AcroForm, with isPrinting set and the job's content flags.
            DrawPageContent(pageIndex, g, 0.0, 0.0, false, this.printContent, true, downscaleLargeImages, penAdjust);
        }

        private void PrintPageAsBitmap(Graphics g, int pageIndex, PDFSize pageSize, RectangleF pageBounds, RectangleF printableArea, PageScaling pageScaling, bool autoRotate, double penAdjust)
        {
            int rotate = 0;
            double pageRatio = pageSize.Width / pageSize.Height;
            // The same orientation test as the vector path decides the bitmap rotation: 90 for a
            // landscape page on portrait bounds, 270 for the reverse.
            if (autoRotate)
            {
                double boundsRatio = pageBounds.Width / pageBounds.Height;
                if (pageRatio > 1.0 && boundsRatio < 1.0)
                {
                    rotate = 90;
                }
                if (pageRatio < 1.0 && boundsRatio > 1.0)
                {
                    rotate = 270;
                }
            }
            if (rotate == 90 || rotate == 270)
            {
                // The size is swapped here for layout, and RenderBitmap swaps its own copy, so the
                // destination rectangle and the bitmap agree.
                double width = pageSize.Width;
                pageSize.Width = pageSize.Height;
                pageSize.Height = (float)width;
                pageRatio = pageSize.Width / pageSize.Height;
            }
            // The page is rasterized at the chosen DPI, already rotated, so only positioning and
            // scaling remain for DrawImage.
            Bitmap bitmap = RenderBitmap(pageIndex, this.printSettings.BitmapPrintResolution, this.printContent, true, penAdjust, rotate);
            // The default destination is the page's size in points, so actual size and undersized
            // reduce cases print 1:1.
            RectangleF destination = new RectangleF(0f, 0f, pageSize.Width, pageSize.Height);
            if (pageScaling == PageScaling.ActualSize)
            {
                g.TranslateTransform(-printableArea.Left, -printableArea.Top, MatrixOrder.Prepend);
            }
            if (pageScaling == PageScaling.FitToPrinterMargins)
            {
                destination = new RectangleF(0f, 0f, printableArea.Width, printableArea.Height);
            }
            if (pageScaling == PageScaling.FitToPrinterMarginsProportional)
            {
                // The page keeps its ratio within the area: a 792 x 612 page ratio 1.294 in 576 x
                // 756 gives scaleX 0.727 < scaleY 1.235, so it fills width 576 and height
                // 576/1.294 = 445.
                double scaleX = printableArea.Width / pageSize.Width;
                double scaleY = printableArea.Height / pageSize.Height;
                if (scaleX < scaleY)
                {
                    destination = new RectangleF(0f, 0f, printableArea.Width, (float)(printableArea.Width / pageRatio));
                }
                else
                {
                    destination = new RectangleF(0f, 0f, (float)(printableArea.Height * pageRatio), printableArea.Height);
                }
            }
            if (pageScaling == PageScaling.ReduceToPrinterMargins)
            {
                double scaleX = printableArea.Width >= pageSize.Width ? 1.0 : printableArea.Width / pageSize.Width;
                double scaleY = printableArea.Height >= pageSize.Height ? 1.0 : printableArea.Height / pageSize.Height;
                // If either axis is too big the page is stretched to the whole printable area on
                // both axes; otherwise it prints at its own size.
                if (scaleX < 1.0 || scaleY < 1.0)
                {
                    destination = new RectangleF(0f, 0f, printableArea.Width, printableArea.Height);
                }
                else
                {
                    destination = new RectangleF(0f, 0f, pageSize.Width, pageSize.Height);
                }
            }
            if (pageScaling == PageScaling.ReduceToPrinterMarginsProportional)
            {
                double scaleX = printableArea.Width >= pageSize.Width ? 1.0 : printableArea.Width / pageSize.Width;
                double scaleY = printableArea.Height >= pageSize.Height ? 1.0 : printableArea.Height / pageSize.Height;
                // Only oversized pages shrink, and then proportionally by the limiting axis as in
                // the fit case.
                if (scaleX < 1.0 || scaleY < 1.0)
                {
                    if (scaleX < scaleY)
                    {
                        destination = new RectangleF(0f, 0f, printableArea.Width, (float)(printableArea.Width / pageRatio));
                    }
                    else
                    {
                        destination = new RectangleF(0f, 0f, (float)(printableArea.Height * pageRatio), printableArea.Height);
                    }
                }
                else
                {
                    destination = new RectangleF(0f, 0f, pageSize.Width, pageSize.Height);
                }
            }
            GraphicsUnit pageUnit = g.PageUnit;
            // The destination is in points, so the unit is set for DrawImage and the caller's unit
            // restored afterwards.
            g.PageUnit = GraphicsUnit.Point;
            g.DrawImage(bitmap, destination);
            g.PageUnit = pageUnit;
            bitmap.Dispose();
        }

        /// <summary>
        /// Releases all managed and unmanaged resources associated with this instance.
        /// </summary>
        public void Dispose()
        {
            this.document.Pages.ToString();
            document.Dispose();
            // Only slots filled for printing hold a PageInfo; empty ones are skipped.
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i] != null)
                {
                    pages[i].Dispose();
                }
            }
            fonts.Clear();
            // The stream is closed only if Open created it from a path; a stream passed in by the
            // caller stays open.
            if (fileName != null && fileName.Length > 0)
            {
                stream.Close();
                stream = null;
            }
        }

        /// <summary>
        /// Sends PDF file to printer.
        /// </summary>
        public void Print(PDFPrintSettings settings)
        {
            // Prints page content, annotations and form fields.
            Print(settings, PDFPrintContent.Page | PDFPrintContent.Annotations | PDFPrintContent.FormFields);
        }

        /// <summary>
        /// Sends PDF file to printer.
        /// </summary>
        /// <param name="printContent">Determines printable objects like text, graphics, form fields and so on.</param>
        public void Print(PDFPrintSettings settings, PDFPrintContent printContent)
        {
            // A null settings object means default print settings.
            this.printSettings = ((settings != null) ? settings : new PDFPrintSettings());
            this.printContent = printContent;
            PrintDocument printDocument = new PrintDocument();
            // StandardPrintController prints without showing a status dialog.
            printDocument.PrintController = new StandardPrintController();
            if (this.printSettings.PrinterSettings != null)
            {
                printDocument.PrinterSettings = this.printSettings.PrinterSettings;
            }
            // Without a document name the file name is used; for stream opens that name is empty.
            printDocument.DocumentName = ((!string.IsNullOrEmpty(this.printSettings.DocumentName)) ? this.printSettings.DocumentName : Path.GetFileName(fileName));
            printDocument.BeginPrint += new PrintEventHandler(OnBeginPrint);
            printDocument.QueryPageSettings += new QueryPageSettingsEventHandler(OnQueryPageSettings);
            printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
            // PrintDocument.Print runs synchronously, raising BeginPrint, QueryPageSettings and
            // PrintPage on this thread before it returns.
            printDocument.Print();
            // Detached once the job has finished, before the PrintDocument is disposed.
            printDocument.BeginPrint -= new PrintEventHandler(OnBeginPrint);
            printDocument.PrintPage -= new PrintPageEventHandler(OnPrintPage);
            printDocument.Dispose();
        }

        /// <summary>
        /// Returns a PDFSize that represents the width and height of the page in pixels.
        /// </summary>
        public PDFSize GetPageSize(int pageNumber)
        {
            // Page numbers are zero-based; anything from PageCount up is rejected.
            if (pageNumber < 0 || pageNumber >= this.PageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber", pageNumber, "The page number cannot be less than 0 or greater than PageCount");
            }
            // A fresh PageInfo is built on every call; the print-time page cache isn't consulted.
            PageInfo pageProcessor = new PageInfo(this.document.Pages[pageNumber].GetDictionary());
            double[] mediaBox = pageProcessor.MediaBox;
            // Size comes from the MediaBox corners in PDF units of 1/72 inch: [0 0 612 792] gives
            // 612 x 792.
            PDFSize pDFSize = new PDFSize((float)(mediaBox[2] - mediaBox[0]), (float)(mediaBox[3] - mediaBox[1]));
            // Quarter-turn page rotation swaps width and height, so callers get the size as the
            // page is displayed.
            if (pageProcessor.Rotate == 90 || pageProcessor.Rotate == 270 || pageProcessor.Rotate == -90)
            {
                pDFSize.Width = (float)(mediaBox[3] - mediaBox[1]);
                pDFSize.Height = (float)(mediaBox[2] - mediaBox[0]);
            }
            return pDFSize;
        }

        /// <summary>
        /// Renders specified page to specified graphic surface.
        /// </summary>
        public void RenderPage(int pageNumber, Graphics g)
        {
            // The RenderPage overloads chain down to DrawPage with offset 0 and all content types
            // unless told otherwise.
            RenderPage(pageNumber, g, 0.0, 0.0);
        }

        /// <summary>
        /// Renders specified page to specified graphic surface.
        /// </summary>
        /// <param name="printContent">Determines content elements like text, graphics that should be rendered</param>
        public void RenderPage(int pageNumber, Graphics g, PDFPrintContent printContent)
        {
            RenderPage(pageNumber, g, 0.0, 0.0, printContent);
        }

        /// <summary>
        /// Renders specified page to specified graphic surface at specified offset.
        /// </summary>
        public void RenderPage(int pageNumber, Graphics g, double x, double y)
        {
            RenderPage(pageNumber, g, x, y, PDFPrintContent.Page | PDFPrintContent.Annotations | PDFPrintContent.FormFields);
        }

        /// <summary>
        /// Renders specified page to specified graphic surface at specified offset.
        /// </summary>
        /// <param name="printContent">Determines content elements like text, graphics that should be rendered</param>
        public void RenderPage(int pageNumber, Graphics g, double x, double y, PDFPrintContent printContent)
        {
            DrawPage(pageNumber, g, x, y, true, printContent);
        }

        /// <summary>
        /// Returns Bitmap of page with specified number.
        /// </summary>
        /// <param name="pageNumber">Zero based page number.</param>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public Bitmap GetPageImage(int pageNumber, double resolution)
        {
            return GetPageImage(pageNumber, resolution, PDFPrintContent.Page | PDFPrintContent.Annotations | PDFPrintContent.FormFields);
        }

        /// <summary>
        /// Returns Bitmap of page with specified number.
        /// </summary>
        /// <param name="pageNumber">Zero based page number.</param>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public Bitmap GetPageImage(int pageNumber, double resolution, PDFPrintContent printContent)
        {
            // Screen rendering: unrotated, not printing, no pen adjustment.
            return RenderBitmap(pageNumber, resolution, printContent, false, 0.0, 0);
        }

        /// <summary>
        /// Returns black and white (pixel format 1bbpIndexed) Bitmap of page with specified number.
        /// </summary>
        /// <param name="pageNumber">Zero based page number.</param>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public Bitmap GetBWPageImage(int pageNumber, double resolution)
        {
            return GetBWPageImage(pageNumber, resolution, PDFPrintContent.Page | PDFPrintContent.Annotations | PDFPrintContent.FormFields);
        }

        /// <summary>
        /// Returns black and white (pixel format 1bbpIndexed) Bitmap of page with specified number.
        /// </summary>
        /// <param name="pageNumber">Zero based page number.</param>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public Bitmap GetBWPageImage(int pageNumber, double resolution, PDFPrintContent printContent)
        {
            Bitmap pageImage = GetPageImage(pageNumber, resolution, printContent);
            Rectangle rect = new Rectangle(0, 0, pageImage.Width, pageImage.Height);
            // Locked as 32bpp ARGB, so each pixel is 4 bytes in blue, green, red, alpha order
            // whatever the 24bpp source layout.
            BitmapData bitmapData = pageImage.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int length = bitmapData.Stride * bitmapData.Height;
            byte[] array = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, array, 0, length);
            pageImage.UnlockBits(bitmapData);
            pageImage.Dispose();
            Bitmap bitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format1bppIndexed);
            BitmapData bitmapData2 = bitmap.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            length = bitmapData2.Stride * bitmapData2.Height;
            byte[] array2 = new byte[length];
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int height = rect.Height;
            int width = rect.Width;
            // Cut-off on the sum of three channels out of 765; only brighter pixels become white.
            int num5 = 500;
            for (int i = 0; i < height; i++)
            {
                num = i * bitmapData.Stride;
                num2 = i * bitmapData2.Stride;
                byte b2 = 0;
                // Bit mask for the current pixel, starting at the highest bit so the leftmost
                // pixel of each group of eight lands in bit 7.
                int num6 = 128;
                for (int j = 0; j < width; j++)
                {
                    // Blue plus green plus red: a pixel of 200, 180, 150 sums to 530, above 500,
                    // so its bit is set.
                    num3 = array[num] + array[num + 1] + array[num + 2];
                    if (num3 > num5)
                    {
                        // A set bit is palette index 1, which is white in the default 1bpp
                        // palette; unset bits stay black.
                        b2 = (byte)(b2 + num6);
                    }
                    // After eight pixels the byte is full, so it is stored and the mask starts
                    // over at 128.
                    if (num6 == 1)
                    {
                        array2[num2] = b2;
                        num2++;
                        b2 = 0;
                        num6 = 128;
                    }
                    else
                    {
                        num6 >>= 1;
                    }
                    // Moves to the next 4-byte source pixel.
                    num += 4;
                }
                // A row width that isn't a multiple of eight leaves a partial byte, which is
                // stored too: 10 pixels give a second byte with 2 bits used.
                if (num6 != 128)
                {
                    array2[num2] = b2;
                }
            }
            // The whole buffer, row padding included, is copied, since each row starts at its own
            // stride offset.
            System.Runtime.InteropServices.Marshal.Copy(array2, 0, bitmapData2.Scan0, length);
            bitmap.UnlockBits(bitmapData2);
            bitmap.SetResolution((float)resolution, (float)resolution);
            return bitmap;
        }

        /// <summary>
        /// Saves all pages as a multipage TIFF file.
        /// </summary>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public void GetPageImagesAsMultipageTiff(string file, double resolution)
        {
            // FileMode.Create replaces any existing file.
            using (FileStream fileStream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                GetPageImagesAsMultipageTiff(fileStream, resolution);
                fileStream.Flush();
                fileStream.Close();
            }
        }

        /// <summary>
        /// Writes all pages as a multipage TIFF image to a stream.
        /// </summary>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public void GetPageImagesAsMultipageTiff(Stream stream, double resolution)
        {
            Encoder saveFlag = Encoder.SaveFlag;
            ImageCodecInfo imageCodecInfo = null;
            // Picks the first installed encoder whose MIME type is TIFF.
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < imageEncoders.Length; i++)
            {
                if (imageEncoders[i].MimeType == "image/tiff")
                {
                    imageCodecInfo = imageEncoders[i];
                    break;
                }
            }
            if (PageCount > 1)
            {
                EncoderParameters encoderParameters = new EncoderParameters(2);
                // In GDI+ the SaveFlag value 18 is MultiFrame, which starts a multi-frame file,
                // and Compression 2 is LZW.
                encoderParameters.Param[0] = new EncoderParameter(saveFlag, 18L);
                encoderParameters.Param[1] = new EncoderParameter(Encoder.Compression, 2L);
                // The first page's bitmap is the file's anchor; the later pages are appended
                // through it and it stays alive until the final flush.
                Bitmap pageImage = GetPageImage(0, resolution);
                pageImage.Save(stream, imageCodecInfo, encoderParameters);
                for (int j = 1; j < PageCount; j++)
                {
                    // Value 23 is FrameDimensionPage, adding each later page as a new frame.
                    encoderParameters.Param[0] = new EncoderParameter(saveFlag, 23L);
                    Bitmap pageImage2 = GetPageImage(j, resolution);
                    pageImage.SaveAdd(pageImage2, encoderParameters);
                    pageImage2.Dispose();
                    pageImage2 = null;
                    // After the last page, value 20 (Flush) closes the multi-frame file and the
                    // anchor bitmap is disposed.
                    if (j == PageCount - 1)
                    {
                        encoderParameters.Param[0] = new EncoderParameter(saveFlag, 20L);
                        pageImage.SaveAdd(encoderParameters);
                        pageImage.Dispose();
                        pageImage = null;
                    }
                }
            }
            else
            {
                // A single page is saved as an ordinary TIFF; with no pages at all, GetPageSize
                // throws ArgumentOutOfRangeException for page 0.
                EncoderParameters encoderParameters2 = new EncoderParameters(1);
                encoderParameters2.Param[0] = new EncoderParameter(Encoder.Compression, 2L);
                Bitmap pageImage3 = GetPageImage(0, resolution);
                pageImage3.Save(stream, imageCodecInfo, encoderParameters2);
                pageImage3.Dispose();
                pageImage3 = null;
            }
        }

        /// <summary>
        /// Returns all pages as a multipage TIFF image in a memory stream.
        /// </summary>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public MemoryStream GetPageImagesAsMultipageTiff(double resolution)
        {
            // The stream's position isn't reset here, so callers rewind it before reading.
            MemoryStream memoryStream = new MemoryStream();
            GetPageImagesAsMultipageTiff(memoryStream, resolution);
            return memoryStream;
        }

        /// <summary>
        /// Saves all pages as a black and white multipage TIFF file.
        /// </summary>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public void GetBWPageImagesAsMultipageTiff(string file, double resolution)
        {
            using (FileStream fileStream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                GetBWPageImagesAsMultipageTiff(fileStream, resolution);
                fileStream.Flush();
                fileStream.Close();
            }
        }

        /// <summary>
        /// Writes all pages as a black and white multipage TIFF image to a stream.
        /// </summary>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public void GetBWPageImagesAsMultipageTiff(Stream stream, double resolution)
        {
            ImageCodecInfo imageCodecInfo = null;
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < imageEncoders.Length; i++)
            {
                if (imageEncoders[i].MimeType == "image/tiff")
                {
                    imageCodecInfo = imageEncoders[i];
                    break;
                }
            }
            if (PageCount > 1)
            {
                EncoderParameters encoderParameters = new EncoderParameters(2);
                encoderParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, 18L);
                // Compression 4 is CCITT Group 4, the bilevel scheme that fits these 1bpp page
                // images.
                encoderParameters.Param[1] = new EncoderParameter(Encoder.Compression, 4L);
                // Same frame sequence as the colour version: start with MultiFrame, add pages with
                // FrameDimensionPage, end with Flush.
                Bitmap bWPageImage = GetBWPageImage(0, resolution);
                bWPageImage.Save(stream, imageCodecInfo, encoderParameters);
                for (int j = 1; j < PageCount; j++)
                {
                    encoderParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, 23L);
                    Bitmap bWPageImage2 = GetBWPageImage(j, resolution);
                    bWPageImage.SaveAdd(bWPageImage2, encoderParameters);
                    bWPageImage2.Dispose();
                    bWPageImage2 = null;
                    if (j == PageCount - 1)
                    {
                        encoderParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, 20L);
                        bWPageImage.SaveAdd(encoderParameters);
                        bWPageImage.Dispose();
                        bWPageImage = null;
                    }
                }
            }
            else
            {
                EncoderParameters encoderParameters2 = new EncoderParameters(1);
                encoderParameters2.Param[0] = new EncoderParameter(Encoder.Compression, 4L);
                Bitmap bWPageImage3 = GetBWPageImage(0, resolution);
                bWPageImage3.Save(stream, imageCodecInfo, encoderParameters2);
                bWPageImage3.Dispose();
                bWPageImage3 = null;
            }
        }

        /// <summary>
        /// Returns all pages as a black and white multipage TIFF image in a memory stream.
        /// </summary>
        /// <param name="resolution">Resolution in pixels per inch.</param>
        public MemoryStream GetBWPageImagesAsMultipageTiff(double resolution)
        {
            // As with the colour version, the position is left where writing ended.
            MemoryStream memoryStream = new MemoryStream();
            GetBWPageImagesAsMultipageTiff(memoryStream, resolution);
            return memoryStream;
        }
    }
}
