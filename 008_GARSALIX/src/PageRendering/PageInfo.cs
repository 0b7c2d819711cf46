namespace PageRendering
{
    using GARSALIX.Components.PDFEngine.PDFObjects;
    using System;
    using System.Drawing.Imaging;

    internal partial class PageInfo : ICloneable, IDisposable
    {
        private bool disposed;
        private PDFDictionary pageDictionary;
        private Metafile metafile;

        /// <summary>
        /// Keeps the page dictionary it is given as is; nothing is read or copied here.
        /// </summary>
        internal PageInfo(PDFDictionary pageDictionary)
        {
            this.pageDictionary = pageDictionary;
        }
    }
}
