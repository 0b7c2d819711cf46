namespace PageRendering
{
    using GARSALIX.Components.PDFEngine.PDFObjects;
    using GARSALIX.Components.PDFRender4NET;
    using System;
    using System.Collections;
    using System.Collections.Generic;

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
    }
}
