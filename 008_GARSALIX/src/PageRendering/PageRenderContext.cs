namespace PageRendering
{
    using GARSALIX.Components.PDFEngine.PDFObjects;
    using GARSALIX.Components.PDFRender4NET;
    using GARSALIX.Components.PDFRender4NET.Printing;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Holds what a page needs during rendering. The font cache is shared and passed in by
    /// reference, not copied.
    /// </summary>
    internal class PageRenderContext
    {
        private PageInfo pageInfo;
        private Hashtable fontCache;
        private PDFDictionary resources;
        private EventHandler<PageRenderingErrorEventArgs> renderingError;
        private Dictionary<string, string> fontSubstitutions;

        /// <summary>
        /// The error handler and font substitutions are not set here and start as null.
        /// </summary>
        internal PageRenderContext(PageInfo pageInfo, PDFDictionary resources, Hashtable fontCache)
        {
            this.pageInfo = pageInfo;
            this.fontCache = fontCache;
            this.resources = resources;
        }

        /// <summary>
        /// Font substitutions: PDF font name to font file name.
        /// </summary>
        internal Dictionary<string, string> AlternativeFonts
        {
            get
            {
                return this.fontSubstitutions;
            }
            set
            {
                this.fontSubstitutions = value;
            }
        }

        internal event EventHandler<PageRenderingErrorEventArgs> PageRenderingError
        {
            add
            {
                this.renderingError = (EventHandler<PageRenderingErrorEventArgs>)Delegate.Combine(this.renderingError, value);
            }
            remove
            {
                this.renderingError = (EventHandler<PageRenderingErrorEventArgs>)Delegate.Remove(this.renderingError, value);
            }
        }

        /// <summary>
        /// Draws the page's content on g, in points. The content interpreter is not part of the
        /// build yet, so nothing is drawn so far.
        /// </summary>
        internal void ProcessPage(Graphics g, PDFPrintContent printContent, bool useOptionalContent, bool isPrinting, double penAdjust)
        {
        }
    }
}
