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

        /// <summary>
        /// The page's /MediaBox as [llx lly urx ury]; a page without one (none inherited either)
        /// gets US Letter, 612 x 792.
        /// </summary>
        internal double[] MediaBox
        {
            get
            {
                PDFArray box = this.pageDictionary.GetArray("/MediaBox", null);
                if (box == null || box.Count() < 4)
                {
                    return new double[] { 0.0, 0.0, 612.0, 792.0 };
                }
                return new double[] { box.GetNumber(0), box.GetNumber(1), box.GetNumber(2), box.GetNumber(3) };
            }
        }

        /// <summary>
        /// The page's /Rotate in degrees as written, 0 when absent.
        /// </summary>
        internal int Rotate
        {
            get
            {
                return this.pageDictionary.GetInt("/Rotate", 0);
            }
        }

        /// <summary>
        /// The page dictionary, with the entries it inherits from the page tree.
        /// </summary>
        internal PDFDictionary PageDictionary
        {
            get
            {
                return this.pageDictionary;
            }
        }

        public object Clone()
        {
            return new PageInfo(this.pageDictionary);
        }

        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }
            this.disposed = true;
            if (this.metafile != null)
            {
                this.metafile.Dispose();
                this.metafile = null;
            }
        }
    }
}
