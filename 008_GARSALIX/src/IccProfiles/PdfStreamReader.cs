/*
 * Wraps a PDF COS object as a disposable reader. It stores the source and starts not disposed,
 * with no memory buffer allocated yet.
 */
using System;
using System.IO;
using GARSALIX.Components.PDFEngine.PDFObjects;

namespace IccProfiles
{
	internal partial class PdfStreamReader : IDisposable
	{
		private bool disposed;
		private MemoryStream buffer;
		private PDFCosObject source;
		public PdfStreamReader(PDFCosObject source)
		{
			this.source = source;
			this.disposed = false;
		}
	}
}
