/*
 * Holds the state of one document: a BinaryReader with an ownership flag, a disposed flag, an
 * event handler, the trailer and root objects with their indirect references, encryption data with
 * two file identifiers and a security handler, a start offset, an object count, an object table
 * and a list of pending objects. A new document starts with no objects counted, marked unencrypted
 * and with a freshly generated Guid as its id.
 */
using System;
using System.IO;

namespace Documents
{
	internal partial class PdfDocument : IDisposable
	{
		private Guid id;
		private BinaryReader reader;
		private bool disposed;
		private bool ownsReader;
		private EventHandler<Compander.DocumentEventArgs> documentEvent;
		private bool encrypted;
		private byte[] firstFileId;
		private byte[] secondFileId;
		private GARSALIX.Components.PDFEngine.PDFObjects.PDFIndirectReference encryptReference;
		private GARSALIX.Components.PDFEngine.PDFObjects.PDFCosObject encryptObject;
		private GARSALIX.Components.PDFEngine.PDFObjects.PDFObject trailer;
		private Encryption.SecurityHandler securityHandler;
		private int startXref;
		private int objectCount;
		private GARSALIX.Components.PDFEngine.PDFObjects.PDFIndirectReference rootReference;
		private GARSALIX.Components.PDFEngine.PDFObjects.PDFCosObject rootObject;
		/// <summary>
		/// Created at declaration, so the table exists before any constructor code runs.
		/// </summary>
		private System.Collections.Hashtable objectTable = new System.Collections.Hashtable();
		private System.Collections.Generic.List<GARSALIX.Components.PDFEngine.PDFObjects.PDFCosObject> pendingObjects = new System.Collections.Generic.List<GARSALIX.Components.PDFEngine.PDFObjects.PDFCosObject>();
		internal PdfDocument()
		{
			objectCount = 0;
			encrypted = false;
			id = System.Guid.NewGuid();
		}
	}
}
