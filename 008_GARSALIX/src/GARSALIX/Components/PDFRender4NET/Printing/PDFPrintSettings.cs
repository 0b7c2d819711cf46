/*
 * Options for printing a PDF through System.Drawing.Printing: page ranges, document name, scaling,
 * pages per sheet as rows and columns, auto-rotation, paper, image handling and pen adjustment.
 * Most options are plain read-write values. The printer settings are fixed at construction, and
 * Rows and Columns refuse values below 1. PrintProgressEventArgs, defined alongside, reports page
 * progress and lets a handler cancel.
 */
namespace GARSALIX.Components.PDFRender4NET.Printing
{
    using System;
    using System.Drawing.Printing;

    public class PDFPrintSettings
    {
        private double penAdjust;
        private bool downscaleLargeImages;
        private string printRanges;
        private string documentName;
        private PrinterSettings printerSettings;
        private double bitmapPrintResolution;
        private PageScaling pageScaling;
        private int rows;
        private int columns;
        private bool autoRotate;
        private PaperSize paperSize;
        private PaperSource paperSource;

        /// <summary>
        /// Chains to the other constructor with null printer settings; they cannot be supplied
        /// later, because PrinterSettings has no setter.
        /// </summary>
        public PDFPrintSettings() : this((PrinterSettings) null)
        {
        }

        public PDFPrintSettings(PrinterSettings printerSettings)
        {
            // Defaults are fit to printer margins, one page per sheet (1 x 1), auto-rotate on, and
            // resolution and pen adjust at 0. DownscaleLargeImages stays false, and the strings,
            // paper size and paper source stay null.
            this.pageScaling = PageScaling.FitToPrinterMargins;
            this.rows = 1;
            this.columns = 1;
            this.autoRotate = true;
            this.printerSettings = printerSettings;
            this.bitmapPrintResolution = 0.0;
            this.penAdjust = 0.0;
        }

        public double PenAdjust
        {
            get
            {
                return this.penAdjust;
            }
            set
            {
                this.penAdjust = value;
            }
        }

        public bool DownscaleLargeImages
        {
            get
            {
                return this.downscaleLargeImages;
            }
            set
            {
                this.downscaleLargeImages = value;
            }
        }

        public string PrintRanges
        {
            get
            {
                return this.printRanges;
            }
            set
            {
                this.printRanges = value;
            }
        }

        public string DocumentName
        {
            get
            {
                return this.documentName;
            }
            set
            {
                this.documentName = value;
            }
        }

        /// <summary>
        /// Read-only; null when the parameterless constructor was used.
        /// </summary>
        public PrinterSettings PrinterSettings
        {
            get
            {
                return this.printerSettings;
            }
        }

        public double BitmapPrintResolution
        {
            get
            {
                return this.bitmapPrintResolution;
            }
            set
            {
                this.bitmapPrintResolution = value;
            }
        }

        public PageScaling PageScaling
        {
            get
            {
                return this.pageScaling;
            }
            set
            {
                this.pageScaling = value;
            }
        }

        public int Rows
        {
            get
            {
                return this.rows;
            }
            set
            {
                // A value below 1, such as 0, throws ArgumentOutOfRangeException, and the previous
                // value is kept.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Rows", value, "Rows cannot be less than 1");
                }
                this.rows = value;
            }
        }

        public int Columns
        {
            get
            {
                return this.columns;
            }
            set
            {
                // Same rule as Rows: there must be at least one column.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Columns", value, "Columns cannot be less than 1");
                }
                this.columns = value;
            }
        }

        public bool AutoRotate
        {
            get
            {
                return this.autoRotate;
            }
            set
            {
                this.autoRotate = value;
            }
        }

        public PaperSize PaperSize
        {
            get
            {
                return this.paperSize;
            }
            set
            {
                this.paperSize = value;
            }
        }

        public PaperSource PaperSource
        {
            get
            {
                return this.paperSource;
            }
            set
            {
                this.paperSource = value;
            }
        }
    }
}

namespace GARSALIX.Components.PDFRender4NET.Printing
{
    using System;

    /// <summary>
    /// Page progress for print event handlers. The three page values can only be changed from
    /// inside this assembly, while Cancel is the one value any handler can set.
    /// </summary>
    public class PrintProgressEventArgs : EventArgs
    {
        private bool cancel;
        private int pageNumber;
        private int currentPage;
        private int printPageCount;

        public PrintProgressEventArgs(int pageNumber, int currentPage, int printPageCount)
        {
            this.pageNumber = pageNumber;
            this.currentPage = currentPage;
            this.printPageCount = printPageCount;
            // Cancel starts false, so printing goes on unless a handler sets it.
            this.cancel = false;
        }

        public bool Cancel
        {
            get
            {
                return this.cancel;
            }
            set
            {
                this.cancel = value;
            }
        }

        public int PageNumber
        {
            get
            {
                return this.pageNumber;
            }
            internal set
            {
                this.pageNumber = value;
            }
        }

        public int CurrentPage
        {
            get
            {
                return this.currentPage;
            }
            internal set
            {
                this.currentPage = value;
            }
        }

        public int PrintPageCount
        {
            get
            {
                return this.printPageCount;
            }
            internal set
            {
                this.printPageCount = value;
            }
        }
    }
}
