/*
 * Loads a PDF or FDF file into an in-memory object graph and writes such a graph back out as a new
 * PDF. Parse finds the cross-reference data (classic tables, xref streams, or a scan of the whole
 * file when those fail) and records each object's location in objectTable. It then sets up
 * decryption when the trailer has /Encrypt, loads the catalog and flattens the page tree into the
 * pages list. Objects are parsed on demand from reference text by ParseObjectInTable, which caches
 * dictionaries by object number so repeated and cyclic references share one instance. Save numbers
 * the reachable graph, then writes the objects, the xref table and the trailer in that order, each
 * pass keyed by one random ownerId.
 */
namespace Pdf.Core
{
    using GARSALIX.Components.PDFEngine.PDFObjects;
    using Pdf.Security;
    using PdfStreamFilters;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Holds the parse state for one document. The reader opened by Parse stays in use afterwards,
    /// because every later load seeks back into the file through it, so objects can be loaded only
    /// after Parse has run and before Dispose.
    /// </summary>
    internal class PdfDocument : IDisposable
    {
        /// <summary>
        /// Set fresh for every instance and exposed only through GetDocumentId; it is separate from
        /// fileId, which is what goes into the trailer /ID.
        /// </summary>
        private Guid documentId;
        /// <summary>
        /// Created by Parse over a BufferedInputStream and used by every later LoadReference,
        /// ReadObjectAt and xref read; none of the load methods work before Parse has set it.
        /// </summary>
        private BinaryReader reader;
        /// <summary>
        /// True only while Normalize handles the catalog's /Names entry; while it is set and
        /// includeEmbeddedFiles is false, the parse and resolve methods leave /EF entries as
        /// references, so embedded file data under the name tree is not loaded.
        /// </summary>
        private bool inNames;
        private bool includeEmbeddedFiles;
        /// <summary>
        /// Maps an object number, as an invariant-culture string, to object[4]: [0] a long location
        /// (positive is a file offset, negative is the negated number of the object stream holding
        /// it, zero means nothing to read), [1] the generation, [2] the parsed object once cached,
        /// [3] the index inside its object stream. Two extra keys share the table: "objectStreams",
        /// the decoded object streams by number, and "fileOffsets", a sorted long[] of known object
        /// and xref starts used to size reads.
        /// </summary>
        private Hashtable objectTable = new Hashtable();
        /// <summary>
        /// Leaf page objects in document order, filled by CollectPages during Parse; PageCount,
        /// GetPage, ExtractPage and the watermark all index into this list.
        /// </summary>
        private List<PdfIndirectObject> pages = new List<PdfIndirectObject>();
        private bool isOptimized;
        /// <summary>
        /// Password bytes given to Parse, replaced by each answer from a PasswordRequired handler
        /// before CreateSecurityManager is tried again.
        /// </summary>
        private byte[] userPassword;
        /// <summary>
        /// Raw bytes of the first /ID string when the file is encrypted, used when deriving the
        /// key; during Save it becomes the id written into the new trailer.
        /// </summary>
        private byte[] fileId;
        private PdfReference infoReference;
        private PdfIndirectObject infoObject;
        /// <summary>
        /// Either a PdfReference or a direct PdfDictionary taken from the trailer /Encrypt entry;
        /// when it is non-null, Parse must build a security manager before the catalog is loaded.
        /// </summary>
        private PdfObject encryptObject;
        /// <summary>
        /// The /Encrypt dictionary built during WriteObjects; WriteXref reads it to emit its entry
        /// first, matching its place as object 1.
        /// </summary>
        private PdfIndirectObject encryptDictionaryObject;
        /// <summary>
        /// Set by Parse for encrypted input and read by ParseObjectInTable and DecryptStringBytes,
        /// so it has to exist before any string or stream of the file is parsed.
        /// </summary>
        private PdfEncryptor securityManager;
        /// <summary>
        /// While parsing, the offset of the xref section to read next, moved along the /Prev chain
        /// by ProcessTrailer; after WriteXref, the position of the written xref that WriteTrailer
        /// puts after startxref.
        /// </summary>
        private long xrefOffset;
        private int xrefEntryCount;
        /// <summary>
        /// Keeps the first /Root found; trailers are read newest first along the /Prev chain, so
        /// the most recent one wins.
        /// </summary>
        private PdfReference rootReference;
        private PdfIndirectObject catalog;

        internal PdfDocument()
        {
            this.xrefEntryCount = 0;
            this.isOptimized = false;
            this.documentId = Guid.NewGuid();
        }

        internal Guid GetDocumentId()
        {
            return this.documentId;
        }

        /// <summary>
        /// Raised when CreateSecurityManager throws a PdfException during Parse; the handler either
        /// sets Password for another attempt or sets Cancel to make Parse return false. Without a
        /// handler the exception propagates out of Parse.
        /// </summary>
        public event EventHandler<PasswordEventArgs> PasswordRequired;

        internal PdfIndirectObject GetInfoObject()
        {
            return this.infoObject;
        }

        internal void SetInfoObject(PdfIndirectObject value)
        {
            this.infoObject = value;
        }

        internal PdfIndirectObject GetCatalog()
        {
            return this.catalog;
        }

        public int PageCount()
        {
            return this.pages.Count;
        }

        public PdfEncryptor SecurityManager
        {
            get
            {
                return this.securityManager;
            }
        }

        internal List<PdfIndirectObject> Pages
        {
            get
            {
                return this.pages;
            }
        }

        /// <summary>
        /// Drops the parsed graph; afterwards the table, catalog and page list are null, so the
        /// instance cannot be used for loading, saving or page access.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each cached object[] entry is emptied slot by slot, so its location and cached
                // object are dropped even if the array itself is still referenced elsewhere.
                foreach (DictionaryEntry entry in this.objectTable)
                {
                    if (entry.Value is object[])
                    {
                        object[] objArray = (object[]) entry.Value;
                        for (int i = 0; i < objArray.Length; i++)
                        {
                            objArray[i] = null;
                        }
                    }
                }
                this.objectTable.Clear();
                this.objectTable = null;
                this.infoObject = null;
                this.catalog.Release();
                this.catalog = null;
                this.pages.Clear();
                this.pages = null;
            }
        }

        /// <summary>
        /// Adds two lines of red text to every page without changing the page's existing content
        /// streams: those streams are wrapped between a stream holding q and one starting with Q,
        /// so any graphics state they leave behind is restored before the text is drawn.
        /// </summary>
        public void AddEvaluationWatermark()
        {
            // A single Courier font object is shared by all pages; every page's font resources
            // point at this same instance under the key /HelveticaEval.
            PdfIndirectObject font = new PdfIndirectObject();
            font.GetDictionary().SetName("/Type", "/Font");
            font.GetDictionary().SetName("/Subtype", "/Type1");
            font.GetDictionary().SetName("/BaseFont", "/Courier");
            font.GetDictionary().SetName("/Encoding", "/WinAnsiEncoding");
            for (int i = 0; i < this.pages.Count; i++)
            {
                PdfDictionary pageDictionary = this.pages[i].GetDictionary();
                // /Contents may hold a single stream object or an array; it is turned into an
                // array, keeping an existing stream object as its first element, so extra streams
                // can be put before and after it.
                PdfArray contents = pageDictionary["/Contents"] as PdfArray;
                if (contents == null)
                {
                    contents = new PdfArray();
                    PdfIndirectObject existing = pageDictionary["/Contents"] as PdfIndirectObject;
                    if (existing != null)
                    {
                        contents.Add(existing);
                    }
                    pageDictionary["/Contents"] = contents;
                }
                // The q operator saves the graphics state before the page's own content runs.
                PdfIndirectObject prefix = new PdfIndirectObject();
                prefix.SetStreamBytes(Encoding.ASCII.GetBytes(" q "));
                contents.Insert(0, prefix);
                // After Q restores that state, the text is drawn with fill color 1 0 0 (red) at
                // size 12, once with a text matrix placing it at x 15, y 10 and once at x 15, y
                // 700, in default page units.
                PdfIndirectObject suffix = new PdfIndirectObject();
                suffix.SetStreamBytes(Encoding.ASCII.GetBytes(" Q 1 0 0 rg BT 0 Tr /HelveticaEval 12 Tf 1 0 0 1 15 10 Tm (Created with PDFView4NET evaluation version) Tj 1 0 0 1 15 700 Tm (Created with PDFView4NET evaluation version) Tj ET "));
                contents.Add(suffix);
                // The font has to be registered in the page's own /Resources under the name the
                // text stream uses; missing dictionaries are created, and an existing
                // /HelveticaEval entry is overwritten.
                PdfDictionary resources = pageDictionary.GetDictionary("/Resources", null);
                if (resources == null)
                {
                    resources = new PdfDictionary();
                    pageDictionary["/Resources"] = resources;
                }
                PdfDictionary fonts = resources.GetDictionary("/Font", null);
                if (fonts == null)
                {
                    fonts = new PdfDictionary();
                    resources["/Font"] = fonts;
                }
                fonts["/HelveticaEval"] = font;
            }
        }

        /// <summary>
        /// Writes the whole document as a new file. Object numbers are laid out as 1 for the
        /// encryption dictionary when an encryptor is given, then the info object, then the catalog
        /// tree from nextNumber onward.
        /// </summary>
        public void Save(Stream stream, PdfEncryptor encryptor, byte[] id)
        {
            Random random = new Random();
            // ownerId, from 1 to 1000000, stamps this save pass; the three tree walks compare each
            // object's mark against it to tell whether the object has already been handled in this
            // pass.
            int ownerId = 1 + random.Next(0xf4240);
            int encryptNumber = 0;
            long infoNumber = 0L;
            long nextNumber = 1L;
            if (id == null)
            {
                id = this.GenerateFileId();
            }
            this.fileId = id;
            // The encryptor gets the id before InitializeEncryption, and WriteTrailer later writes
            // the same bytes as /ID.
            if (encryptor != null)
            {
                encryptor.FileId = id;
                encryptor.InitializeEncryption(null);
                encryptNumber = 1;
                nextNumber = 2L;
            }
            // Example: with an encryptor and an info object, encryptNumber is 1 and infoNumber is
            // 2; without an encryptor, infoNumber is 1. In both cases nextNumber becomes whatever
            // AssignNumber returns for the info object, and the catalog tree is numbered from
            // there.
            if (this.infoObject != null)
            {
                infoNumber += 1L;
                if (encryptNumber > 0)
                {
                    infoNumber += 1L;
                }
                nextNumber = this.infoObject.AssignNumber(ownerId, infoNumber);
            }
            // Field /Parent links to the AcroForm dictionary are taken off for the writing passes
            // and reattached at the end, so they are not part of what gets numbered and written.
            this.SetFieldParents(false);
            byte[] bytes = Encoding.ASCII.GetBytes("%PDF-1.5\n%€€€€\n");
            stream.Write(bytes, 0, bytes.Length);
            // The value returned by the numbering pass is used unchanged as the xref count and the
            // trailer /Size.
            long objectCount = this.WriteObjects(ownerId, stream, encryptor, (int) nextNumber);
            this.WriteXref(ownerId, stream, objectCount);
            this.WriteTrailer(stream, objectCount, encryptNumber, (int) infoNumber);
            this.SetFieldParents(true);
        }

        /// <summary>
        /// Writes the objects in the order the xref lists them: the encryption dictionary, passed a
        /// null encryptor because it has to be readable before any key can be derived, then the
        /// info object, then the catalog tree. It returns what AssignObjectNumbers returns.
        /// </summary>
        public long WriteObjects(int ownerId, Stream stream, PdfEncryptor encryptor, int firstNumber)
        {
            long number = 1L;
            if (encryptor != null)
            {
                this.encryptDictionaryObject = encryptor.BuildEncryptDictionary();
                this.encryptDictionaryObject.SetObjectNumber(number);
                this.encryptDictionaryObject.WriteObject(ownerId, null, stream, number);
                number += 1L;
            }
            if (this.infoObject != null)
            {
                this.infoObject.WriteObject(ownerId, encryptor, stream, number);
            }
            // Tree objects refer to each other by number, so the whole tree is numbered before the
            // first of its objects is written.
            number = this.AssignObjectNumbers(ownerId, this.catalog, (long) firstNumber);
            this.WriteObjectTree(this.catalog, ownerId, encryptor, stream, number);
            return number;
        }

        /// <summary>
        /// Starts with the single subsection "0 N" and the free entry for object 0, then emits one
        /// entry per object in the same order WriteObjects wrote them. The position recorded before
        /// the write is the value WriteTrailer puts after startxref.
        /// </summary>
        public void WriteXref(int ownerId, Stream stream, long objectCount)
        {
            string s = string.Format(CultureInfo.InvariantCulture, "xref\n0 {0}\n0000000000 65535 f \n", new object[] { objectCount });
            this.xrefOffset = (int) stream.Position;
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            stream.Write(bytes, 0, bytes.Length);
            if (this.encryptDictionaryObject != null)
            {
                this.encryptDictionaryObject.WriteXrefEntry(ownerId, stream);
            }
            if (this.infoObject != null)
            {
                this.infoObject.WriteXrefEntry(ownerId, stream);
            }
            this.WriteXrefEntries(this.catalog, ownerId, stream);
        }

        /// <summary>
        /// Fills six placeholders: {0} /Size, {1} the catalog's number for /Root, {2} the xref
        /// position for startxref, {3} the id as hex written twice in /ID, {4} and {5} the optional
        /// /Encrypt and /Info lines. With encryptNumber 1 and infoNumber 2 these lines read
        /// /Encrypt 1 0 R and /Info 2 0 R; a zero leaves its line out.
        /// </summary>
        public void WriteTrailer(Stream stream, long objectCount, int encryptNumber, int infoNumber)
        {
            string encryptEntry = "";
            string infoEntry = "";
            if (encryptNumber > 0)
            {
                encryptEntry = string.Format("/Encrypt {0} 0 R\n", encryptNumber);
            }
            if (infoNumber > 0)
            {
                infoEntry = string.Format("/Info {0} 0 R\n", infoNumber);
            }
            // Falls back to a fresh random id when neither Save nor the parse of an encrypted file
            // has set one, so /ID always has bytes to write.
            if (this.fileId == null)
            {
                this.fileId = this.GenerateFileId();
            }
            string idText = PdfConversions.ToHexString(this.fileId);
            string s = string.Format(CultureInfo.InvariantCulture, "trailer\n<<\n/Size {0}\n/Root {1} 0 R\n{4}{5}/ID [{3}{3}]\n>>\nstartxref\n{2}\n%%EOF", new object[] { objectCount, this.catalog.GetObjectNumber(), this.xrefOffset, idText, encryptEntry, infoEntry });
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Depth-first walk with an explicit stack, so deep object trees do not exhaust the call
        /// stack. An indirect object is numbered when popped and its dictionary is then explored;
        /// direct dictionaries and arrays are always pushed, while an indirect child is pushed only
        /// while its owner id differs from this pass's ownerId, so an object already stamped in
        /// this pass is not walked again.
        /// </summary>
        private long AssignObjectNumbers(int ownerId, PdfIndirectObject root, long nextNumber)
        {
            Stack<PdfObject> stack = new Stack<PdfObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                PdfObject item = stack.Pop();
                PdfIndirectObject indirect = item as PdfIndirectObject;
                if (indirect != null)
                {
                    nextNumber = indirect.AssignNumber(ownerId, nextNumber);
                    stack.Push(indirect.GetDictionary());
                }
                else
                {
                    PdfDictionary dictionary = item as PdfDictionary;
                    if (dictionary != null)
                    {
                        foreach (string key in dictionary.GetKeys())
                        {
                            PdfIndirectObject child = dictionary[key] as PdfIndirectObject;
                            if ((child != null) && (child.GetOwnerId() != ownerId))
                            {
                                stack.Push(child);
                            }
                            PdfDictionary childDictionary = dictionary[key] as PdfDictionary;
                            if (childDictionary != null)
                            {
                                stack.Push(childDictionary);
                            }
                            PdfArray childArray = dictionary[key] as PdfArray;
                            if (childArray != null)
                            {
                                stack.Push(childArray);
                            }
                        }
                    }
                    else
                    {
                        // Only indirect objects, dictionaries and arrays are ever pushed, so
                        // anything that is neither of the first two is an array.
                        PdfArray array = (PdfArray) item;
                        for (int i = 0; i < array.Count(); i++)
                        {
                            PdfIndirectObject child = array.GetItem(i) as PdfIndirectObject;
                            if ((child != null) && (child.GetOwnerId() != ownerId))
                            {
                                stack.Push(child);
                            }
                            PdfDictionary childDictionary = array.GetItem(i) as PdfDictionary;
                            if (childDictionary != null)
                            {
                                stack.Push(childDictionary);
                            }
                            PdfArray childArray = array.GetItem(i) as PdfArray;
                            if (childArray != null)
                            {
                                stack.Push(childArray);
                            }
                        }
                    }
                }
            }
            return nextNumber;
        }

        /// <summary>
        /// The same stack walk as AssignObjectNumbers, writing each indirect object as it is
        /// popped; here an indirect child is pushed only while HasObjectNumber(ownerId) is false
        /// for it. objectCount is handed to every WriteObject call.
        /// </summary>
        private void WriteObjectTree(PdfIndirectObject root, int ownerId, PdfEncryptor encryptor, Stream stream, long objectCount)
        {
            Stack<PdfObject> stack = new Stack<PdfObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                PdfObject item = stack.Pop();
                PdfIndirectObject indirect = item as PdfIndirectObject;
                if (indirect != null)
                {
                    indirect.WriteObject(ownerId, encryptor, stream, objectCount);
                    stack.Push(indirect.GetDictionary());
                }
                else
                {
                    PdfDictionary dictionary = item as PdfDictionary;
                    if (dictionary != null)
                    {
                        foreach (string key in dictionary.GetKeys())
                        {
                            PdfIndirectObject child = dictionary[key] as PdfIndirectObject;
                            if ((child != null) && !child.HasObjectNumber(ownerId))
                            {
                                stack.Push(child);
                            }
                            PdfDictionary childDictionary = dictionary[key] as PdfDictionary;
                            if (childDictionary != null)
                            {
                                stack.Push(childDictionary);
                            }
                            PdfArray childArray = dictionary[key] as PdfArray;
                            if (childArray != null)
                            {
                                stack.Push(childArray);
                            }
                        }
                    }
                    else
                    {
                        PdfArray array = (PdfArray) item;
                        for (int i = 0; i < array.Count(); i++)
                        {
                            PdfIndirectObject child = array.GetItem(i) as PdfIndirectObject;
                            if ((child != null) && !child.HasObjectNumber(ownerId))
                            {
                                stack.Push(child);
                            }
                            PdfDictionary childDictionary = array.GetItem(i) as PdfDictionary;
                            if (childDictionary != null)
                            {
                                stack.Push(childDictionary);
                            }
                            PdfArray childArray = array.GetItem(i) as PdfArray;
                            if (childArray != null)
                            {
                                stack.Push(childArray);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A third copy of the walk, emitting one xref entry per indirect object, guarded by
        /// HasGenerationNumber(ownerId). Entries appear in the order the walk reaches objects, so a
        /// change to any of the three walks has to be made to all of them.
        /// </summary>
        private void WriteXrefEntries(PdfIndirectObject root, int ownerId, Stream stream)
        {
            Stack<PdfObject> stack = new Stack<PdfObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                PdfObject item = stack.Pop();
                PdfIndirectObject indirect = item as PdfIndirectObject;
                if (indirect != null)
                {
                    indirect.WriteXrefEntry(ownerId, stream);
                    stack.Push(indirect.GetDictionary());
                }
                else
                {
                    PdfDictionary dictionary = item as PdfDictionary;
                    if (dictionary != null)
                    {
                        foreach (string key in dictionary.GetKeys())
                        {
                            PdfIndirectObject child = dictionary[key] as PdfIndirectObject;
                            if ((child != null) && !child.HasGenerationNumber(ownerId))
                            {
                                stack.Push(child);
                            }
                            PdfDictionary childDictionary = dictionary[key] as PdfDictionary;
                            if (childDictionary != null)
                            {
                                stack.Push(childDictionary);
                            }
                            PdfArray childArray = dictionary[key] as PdfArray;
                            if (childArray != null)
                            {
                                stack.Push(childArray);
                            }
                        }
                    }
                    else
                    {
                        PdfArray array = (PdfArray) item;
                        for (int i = 0; i < array.Count(); i++)
                        {
                            PdfIndirectObject child = array.GetItem(i) as PdfIndirectObject;
                            if ((child != null) && !child.HasGenerationNumber(ownerId))
                            {
                                stack.Push(child);
                            }
                            PdfDictionary childDictionary = array.GetItem(i) as PdfDictionary;
                            if (childDictionary != null)
                            {
                                stack.Push(childDictionary);
                            }
                            PdfArray childArray = array.GetItem(i) as PdfArray;
                            if (childArray != null)
                            {
                                stack.Push(childArray);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the catalog for use or saving. With resolveAll every reference in the catalog
        /// is replaced by its loaded object; otherwise a new catalog is built that always drops
        /// /Threads, drops /Names unless keepNames and /Outlines unless keepOutlines, and resolves
        /// what remains. Afterwards field /Parent links are set, and a /GoTo open action aimed at a
        /// page outside the page list loses its target.
        /// </summary>
        public void Normalize(bool resolveAll, bool keepNames, bool keepOutlines, bool includeEmbeddedFiles)
        {
            // Stored for the parse and resolve methods, which read it together with inNames
            // whenever they meet an /EF key.
            this.includeEmbeddedFiles = includeEmbeddedFiles;
            if (resolveAll)
            {
                this.ResolveDictionary(this.catalog.GetDictionary());
            }
            else
            {
                PdfDictionary newCatalog = new PdfDictionary();
                string[] keys = this.catalog.GetDictionary().GetKeys();
                foreach (string key in keys)
                {
                    // For a kept /Names entry, inNames stays set while that entry is loaded, so
                    // embedded file data under it is skipped unless includeEmbeddedFiles; it is
                    // cleared again once the key is done.
                    if (key == "/Names")
                    {
                        if (!keepNames)
                        {
                            continue;
                        }
                        this.inNames = true;
                    }
                    if ((key != "/Outlines") || keepOutlines)
                    {
                        if (key != "/Threads")
                        {
                            // A reference is loaded and then has its nested references resolved;
                            // if the load gives null the key is left out of the new catalog.
                            // Direct dictionaries and arrays are resolved in place and any other
                            // value is copied as it is.
                            PdfReference reference = this.catalog.GetDictionary()[key] as PdfReference;
                            if (reference != null)
                            {
                                PdfObject resolved = this.LoadResolved(reference, true);
                                if (resolved != null)
                                {
                                    newCatalog[key] = resolved;
                                }
                            }
                            else
                            {
                                PdfDictionary dictionary = this.catalog.GetDictionary()[key] as PdfDictionary;
                                if (dictionary != null)
                                {
                                    this.ResolveDictionary(dictionary);
                                    newCatalog[key] = dictionary;
                                }
                                else
                                {
                                    PdfArray array = this.catalog.GetDictionary()[key] as PdfArray;
                                    if (array != null)
                                    {
                                        this.ResolveArray(array);
                                        newCatalog[key] = array;
                                    }
                                    else
                                    {
                                        newCatalog[key] = this.catalog.GetDictionary()[key];
                                    }
                                }
                            }
                            if (this.inNames)
                            {
                                this.inNames = false;
                            }
                        }
                    }
                }
                // The new dictionary replaces the catalog's contents but the catalog stays the
                // same indirect object, so anything already pointing at it still does.
                this.catalog.SetDictionary(newCatalog);
            }
            this.SetFieldParents(true);
            // After Parse, /Pages /Kids is the flat list of leaf pages, so IndexOf tells whether
            // the /GoTo target is one of the document's pages; if not, the page slot of the
            // destination becomes null. Example: /D [p /Fit] with p missing from /Kids becomes
            // [null /Fit].
            PdfDictionary openAction = this.catalog.GetDictionary().GetDictionary("/OpenAction", null);
            if (openAction != null)
            {
                string actionType = openAction.GetString("/S", "");
                if (actionType == "/GoTo")
                {
                    PdfArray destination = openAction["/D"] as PdfArray;
                    if ((destination != null) && (destination.Count() > 0))
                    {
                        PdfIndirectObject targetPage = destination[0] as PdfIndirectObject;
                        if (targetPage != null)
                        {
                            PdfDictionary pagesDictionary = this.catalog.GetDictionary().GetDictionary("/Pages", null);
                            PdfArray kids = pagesDictionary["/Kids"] as PdfArray;
                            if (kids.IndexOf(targetPage) == -1)
                            {
                                destination[0] = new PdfNull();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With attach true, each entry of /AcroForm /Fields that is an indirect object gets
        /// /Parent set to the AcroForm dictionary; with false that key is removed from them. Save
        /// removes the links before writing and reattaches them afterwards, and Normalize attaches
        /// them.
        /// </summary>
        private void SetFieldParents(bool attach)
        {
            PdfDictionary acroForm = this.catalog.GetDictionary().GetDictionary("/AcroForm", null);
            if (acroForm != null)
            {
                PdfArray fields = acroForm["/Fields"] as PdfArray;
                if (fields != null)
                {
                    for (int i = 0; i < fields.Count(); i++)
                    {
                        PdfIndirectObject field = fields[i] as PdfIndirectObject;
                        if (field != null)
                        {
                            if (attach)
                            {
                                field.GetDictionary().SetDictionary("/Parent", acroForm);
                            }
                            else
                            {
                                field.GetDictionary().Remove("/Parent");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads a document in a fixed order: header, cross-reference data, security manager,
        /// catalog, page tree, then the FDF entry and info. Decryption has to be set up before the
        /// catalog is loaded because ParseObjectInTable decrypts strings and streams while parsing
        /// them. Returns false only when a PasswordRequired handler cancels; unreadable
        /// cross-reference data throws.
        /// </summary>
        public bool Parse(Stream stream, byte[] password)
        {
            this.userPassword = password;
            stream = new BufferedInputStream(stream);
            // ASCII encoding makes PeekChar in ReadToken and ReadLine read exactly one byte per
            // character.
            this.reader = new BinaryReader(stream, Encoding.ASCII);
            this.reader.BaseStream.Seek(0L, SeekOrigin.Begin);
            string str = this.ReadLine(this.reader);
            bool flag = false;
            // Leading blank lines are skipped; each following line is trimmed of control
            // characters and spaces, so a header preceded by such bytes still ends this loop.
            while (str == "")
            {
                str = this.ReadLine(this.reader).Trim(new char[] { 
                '\0', '\x0001', '\x0002', '\x0003', '\x0004', '\x0005', '\x0006', '\a', '\b', '\t', '\n', '\v', '\f', '\r', '\x000e', '\x000f', 
                '\x0010', '\x0011', '\x0012', '\x0013', '\x0014', '\x0015', '\x0016', '\x0017', '\x0018', '\x0019', '\x001a', '\x001b', '\x001c', '\x001d', 
                '\x001e', '\x001f', ' '
             });
            }
            while (str != null)
            {
                // Comment lines before the header are passed over; the first line that is neither
                // a comment nor a header ends the search, and a header containing %FDF- marks the
                // input as FDF. The second prefix is a UTF-8 byte-order mark as ReadLine's
                // windows-1252 decoding renders it.
                if ((!str.StartsWith("%") && !str.StartsWith("ï»¿%")) && ((str.IndexOf("%PDF-") == -1) && (str.IndexOf("%FDF-") == -1)))
                {
                    break;
                }
                if ((str.IndexOf("%PDF-") != -1) || (str.IndexOf("%FDF-") != -1))
                {
                    flag = str.IndexOf("%FDF-") != -1;
                    break;
                }
                str = this.ReadLine(this.reader);
            }
            // GetObjectStreamBytes casts this entry without a null check, so it is created before
            // any object can be loaded.
            this.objectTable["objectStreams"] = new Hashtable();
            // Classic tables and xref streams are tried first; if they fail or look inconsistent,
            // the whole file is scanned for objects, and loading stops only if that scan also
            // finds no trailer.
            if (!this.ReadXrefTables() && !this.RebuildXref())
            {
                throw new StreamFilterException("PDF stream is damaged and it could not be loaded.");
            }
            if (this.encryptObject != null)
            {
                // Retries until the password works or the handler cancels: each failure raises
                // PasswordRequired, stores the new password and tries again. Exceptions that are
                // not a PdfException propagate at once.
                while (true)
                {
                    try
                    {
                        this.securityManager = this.CreateSecurityManager(this.encryptObject, this.fileId);
                    }
                    catch (PdfException)
                    {
                        if (this.PasswordRequired == null)
                        {
                            throw;
                        }
                        PasswordEventArgs e = new PasswordEventArgs();
                        this.PasswordRequired(this, e);
                        if (!e.Cancel)
                        {
                            this.userPassword = e.Password;
                        }
                        else
                        {
                            return false;
                        }
                        continue;
                    }
                    break;
                }
            }
            if (this.rootReference != null)
            {
                this.catalog = this.LoadReferenceInTable(this.rootReference, false, this.objectTable) as PdfIndirectObject;
            }
            // The page tree is flattened: /Pages is replaced by the loaded root node, whose /Kids
            // becomes the leaf pages in order and whose /Count is their number; each page gets
            // that root as /Parent and loses any /ID entry. Example: root -> [A -> [p1 p2], p3]
            // ends as root -> [p1 p2 p3] with /Count 3.
            PdfReference pagesReference = this.catalog.GetDictionary()["/Pages"] as PdfReference;
            if (pagesReference != null)
            {
                PdfIndirectObject pagesRoot = this.LoadPageTree(pagesReference, null);
                this.CollectPages(pagesRoot);
                this.catalog.GetDictionary()["/Pages"] = pagesRoot;
                pagesRoot.GetDictionary().SetInt("/Count", this.pages.Count);
                pagesRoot.GetDictionary().SetName("/Type", "/Pages");
                PdfArray kids = new PdfArray();
                for (int i = 0; i < this.pages.Count; i++)
                {
                    this.pages[i].GetDictionary().Remove("/ID");
                    kids.Add(this.pages[i]);
                    this.pages[i].GetDictionary()["/Parent"] = pagesRoot;
                }
                pagesRoot.GetDictionary()["/Kids"] = kids;
            }
            // For FDF input the catalog's /FDF entry is loaded with its references resolved.
            if (flag)
            {
                this.ResolveEntry(this.catalog.GetDictionary(), "/FDF");
            }
            // The info dictionary is loaded resolved and kept as an indirect object so Save can
            // number and write it.
            if (this.infoReference != null)
            {
                this.infoObject = this.LoadReferenceInTable(this.infoReference, true, this.objectTable) as PdfIndirectObject;
            }
            return true;
        }

        /// <summary>
        /// Parses the referenced object without resolution and, when resolve is true, replaces its
        /// nested references through the stack-based ResolveReferences rather than the recursive
        /// parser.
        /// </summary>
        private PdfObject LoadResolved(PdfReference reference, bool resolve)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(reference.ToString());
            return this.ParseResolved(bytes, reference.GetObjectId(), reference.GetSeqNo(), resolve);
        }

        /// <summary>
        /// Only dictionaries, direct or inside an indirect object, and arrays get their references
        /// handled; other results come back as parsed. For an array, top-level references are
        /// loaded with the resolve flag passed on and dictionary elements go through
        /// ResolveReferences, while nested arrays are left untouched.
        /// </summary>
        private PdfObject ParseResolved(byte[] data, long objectNumber, long generation, bool resolve)
        {
            PdfObject pdfobject = this.ParseObject(data, objectNumber, generation, false);
            if ((pdfobject is PdfDictionary) || (pdfobject is PdfIndirectObject))
            {
                PdfDictionary pdfdictionary = pdfobject as PdfDictionary;
                if (pdfdictionary == null)
                {
                    pdfdictionary = ((PdfIndirectObject) pdfobject).GetDictionary();
                }
                this.ResolveReferences(pdfdictionary, resolve);
            }
            if (pdfobject is PdfArray)
            {
                PdfArray pdfarray = (PdfArray) pdfobject;
                for (int i = 0; i < pdfarray.Count(); i++)
                {
                    PdfReference reference = pdfarray.GetItem(i) as PdfReference;
                    if (reference != null)
                    {
                        PdfObject loaded = this.LoadReference(reference, resolve);
                        if (loaded != null)
                        {
                            pdfarray[i] = loaded;
                        }
                    }
                    PdfDictionary dictionary = pdfarray.GetItem(i) as PdfDictionary;
                    if (dictionary != null)
                    {
                        this.ResolveReferences(dictionary, resolve);
                    }
                }
            }
            return pdfobject;
        }

        /// <summary>
        /// Stack-based walk over a dictionary and everything it contains. With resolve true, each
        /// reference is loaded without resolution and put in place of the reference, and if the
        /// loaded value is a dictionary or an indirect object its dictionary is pushed, so
        /// references are followed level by level without deep recursion. With resolve false the
        /// walk changes nothing.
        /// </summary>
        private void ResolveReferences(PdfDictionary root, bool resolve)
        {
            Stack<PdfObject> stack = new Stack<PdfObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                PdfObject item = stack.Pop();
                PdfDictionary dictionary = item as PdfDictionary;
                if (dictionary != null)
                {
                    foreach (string key in dictionary.GetKeys())
                    {
                        PdfReference reference = dictionary[key] as PdfReference;
                        if (reference != null)
                        {
                            if (resolve)
                            {
                                PdfObject loaded = this.LoadReference(reference, false);
                                if ((loaded is PdfDictionary) || (loaded is PdfIndirectObject))
                                {
                                    PdfDictionary loadedDictionary = loaded as PdfDictionary;
                                    if (loadedDictionary == null)
                                    {
                                        loadedDictionary = ((PdfIndirectObject) loaded).GetDictionary();
                                    }
                                    stack.Push(loadedDictionary);
                                }
                                dictionary[key] = loaded;
                            }
                        }
                        // This lookup runs after any replacement above, so a freshly loaded direct
                        // dictionary or array is pushed here; indirect objects are reached only
                        // through the push above.
                        PdfDictionary childDictionary = dictionary[key] as PdfDictionary;
                        if (childDictionary != null)
                        {
                            stack.Push(childDictionary);
                        }
                        PdfArray childArray = dictionary[key] as PdfArray;
                        if (childArray != null)
                        {
                            stack.Push(childArray);
                        }
                    }
                }
                else
                {
                    PdfArray array = (PdfArray) item;
                    for (int i = 0; i < array.Count(); i++)
                    {
                        PdfReference reference = array.GetItem(i) as PdfReference;
                        if (reference != null)
                        {
                            if (resolve)
                            {
                                PdfObject loaded = this.LoadReference(reference, false);
                                if ((loaded is PdfDictionary) || (loaded is PdfIndirectObject))
                                {
                                    PdfDictionary loadedDictionary = loaded as PdfDictionary;
                                    if (loadedDictionary == null)
                                    {
                                        loadedDictionary = ((PdfIndirectObject) loaded).GetDictionary();
                                    }
                                    stack.Push(loadedDictionary);
                                }
                                if (loaded != null)
                                {
                                    array[i] = loaded;
                                }
                            }
                        }
                        PdfDictionary childDictionary = array.GetItem(i) as PdfDictionary;
                        if (childDictionary != null)
                        {
                            stack.Push(childDictionary);
                        }
                        PdfArray childArray = array.GetItem(i) as PdfArray;
                        if (childArray != null)
                        {
                            stack.Push(childArray);
                        }
                    }
                }
            }
        }

        internal PdfObject LoadReference(PdfReference reference, bool resolve)
        {
            return this.LoadReferenceInTable(reference, resolve, this.objectTable);
        }

        /// <summary>
        /// The reference is turned back into its text form, which ParseObjectInTable recognizes as
        /// a reference and looks up by number.
        /// </summary>
        internal PdfObject LoadReferenceInTable(PdfReference reference, bool resolve, Hashtable table)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(reference.ToString());
            return this.ParseObjectInTable(bytes, reference.GetObjectId(), reference.GetSeqNo(), resolve, table);
        }

        internal PdfObject ParseObject(byte[] data, long objectNumber, long generation, bool resolve)
        {
            return this.ParseObjectInTable(data, objectNumber, generation, resolve, this.objectTable);
        }

        /// <summary>
        /// Turns bytes into a PdfObject. Reference text is answered from the cache in table or
        /// replaced by the object's bytes read from the file or an object stream; the bytes are
        /// then dispatched on their token kind. objectNumber and generation belong to the enclosing
        /// indirect object and are passed down to every nested value because strings are decrypted
        /// with them. When resolve is true nested references are parsed recursively; otherwise they
        /// stay PdfReference values.
        /// </summary>
        internal PdfObject ParseObjectInTable(byte[] data, long objectNumber, long generation, bool resolve, Hashtable table)
        {
            int refObjectNumber = -1;
            int refGeneration = -1;
            PdfObject result = null;
            byte[] source = data;
            int startIndex = 0;
            // Leading whitespace and, after it, a comment up to the first CR or LF are stepped
            // over, so bytes read from an object's line start can still begin with a token. If the
            // comment runs to the end of the data, the data is kept as it is.
            while (startIndex < source.Length)
            {
                if (!ByteIntReader.IsWhitespace(source[startIndex]))
                {
                    break;
                }
                startIndex++;
            }
            byte[] trimmed;
            if ((startIndex < source.Length) && (source[startIndex] == 0x25))
            {
                while (startIndex < source.Length)
                {
                    if (source[startIndex] == 13)
                    {
                        break;
                    }
                    if (source[startIndex] == 10)
                    {
                        break;
                    }
                    startIndex++;
                }
                if (startIndex < source.Length)
                {
                    trimmed = new byte[source.Length - startIndex];
                    Array.Copy(source, startIndex, trimmed, 0, trimmed.Length);
                    source = trimmed;
                }
            }
            // For a reference, a cached object for its number is returned at once, which gives
            // repeated and cyclic references the same instance. Otherwise the object's own bytes
            // replace the reference text, and the reference numbers are kept for the dictionary
            // case below.
            if (ByteIntReader.IsReference(source))
            {
                result = this.GetCachedObject(source, table);
                if (result != null)
                {
                    return result;
                }
                ByteIntReader.ParseReference(data, out refObjectNumber, out refGeneration);
                source = this.ReadObjectBytes(data);
            }
            PdfTokenKind kind = ByteIntReader.GetTokenKind(source);
            // A full "N G obj ... endobj" body: when the body is a dictionary the result is a
            // PdfIndirectObject, carrying stream data if /Length is positive; any other body is
            // parsed as a plain value with the caller's numbers.
            if (kind == PdfTokenKind.IndirectObject)
            {
                byte[] body = ByteIntReader.GetObjectBody(source);
                if (body == null)
                {
                    return null;
                }
                kind = ByteIntReader.GetTokenKind(body);
                if (kind == PdfTokenKind.Dictionary)
                {
                    int position;
                    PdfIndirectObject streamObject = new PdfIndirectObject();
                    // The new object is cached before its dictionary is parsed, so a reference
                    // back to it from inside its own entries finds this instance instead of
                    // parsing the object again.
                    this.CacheObject(source, streamObject, table);
                    streamObject.SetRefObjectId(ByteIntReader.ReadFirstNumber(source, out position));
                    streamObject.SetRefSeqNo(ByteIntReader.ReadInt(source, position, out position));
                    streamObject.SetDictionary(this.ParseObjectInTable(body, streamObject.GetRefObjectId(), streamObject.GetRefSeqNo(), resolve, table) as PdfDictionary);
                    // /Length may be a direct number or a reference that is loaded here; a
                    // missing, non-numeric or zero length leaves the object without stream bytes.
                    if (streamObject.GetDictionary()["/Length"] != null)
                    {
                        PdfNumber length = streamObject.GetDictionary()["/Length"] as PdfNumber;
                        if (length == null)
                        {
                            PdfReference lengthReference = streamObject.GetDictionary()["/Length"] as PdfReference;
                            if (lengthReference != null)
                            {
                                length = this.LoadReference(lengthReference, true) as PdfNumber;
                            }
                        }
                        if ((length != null) && (length.Value > 0.0))
                        {
                            streamObject.SetStreamBytes(ByteIntReader.GetStreamData(source, (int) length.Value));
                            // Stream bytes are decrypted with this object's own number and
                            // generation; a /Metadata stream is left as read when the encryption
                            // dictionary says metadata is not encrypted.
                            PdfEncryptor encryptor = this.securityManager;
                            if (encryptor != null)
                            {
                                string type = streamObject.GetDictionary().GetString("/Type", "");
                                if ((type == "/Metadata") && !encryptor.EncryptMetadata)
                                {
                                    encryptor = null;
                                }
                            }
                            streamObject.SetStreamBytes(StreamFilters.ApplyCryptHandlerReverse(encryptor, (int) streamObject.GetRefObjectId(), (int) streamObject.GetRefSeqNo(), streamObject.GetStreamBytes()));
                        }
                    }
                    result = streamObject;
                    return result;
                }
                return this.ParseObjectInTable(body, objectNumber, generation, resolve, table);
            }
            switch (kind)
            {
                case PdfTokenKind.Null:
                    result = new PdfNull();
                    return result;

                case PdfTokenKind.Name:
                {
                    string name = Encoding.ASCII.GetString(source);
                    result = new PdfName(name);
                    return result;
                }
                // Number text is parsed with the invariant culture; when parsing fails TryParse
                // leaves 0, so "12.5" gives 12.5 and malformed text gives 0 rather than an error.
                case PdfTokenKind.Number:
                {
                    string s = Encoding.ASCII.GetString(source);
                    double value = 0.0;
                    double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
                    result = new PdfNumber(value);
                    return result;
                }
                // String bytes are decrypted with the enclosing object's number and generation;
                // the decrypted raw bytes are kept next to the converted text, and ProcessTrailer
                // later reads those raw bytes for /ID.
                case PdfTokenKind.String:
                {
                    byte[] bytes = this.DecryptStringBytes(source, "", (int) objectNumber, (int) generation);
                    result = new PdfString(PdfConversions.BytesToString(bytes));
                    ((PdfString) result).SetRawBytes(bytes);
                    return result;
                }
                // Only the exact text true gives a true value; anything else tagged Boolean
                // becomes false.
                case PdfTokenKind.Boolean:
                    result = new PdfBoolean(Encoding.ASCII.GetString(source) == "true");
                    return result;

                // Elements that parse to null are dropped, so the array can come out shorter than
                // its source; references are parsed in place when resolving and otherwise kept as
                // PdfReference values.
                case PdfTokenKind.Array:
                {
                    ArrayList parts = ByteIntReader.SplitArray(source);
                    List<PdfObject> items = new List<PdfObject>();
                    for (int i = 0; i < parts.Count; i++)
                    {
                        byte[] part = (byte[]) parts[i];
                        if (ByteIntReader.IsReference(part))
                        {
                            int partNumber;
                            int partGeneration;
                            ByteIntReader.ParseReference(part, out partNumber, out partGeneration);
                            if (resolve)
                            {
                                PdfObject loaded = this.ParseObjectInTable(part, (long) partNumber, (long) partGeneration, resolve, table);
                                if (loaded != null)
                                {
                                    items.Add(loaded);
                                }
                            }
                            else
                            {
                                items.Add(new PdfReference(partNumber, partGeneration));
                            }
                        }
                        else
                        {
                            PdfObject parsed = this.ParseObjectInTable(part, objectNumber, generation, resolve, table);
                            if (parsed != null)
                            {
                                items.Add(parsed);
                            }
                        }
                    }
                    result = new PdfArray(items);
                    return result;
                }
                // A dictionary reached through reference text, with refObjectNumber set above, is
                // wrapped in a new indirect object and cached under that number before its entries
                // are parsed, which gives dictionary bytes read without an obj wrapper their
                // indirect object.
                case PdfTokenKind.Dictionary:
                {
                    PdfIndirectObject indirect = null;
                    Hashtable entries = new Hashtable();
                    result = new PdfDictionary(entries);
                    if (refObjectNumber > 0)
                    {
                        indirect = new PdfIndirectObject(result as PdfDictionary);
                        indirect.SetRefObjectId(refObjectNumber);
                        indirect.SetRefSeqNo(refGeneration);
                        this.CacheObject(data, indirect, table);
                    }
                    PdfCache rawEntries = ByteIntReader.ParseDictionaryEntries(source, null);
                    // resolveAll keeps the caller's choice; resolve is recomputed for each key, so
                    // an /EF entry inside /Names stays a reference when embedded files are
                    // excluded without affecting the keys after it.
                    bool resolveAll = resolve;
                    foreach (DictionaryEntry entry in rawEntries.GetEntries())
                    {
                        string key = (string) entry.Key;
                        if ((key == "/EF") && (this.inNames && !this.includeEmbeddedFiles))
                        {
                            resolve = false;
                        }
                        else
                        {
                            resolve = resolveAll;
                        }
                        byte[] part = (byte[]) entry.Value;
                        PdfObject value = null;
                        if (ByteIntReader.IsReference(part))
                        {
                            int partNumber;
                            int partGeneration;
                            ByteIntReader.ParseReference(part, out partNumber, out partGeneration);
                            if (resolve)
                            {
                                value = this.ParseObjectInTable(part, (long) partNumber, (long) partGeneration, resolve, table);
                            }
                            else
                            {
                                value = new PdfReference(partNumber, partGeneration);
                            }
                        }
                        else
                        {
                            value = this.ParseObjectInTable(part, objectNumber, generation, resolve, table);
                        }
                        // Keys are stored with #xx name escapes decoded, and entries whose value
                        // parses to null are left out of the dictionary.
                        if (value != null)
                        {
                            key = StreamFilters.DecodeNameEscapes(key);
                            entries[key] = value;
                        }
                    }
                    if (indirect != null)
                    {
                        result = indirect;
                    }
                    return result;
                }
                // Token kinds not handled above give null, which the array and dictionary cases
                // drop.
                default:
                    return result;
            }
        }

        /// <summary>
        /// Resolves one entry of a dictionary: a reference is replaced by its fully resolved
        /// object, an array has its top-level references replaced, and a direct dictionary is
        /// resolved in place. A reference whose load gives null is left as it was.
        /// </summary>
        internal void ResolveEntry(PdfDictionary dictionary, string key)
        {
            PdfObject value = dictionary[key];
            if (value != null)
            {
                PdfReference reference = value as PdfReference;
                if (reference != null)
                {
                    PdfObject loaded = this.LoadReferenceInTable(reference, true, this.objectTable);
                    if (loaded != null)
                    {
                        dictionary[key] = loaded;
                    }
                }
                else
                {
                    PdfArray array = value as PdfArray;
                    if (array != null)
                    {
                        for (int i = 0; i < array.Count(); i++)
                        {
                            reference = array[i] as PdfReference;
                            if (reference != null)
                            {
                                PdfObject loaded = this.LoadReferenceInTable(reference, true, this.objectTable);
                                if (loaded != null)
                                {
                                    array[i] = loaded;
                                }
                            }
                        }
                    }
                    else
                    {
                        PdfDictionary child = value as PdfDictionary;
                        if (child != null)
                        {
                            this.ResolveDictionary(child);
                        }
                    }
                    dictionary[key] = value;
                }
            }
        }

        /// <summary>
        /// Recursively replaces every reference in a dictionary tree. References go through
        /// LoadResolved, which resolves their contents with the stack walk; arrays and direct
        /// dictionaries recurse. An /EF reference under /Names is loaded but its contents are not
        /// resolved when embedded files are excluded.
        /// </summary>
        private void ResolveDictionary(PdfDictionary dictionary)
        {
            bool resolve = true;
            foreach (string key in dictionary.GetKeys())
            {
                if ((key == "/EF") && (this.inNames && !this.includeEmbeddedFiles))
                {
                    resolve = false;
                }
                else
                {
                    resolve = true;
                }
                PdfReference reference = dictionary[key] as PdfReference;
                if (reference != null)
                {
                    PdfObject loaded = this.LoadResolved(reference, resolve);
                    if (loaded != null)
                    {
                        dictionary[key] = loaded;
                    }
                }
                else
                {
                    PdfArray array = dictionary[key] as PdfArray;
                    if (array != null)
                    {
                        this.ResolveArray(array);
                    }
                    else
                    {
                        PdfDictionary child = dictionary[key] as PdfDictionary;
                        if (child != null)
                        {
                            this.ResolveDictionary(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks from the end so that RemoveAt on a failed reference does not shift elements not
        /// yet visited. Example: in [r1 r2 r3] with r2 failing, r3 is handled first, then r2 is
        /// removed and r1 is still at index 0.
        /// </summary>
        private void ResolveArray(PdfArray array)
        {
            for (int i = array.Count() - 1; i >= 0; i--)
            {
                PdfReference reference = array[i] as PdfReference;
                if (reference != null)
                {
                    PdfObject loaded = this.LoadReferenceInTable(reference, true, this.objectTable);
                    if (loaded != null)
                    {
                        array[i] = loaded;
                    }
                    else
                    {
                        array.RemoveAt(i);
                    }
                }
                else
                {
                    PdfDictionary dictionary = array[i] as PdfDictionary;
                    if (dictionary != null)
                    {
                        this.ResolveDictionary(dictionary);
                    }
                    else
                    {
                        PdfArray child = array[i] as PdfArray;
                        if (child != null)
                        {
                            this.ResolveArray(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolution used by ExtractPage, caching into the supplied table instead of the document
        /// cache, so references loaded here produce new instances rather than the document's shared
        /// ones. When isPage is true, a page's /Annots is loaded without resolution and each
        /// annotation is then cleaned up by ResolvePageArray.
        /// </summary>
        private void ResolvePageDictionary(PdfDictionary dictionary, Hashtable table, bool isPage)
        {
            bool resolve = true;
            string[] keys = dictionary.GetKeys();
            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                if ((key == "/EF") && (this.inNames && !this.includeEmbeddedFiles))
                {
                    resolve = false;
                }
                else
                {
                    resolve = true;
                }
                PdfReference reference = dictionary[key] as PdfReference;
                if (reference != null)
                {
                    if (isPage && (key == "/Annots"))
                    {
                        resolve = false;
                    }
                    PdfObject loaded = this.LoadReferenceInTable(reference, resolve, table);
                    if (loaded != null)
                    {
                        dictionary[key] = loaded;
                    }
                    // For a page's /Annots reference, the loaded array has replaced the reference
                    // and i is stepped back, so the same key is visited again and now takes the
                    // array branch with isAnnots set.
                    if ((isPage && (key == "/Annots")) && (loaded != null))
                    {
                        i--;
                    }
                }
                else
                {
                    PdfArray array = dictionary[key] as PdfArray;
                    if (array != null)
                    {
                        bool isAnnots = false;
                        if (isPage && (key == "/Annots"))
                        {
                            isAnnots = true;
                        }
                        for (int j = 0; j < array.Count(); j++)
                        {
                            this.ResolvePageArray(array, table, isAnnots);
                        }
                    }
                    else
                    {
                        PdfDictionary child = dictionary[key] as PdfDictionary;
                        if (child != null)
                        {
                            this.ResolvePageDictionary(child, table, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With isAnnots, each annotation is loaded without resolution and then loses /P, /A, /D
        /// and /Parent, which still hold references at that point, so their targets are neither
        /// loaded nor carried along; only its /AP reference is loaded resolved. Otherwise
        /// references are loaded resolved and nested dictionaries and arrays are handled
        /// recursively with isAnnots off.
        /// </summary>
        private void ResolvePageArray(PdfArray array, Hashtable table, bool isAnnots)
        {
            for (int i = 0; i < array.Count(); i++)
            {
                PdfReference reference = array[i] as PdfReference;
                if (reference != null)
                {
                    PdfObject loaded = this.LoadReferenceInTable(reference, !isAnnots, table);
                    if (loaded != null)
                    {
                        array[i] = loaded;
                    }
                    if (isAnnots)
                    {
                        PdfIndirectObject annotation = loaded as PdfIndirectObject;
                        if (annotation != null)
                        {
                            annotation.GetDictionary().Remove("/P");
                            annotation.GetDictionary().Remove("/A");
                            annotation.GetDictionary().Remove("/D");
                            annotation.GetDictionary().Remove("/Parent");
                            PdfReference appearance = annotation.GetDictionary()["/AP"] as PdfReference;
                            if (appearance != null)
                            {
                                loaded = this.LoadReferenceInTable(appearance, true, table);
                                if (loaded != null)
                                {
                                    annotation.GetDictionary()["/AP"] = loaded;
                                }
                            }
                        }
                    }
                }
                else
                {
                    PdfDictionary dictionary = array[i] as PdfDictionary;
                    if (dictionary != null)
                    {
                        this.ResolvePageDictionary(dictionary, table, false);
                    }
                    else
                    {
                        PdfArray child = array[i] as PdfArray;
                        if (child != null)
                        {
                            this.ResolvePageArray(child, table, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up slot 2 of the table entry for the number in the reference text; a missing entry
        /// or an empty slot gives null, which makes the caller read and parse the object.
        /// </summary>
        private PdfObject GetCachedObject(byte[] data, Hashtable table)
        {
            int number = ByteIntReader.GetObjectNumber(data);
            string key = number.ToString(CultureInfo.InvariantCulture);
            object[] entry = (object[]) table[key];
            PdfObject cached = (entry != null) ? (entry[2] as PdfObject) : null;
            if (cached == null)
            {
                return null;
            }
            return cached;
        }

        /// <summary>
        /// Creates the entry when the number is not yet in the table, as happens with the fresh
        /// table used by ExtractPage, and stores the object in slot 2 without touching the location
        /// slots.
        /// </summary>
        private void CacheObject(byte[] data, PdfObject value, Hashtable table)
        {
            int number = ByteIntReader.GetObjectNumber(data);
            string key = number.ToString(CultureInfo.InvariantCulture);
            object[] entry = (object[]) table[key];
            if (entry == null)
            {
                entry = new object[4];
                table[key] = entry;
            }
            entry[2] = value;
        }

        /// <summary>
        /// Drops the first byte of the string token and decrypts the rest with the object's number
        /// and generation. Decryption is skipped when the object's table entry has a location of
        /// zero or less, as for objects held in an object stream; a number with no entry is
        /// decrypted.
        /// </summary>
        private byte[] DecryptStringBytes(byte[] data, string text, int objectNumber, int generation)
        {
            if (data == null)
            {
                return PdfConversions.StringToBytes(text);
            }
            bool decrypt = true;
            object[] entry = (object[]) this.objectTable[objectNumber.ToString(CultureInfo.InvariantCulture)];
            if ((entry != null) && (entry[0] != null))
            {
                decrypt = ((long) entry[0]) > 0L;
            }
            byte[] bytes = new byte[data.Length - 1];
            Array.Copy(data, 1, bytes, 0, bytes.Length);
            if (decrypt)
            {
                bytes = StreamFilters.ApplyCryptHandlerReverse(this.securityManager, objectNumber, generation, bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Returns the bytes of object index within object stream streamNumber. The stream is
        /// loaded, decoded with its /Filter and split into segments once; the ByteSegmentTable is
        /// kept under "objectStreams" so later objects from the same stream reuse it.
        /// </summary>
        public byte[] GetObjectStreamBytes(long streamNumber, int index)
        {
            ByteSegmentTable segments = null;
            Hashtable objectStreams = (Hashtable) this.objectTable["objectStreams"];
            if (objectStreams[streamNumber.ToString(CultureInfo.InvariantCulture)] == null)
            {
                string reference = streamNumber + " 0 R";
                PdfIndirectObject streamObject = this.ParseObjectInTable(Encoding.ASCII.GetBytes(reference), streamNumber, 0L, true, this.objectTable) as PdfIndirectObject;
                byte[] source = this.ReadObjectBytes(Encoding.ASCII.GetBytes(reference));
                byte[] body = ByteIntReader.GetObjectBody(source);
                ByteIntReader.ParseDictionaryEntries(body, null);
                segments = new ByteSegmentTable();
                streamObject.GetDictionary().GetInt("/Length", 0);
                segments.SetEncodingName(streamObject.GetDictionary().GetString("/Filter", ""));
                int segmentCount = streamObject.GetDictionary().GetInt("/N", -1);
                int dataOffset = streamObject.GetDictionary().GetInt("/First", -1);
                byte[] streamData = StreamFilters.ApplyFilters(streamObject.GetStreamBytes(), segments.GetEncodingName());
                // Rejects counts the decoded data cannot hold: /N may not exceed /First and /First
                // may not lie past the data. Example: /N 3 /First 18 over 200 bytes passes, while
                // /N 30 /First 18 or /First 250 throws; with /First missing (-1) any positive /N
                // fails.
                if ((dataOffset > streamData.Length) || (segmentCount > Math.Max(dataOffset, 0)))
                {
                    throw new StreamFilterException("Invalid object stream. /N or /First entry is out of range.");
                }
                segments.SetSegmentCount(segmentCount);
                segments.SetDataOffset(dataOffset);
                segments.SetData(streamData);
                segments.ParseOffsets();
                objectStreams[streamNumber.ToString(CultureInfo.InvariantCulture)] = segments;
            }
            segments = (ByteSegmentTable) objectStreams[streamNumber.ToString(CultureInfo.InvariantCulture)];
            return segments.GetObjectData(index);
        }

        private byte[] ReadObjectBytes(byte[] data)
        {
            return this.ReadObjectBytes(data, true);
        }

        /// <summary>
        /// Maps reference text to the object's bytes through its table entry: no entry or location
        /// 0 gives null, a positive location reads from the file, and a negative one names an
        /// object stream. Example: entry[0] = -12 and entry[3] = 4 fetch index 4 of object stream
        /// 12. Bytes that are not a reference come back unchanged.
        /// </summary>
        private byte[] ReadObjectBytes(byte[] data, bool useOffsets)
        {
            if (ByteIntReader.IsReference(data))
            {
                int number = ByteIntReader.GetObjectNumber(data);
                string key = number.ToString(CultureInfo.InvariantCulture);
                object[] entry = (object[]) this.objectTable[key];
                if (entry == null)
                {
                    return null;
                }
                long offset = (long) entry[0];
                if (offset == 0L)
                {
                    return null;
                }
                if (offset > 0L)
                {
                    return this.ReadObjectAt(offset, useOffsets);
                }
                int index = (int) entry[3];
                return this.GetObjectStreamBytes(-offset, index);
            }
            return data;
        }

        /// <summary>
        /// Reads one object starting at offset. With useOffsets, the end is the next larger value
        /// in the sorted fileOffsets, skipping duplicates: offsets [100, 250, 250, 400] and offset
        /// 250 read the 150 bytes up to 400. If offset is not in the array or is its last value,
        /// the scan below is used instead.
        /// </summary>
        private byte[] ReadObjectAt(long offset, bool useOffsets)
        {
            if (useOffsets)
            {
                long[] offsets = (long[]) this.objectTable["fileOffsets"];
                long start = offset;
                int index = Array.BinarySearch<long>(offsets, offset);
                index++;
                if ((index > 0) && (index < offsets.Length))
                {
                    long end = offsets[index];
                    index++;
                    while (index < offsets.Length)
                    {
                        if (end != start)
                        {
                            break;
                        }
                        end = offsets[index];
                        index++;
                    }
                    this.reader.BaseStream.Seek(offset, SeekOrigin.Begin);
                    return this.reader.ReadBytes((int) (end - offset));
                }
            }
            // The scan keeps the last seven bytes read and stops once they, trimmed and
            // lower-cased, end in endobj and the byte before endobj is whitespace or a delimiter,
            // so text such as /xendobj does not end the object. Reaching the end of the stream
            // ends the read through the caught exception, and what was read so far is returned.
            this.reader.BaseStream.Seek(offset, SeekOrigin.Begin);
            byte current = 0xff;
            byte[] window = new byte[7];
            int index2 = 0;
            MemoryStream stream = new MemoryStream();
            try
            {
                do
                {
                    current = this.reader.ReadByte();
                    stream.WriteByte(current);
                    if (index2 == window.Length)
                    {
                        index2--;
                        for (int i = 1; i < window.Length; i++)
                        {
                            window[i - 1] = window[i];
                        }
                    }
                    window[index2] = current;
                    index2++;
                    string text = Encoding.ASCII.GetString(window).Trim();
                    if (text.ToLower().EndsWith("endobj"))
                    {
                        if (ByteIntReader.IsWhitespace(window[0]))
                        {
                            break;
                        }
                        if (ByteIntReader.IsDelimiter(window[0]))
                        {
                            break;
                        }
                    }
                }
                while (true);
            }
            catch (Exception)
            {
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Finds the startxref value in the last 1024 bytes: it skips to the first digit after the
        /// keyword and reads up to ten digits. Example: a tail ending "startxref\n48213\n%%EOF"
        /// gives 48213. Returns -1 when the keyword is missing or when the digits, or the search
        /// for them, run to the end of the buffer.
        /// </summary>
        private long FindStartXref()
        {
            int tailSize = 0x400;
            byte[] digits = new byte[10];
            this.reader.BaseStream.Seek(Math.Max((long) (this.reader.BaseStream.Length - 0x400L), (long) 0L), SeekOrigin.Begin);
            byte[] tail = this.reader.ReadBytes(0x400);
            int position = ByteSearch.Search(Encoding.ASCII.GetBytes("startxref"), tail);
            if (position != -1)
            {
                for (position += 9; position < tailSize; position++)
                {
                    if ((tail[position] >= 0x30) && (tail[position] <= 0x39))
                    {
                        break;
                    }
                }
                if (position >= tailSize)
                {
                    return -1L;
                }
                int count = 0;
                digits[count++] = tail[position++];
                while (count < digits.Length)
                {
                    if ((position >= tailSize) || ((tail[position] < 0x30) || (tail[position] > 0x39)))
                    {
                        break;
                    }
                    digits[count++] = tail[position++];
                }
                if (position >= tailSize)
                {
                    return -1L;
                }
                string str = Encoding.ASCII.GetString(digits, 0, count);
                return long.Parse(str);
            }
            return -1L;
        }

        /// <summary>
        /// Returns the next run of bytes above space, consuming whitespace before and after it. A
        /// &lt; byte ends the token without being read, so a keyword directly followed by &lt;&lt;
        /// stays separate from the dictionary. Returns null when nothing was read, at end of stream
        /// or when the next byte is &lt;.
        /// </summary>
        private string ReadToken(BinaryReader input)
        {
            byte[] buffer = new byte[0x800];
            int length = 0;
            int next = input.PeekChar();
            while (next != -1)
            {
                if ((next > 0x20) && (next != 60))
                {
                    next = input.ReadByte();
                    buffer[length++] = (byte) next;
                }
                else
                {
                    if (next <= 0x20)
                    {
                        input.ReadByte();
                    }
                    if ((length > 0) || (next == 60))
                    {
                        break;
                    }
                }
                next = input.PeekChar();
            }
            if (length > 0)
            {
                return Encoding.ASCII.GetString(buffer, 0, length);
            }
            return null;
        }

        /// <summary>
        /// Reads one line of up to 1024 bytes ending at CR, LF or CR LF, with the terminator
        /// consumed but not returned; bytes are decoded as windows-1252, so each high byte becomes
        /// one character. Any read error, including end of stream, gives null, which ends Parse's
        /// header loop.
        /// </summary>
        private string ReadLine(BinaryReader input)
        {
            byte[] buffer = new byte[0x400];
            int length = 0;
            try
            {
                buffer[length] = input.ReadByte();
                while (buffer[length] != 13)
                {
                    if (buffer[length] == 10)
                    {
                        break;
                    }
                    length++;
                    if (length >= buffer.Length)
                    {
                        break;
                    }
                    buffer[length] = input.ReadByte();
                }
                if (((length < buffer.Length) && (buffer[length] == 13)) && (input.PeekChar() == 10))
                {
                    input.ReadByte();
                }
                return Encoding.GetEncoding("windows-1252").GetString(buffer, 0, length);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Follows the chain of xref sections from startxref through each /Prev until a trailer has
        /// none. The result is then checked: after sorting fileOffsets, any two distinct offsets
        /// less than 16 bytes apart mark the data as unreliable and give false, so Parse rebuilds
        /// it; any exception also gives false. Example: offsets 500 and 507 fail the check, 500 and
        /// 520 pass.
        /// </summary>
        private bool ReadXrefTables()
        {
            bool flag = false;
            this.xrefOffset = this.FindStartXref();
            if (this.xrefOffset == -1L)
            {
                return flag;
            }
            try
            {
                while (this.ReadXrefSection())
                {
                }
                flag = true;
                long[] offsets = (long[]) this.objectTable["fileOffsets"];
                Array.Sort<long>(offsets);
                for (int i = 0; i < (offsets.Length - 1); i++)
                {
                    long gap = offsets[i + 1] - offsets[i];
                    if ((gap > 0L) && (gap < 0x10L))
                    {
                        flag = false;
                    }
                }
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Recovers object locations by scanning the whole file: each line that starts with "N G
        /// obj" records its line start for number N, overwriting an earlier entry so the last
        /// definition in the file wins, and each trailer dictionary is kept. Offsets of objects and
        /// trailers form the sorted fileOffsets used to size reads.
        /// </summary>
        private bool RebuildXref()
        {
            this.reader.BaseStream.Seek(0L, SeekOrigin.Begin);
            byte[] data = this.reader.ReadBytes((int) this.reader.BaseStream.Length);
            List<long> offsets = new List<long>();
            List<object> trailers = new List<object>();
            bool flag = false;
            int lineStart = 0;
            int position = 0;
            int number = 0;
            int generation = 0;
            while (position < data.Length)
            {
                while ((position < data.Length) && ((data[position] == 10) || (data[position] == 13)))
                {
                    position++;
                }
                if (position < data.Length)
                {
                    lineStart = position;
                    PdfTokenKind kind = ByteIntReader.GetTokenKindAt(data, position, 0);
                    if (kind == PdfTokenKind.IndirectObject)
                    {
                        number = ByteIntReader.ReadInt(data, position, out position);
                        generation = ByteIntReader.ReadInt(data, position, out position);
                        // The offset is stored as a long, the type ReadObjectBytes casts slot 0
                        // to; the cache and stream-index slots start empty.
                        object[] entry = new object[] { (long) lineStart, generation, null, null };
                        this.objectTable[number.ToString(CultureInfo.InvariantCulture)] = entry;
                        offsets.Add((long) lineStart);
                    }
                    if (kind == PdfTokenKind.Trailer)
                    {
                        ByteIntReader.SkipToken(data, position, out position);
                        kind = ByteIntReader.GetTokenKindAt(data, position, 0);
                        if (kind == PdfTokenKind.Dictionary)
                        {
                            byte[] item = ByteIntReader.ReadDictionaryBytes(data, position, out position);
                            trailers.Add(item);
                            offsets.Add((long) lineStart);
                        }
                    }
                    while (position < data.Length)
                    {
                        if ((data[position] == 10) || (data[position] == 13))
                        {
                            break;
                        }
                        position++;
                    }
                }
            }
            long[] sorted = offsets.ToArray();
            Array.Sort<long>(sorted);
            this.objectTable["fileOffsets"] = sorted;
            // Trailers are processed in file order, so /Root and /Info come from the first one
            // that has them, while /Encrypt and /ID follow the last one with /Encrypt. Without any
            // trailer the scan counts as failed.
            if (trailers.Count > 0)
            {
                for (position = 0; position < trailers.Count; position++)
                {
                    byte[] trailerBytes = (byte[]) trailers[position];
                    PdfDictionary trailer = this.ParseObject(trailerBytes, 0L, 0L, false) as PdfDictionary;
                    this.ProcessTrailer(trailer);
                }
                this.isOptimized = true;
                return true;
            }
            return flag;
        }

        /// <summary>
        /// Reads one section at xrefOffset and returns true when its trailer has /Prev, which has
        /// moved xrefOffset for the next call. The section's own offset is added to fileOffsets
        /// first, so it serves as the end boundary for the object just before it.
        /// </summary>
        private bool ReadXrefSection()
        {
            long[] offsets = (long[]) this.objectTable["fileOffsets"];
            if (offsets != null)
            {
                long[] extended = new long[offsets.Length + 1];
                extended[0] = this.xrefOffset;
                Array.Copy(offsets, 0, extended, 1, offsets.Length);
                offsets = extended;
            }
            else
            {
                offsets = new long[] { this.xrefOffset };
            }
            this.objectTable["fileOffsets"] = offsets;
            this.reader.BaseStream.Seek(this.xrefOffset, SeekOrigin.Begin);
            string input = this.ReadToken(this.reader).Trim();
            while (input == "")
            {
                input = this.ReadToken(this.reader).Trim();
            }
            // When the first token is not xref, the first three tokens are checked for "N G obj";
            // a match means the section is a cross-reference stream object.
            if (!input.StartsWith("xref"))
            {
                string second = this.ReadToken(this.reader);
                string third = this.ReadToken(this.reader);
                Regex regex = new Regex(@"\d+\s+\d+\s+obj", RegexOptions.None);
                if (regex.IsMatch(input + " " + second + " " + third))
                {
                    return this.ReadXrefStream();
                }
                throw new StreamFilterException("Damaged pdf file. \"xref\" tag not found.");
            }
            int count = 0;
            int start = 0;
            string line = this.ReadToken(this.reader);
            // Subsection headers are pairs of first number and count, each followed by its
            // entries, until the trailer keyword. Example: "0 6" followed by six 20-byte entries,
            // then "12 2" followed by two more.
            while (!line.StartsWith("trailer"))
            {
                try
                {
                    start = int.Parse(line);
                    line = this.ReadToken(this.reader);
                    count = int.Parse(line);
                }
                catch (Exception exception)
                {
                    throw new StreamFilterException("Invalid xref counter line. Error: " + exception.Message + "; Line value: " + input);
                }
                this.ReadXrefEntries(start, count);
                this.xrefEntryCount += count;
                line = this.ReadToken(this.reader);
            }
            // If the token that opened the section already holds << or a whole <<...>> span, that
            // text starts the trailer; otherwise ReadTrailer reads the dictionary from the stream.
            string trailerText = "";
            if (input.EndsWith("<<"))
            {
                trailerText = "<<";
            }
            if (input.IndexOf(">>") != -1)
            {
                int open = input.IndexOf("<<");
                int close = input.IndexOf(">>");
                trailerText = input.Substring(open, (close - open) + 2);
            }
            PdfDictionary trailer = this.ReadTrailer(trailerText);
            return this.ProcessTrailer(trailer);
        }

        /// <summary>
        /// Parses count fixed 20-byte entries for objects start to start+count-1. Only in-use
        /// entries with a nonzero offset inside the file are recorded, and a number already in the
        /// table is left alone, so the newer section read first keeps priority over older ones
        /// reached through /Prev.
        /// </summary>
        private void ReadXrefEntries(int start, int count)
        {
            while (this.reader.PeekChar() <= 0x20)
            {
                this.reader.ReadByte();
            }
            int length = 20;
            long available = this.reader.BaseStream.Length - this.reader.BaseStream.Position;
            // Rejects counts that cannot fit in the rest of the file; for example, a count of 1000
            // with 4000 bytes left fails, since there is room for only 200 entries.
            if ((count < 0) || (count > (available / length)))
            {
                throw new StreamFilterException("Invalid xref counter line. Entry count exceeds the file size.");
            }
            byte[] buffer = this.reader.ReadBytes(count * length);
            int startIndex = 0;
            int number = 0;
            int shift = 0;
            List<long> found = new List<long>();
            for (int i = start; i < (start + count); i++)
            {
                string str = Encoding.ASCII.GetString(buffer, startIndex, length).Trim();
                // A subsection that does not start at 0 but whose first entry is the free-list
                // head is read as if it started one lower. Example: header "1 4" whose first entry
                // is 0000000000 65535 f numbers its entries 0 to 3 instead of 1 to 4.
                if (((str == "0000000000 65535 f") && (i != 0)) && (i == start))
                {
                    shift = 1;
                }
                number = i - shift;
                int index = startIndex;
                object[] entry = (object[]) this.objectTable[number.ToString(CultureInfo.InvariantCulture)];
                if (entry == null)
                {
                    try
                    {
                        double offset = ByteIntReader.ReadDouble(buffer, index, out index);
                        int generation = ByteIntReader.ReadInt(buffer, index, out index);
                        while (ByteIntReader.IsWhitespace(buffer[index]))
                        {
                            index++;
                        }
                        // 0x6e is the n of an in-use entry; free entries and offsets at 0 or
                        // beyond the file length are skipped.
                        if (((buffer[index] == 0x6e) && (offset != 0.0)) && (offset < this.reader.BaseStream.Length))
                        {
                            entry = new object[4];
                            this.objectTable[number.ToString(CultureInfo.InvariantCulture)] = entry;
                            entry[0] = (long) offset;
                            entry[1] = generation;
                            entry[2] = null;
                            entry[3] = null;
                            found.Add((long) ((int) offset));
                        }
                    }
                    catch (Exception exception)
                    {
                        throw new StreamFilterException("Invalid xref offset line. Error: " + exception.Message);
                    }
                }
                startIndex += length;
            }
            // The new offsets are merged into fileOffsets and the array is sorted again, as the
            // binary search in ReadObjectAt needs.
            long[] existing = new long[0];
            if (this.objectTable["fileOffsets"] != null)
            {
                existing = (long[]) this.objectTable["fileOffsets"];
            }
            long[] added = found.ToArray();
            long[] merged = new long[existing.Length + added.Length];
            Array.Copy(existing, 0, merged, 0, existing.Length);
            Array.Copy(added, 0, merged, existing.Length, added.Length);
            Array.Sort<long>(merged);
            this.objectTable["fileOffsets"] = merged;
        }

        /// <summary>
        /// Copies bytes from the reader until the &lt;&lt; and &gt;&gt; pairs balance, then parses
        /// the result as a dictionary. Example: "&lt;&lt; /Size 9 /Info &lt;&lt; &gt;&gt; &gt;&gt;"
        /// takes the depth through 1, 2, 1, 0 and stops after the last &gt;&gt;. A read error is
        /// rethrown together with the bytes gathered so far.
        /// </summary>
        private PdfDictionary ReadTrailer(string prefix)
        {
            MemoryStream stream = new MemoryStream();
            if (prefix != "")
            {
                byte[] bytes = Encoding.ASCII.GetBytes(prefix);
                stream.Write(bytes, 0, bytes.Length);
            }
            int depth = 0;
            while (!prefix.EndsWith(">>"))
            {
                try
                {
                    byte current = this.reader.ReadByte();
                    stream.WriteByte(current);
                    if (current == 60)
                    {
                        current = this.reader.ReadByte();
                        stream.WriteByte(current);
                        if (current == 60)
                        {
                            depth++;
                        }
                    }
                    if (current == 0x3e)
                    {
                        current = this.reader.ReadByte();
                        stream.WriteByte(current);
                        if (current == 0x3e)
                        {
                            depth--;
                            if (depth == 0)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    throw new StreamFilterException("Can not read file trailer. Exception: " + exception.Message + "\r\nTrailer data: " + Encoding.ASCII.GetString(stream.ToArray()));
                }
            }
            return this.ParseObject(stream.ToArray(), 0L, 0L, false) as PdfDictionary;
        }

        /// <summary>
        /// Folds one trailer into the document state and returns true when it has /Prev, whose
        /// value becomes the next xrefOffset. /Root and /Info keep the first value seen, while
        /// /Encrypt and, with it, the raw bytes of the first /ID string are overwritten by each
        /// trailer that has /Encrypt.
        /// </summary>
        private bool ProcessTrailer(PdfDictionary trailer)
        {
            bool hasPrevious = false;
            if (trailer["/Encrypt"] != null)
            {
                this.encryptObject = trailer["/Encrypt"] as PdfReference;
                if (this.encryptObject == null)
                {
                    this.encryptObject = trailer["/Encrypt"] as PdfDictionary;
                }
                if (this.encryptObject != null)
                {
                    PdfArray ids = trailer["/ID"] as PdfArray;
                    if (ids != null)
                    {
                        this.fileId = (ids[0] as PdfString).GetRawBytes();
                    }
                }
            }
            if (this.rootReference == null)
            {
                this.rootReference = trailer["/Root"] as PdfReference;
            }
            if (trailer["/Prev"] != null)
            {
                this.xrefOffset = trailer.GetInt("/Prev", 0);
                hasPrevious = true;
            }
            if (this.infoReference == null)
            {
                this.infoReference = trailer["/Info"] as PdfReference;
            }
            return hasPrevious;
        }

        /// <summary>
        /// Recursively loads the page tree without resolution and returns the node as an indirect
        /// object, wrapping a direct dictionary when needed. Each node gets /Parent set to parent
        /// and a missing /Type inferred from the presence of /Kids; /Pages nodes have their
        /// inheritable /Resources, /MediaBox, /CropBox and /Rotate loaded so CollectPages can copy
        /// them down to pages.
        /// </summary>
        private PdfIndirectObject LoadPageTree(PdfReference reference, PdfIndirectObject parent)
        {
            PdfObject loaded = this.LoadReference(reference, false);
            if (loaded == null)
            {
                return null;
            }
            PdfIndirectObject node = loaded as PdfIndirectObject;
            PdfDictionary dictionary = null;
            if (node == null)
            {
                dictionary = loaded as PdfDictionary;
                node = new PdfIndirectObject(dictionary);
            }
            else
            {
                dictionary = node.GetDictionary();
            }
            if (parent != null)
            {
                dictionary["/Parent"] = parent;
            }
            string str = dictionary.GetString("/Type", "");
            if (str.Length == 0)
            {
                if (dictionary["/Kids"] != null)
                {
                    str = "/Pages";
                    dictionary.SetName("/Type", "/Pages");
                }
                else
                {
                    str = "/Page";
                    dictionary.SetName("/Type", "/Page");
                }
            }
            // /Pages has to be tested before /Page, because StartsWith("/Page") also matches
            // /Pages.
            if (str.StartsWith("/Pages"))
            {
                PdfObject kidsObject = dictionary["/Kids"];
                if (kidsObject == null)
                {
                    throw new StreamFilterException("Invalid pdf object. The key \"Kids\" does not exist in \"Pages\" object.");
                }
                if (kidsObject is PdfReference)
                {
                    kidsObject = this.LoadReference(kidsObject as PdfReference, false);
                }
                PdfReference resourcesReference = dictionary["/Resources"] as PdfReference;
                if (dictionary["/Resources"] != null)
                {
                    if (resourcesReference != null)
                    {
                        dictionary["/Resources"] = this.LoadReference(resourcesReference, true);
                    }
                    else
                    {
                        PdfDictionary resources = dictionary["/Resources"] as PdfDictionary;
                        if (resources != null)
                        {
                            this.ResolveDictionary(resources);
                        }
                    }
                }
                PdfReference mediaBoxReference = dictionary["/MediaBox"] as PdfReference;
                if (dictionary["/MediaBox"] != null)
                {
                    if (mediaBoxReference != null)
                    {
                        dictionary["/MediaBox"] = this.LoadReference(mediaBoxReference, true);
                    }
                    else
                    {
                        PdfArray mediaBox = dictionary["/MediaBox"] as PdfArray;
                        if (mediaBox != null)
                        {
                            dictionary["/MediaBox"] = mediaBox;
                        }
                    }
                }
                PdfReference cropBoxReference = dictionary["/CropBox"] as PdfReference;
                if (dictionary["/CropBox"] != null)
                {
                    if (cropBoxReference != null)
                    {
                        dictionary["/CropBox"] = this.LoadReference(cropBoxReference, true);
                    }
                    else
                    {
                        PdfArray cropBox = dictionary["/CropBox"] as PdfArray;
                        if (cropBox != null)
                        {
                            dictionary["/CropBox"] = cropBox;
                        }
                    }
                }
                PdfReference rotateReference = dictionary["/Rotate"] as PdfReference;
                if (dictionary["/Rotate"] != null)
                {
                    if (rotateReference != null)
                    {
                        dictionary["/Rotate"] = this.LoadReference(rotateReference, true);
                    }
                    else
                    {
                        PdfNumber rotate = dictionary["/Rotate"] as PdfNumber;
                        if (rotate != null)
                        {
                            dictionary["/Rotate"] = rotate;
                        }
                    }
                }
                // Kid references are replaced in the kids array by their loaded nodes, each with
                // this node as /Parent; a kid that fails to load leaves null in the array, which
                // CollectPages skips.
                PdfArray kids = (PdfArray) kidsObject;
                for (int i = 0; i < kids.Count(); i++)
                {
                    PdfReference kidReference = kids[i] as PdfReference;
                    if (kidReference != null)
                    {
                        kids[i] = this.LoadPageTree(kidReference, node);
                    }
                }
            }
            else if (str.StartsWith("/Page"))
            {
                PdfReference rotateReference = dictionary["/Rotate"] as PdfReference;
                if (rotateReference != null)
                {
                    dictionary["/Rotate"] = this.LoadReference(rotateReference, true);
                }
            }
            return node;
        }

        /// <summary>
        /// Walks the loaded tree depth-first and appends leaf pages to pages in document order. A
        /// node counts as a leaf when its type is not /Pages and it has no /Kids; only leaves typed
        /// /Page are kept.
        /// </summary>
        private void CollectPages(PdfIndirectObject node)
        {
            string str = node.GetDictionary().GetString("/Type", "");
            if ((str != "/Pages") && (node.GetDictionary()["/Kids"] == null))
            {
                if (str == "/Page")
                {
                    PdfIndirectObject ancestor;
                    // Inheritable attributes missing on the page are copied from the nearest
                    // ancestor that has them, following /Parent links. Example: a page without
                    // /MediaBox, under a node without one, under a root holding [0 0 612 792],
                    // receives the root's array.
                    if (node.GetDictionary()["/MediaBox"] == null)
                    {
                        ancestor = node.GetDictionary()["/Parent"] as PdfIndirectObject;
                        while (ancestor != null)
                        {
                            if (ancestor.GetDictionary()["/MediaBox"] != null)
                            {
                                break;
                            }
                            ancestor = ancestor.GetDictionary()["/Parent"] as PdfIndirectObject;
                        }
                        if (ancestor != null)
                        {
                            node.GetDictionary()["/MediaBox"] = ancestor.GetDictionary()["/MediaBox"];
                        }
                    }
                    if (node.GetDictionary()["/CropBox"] == null)
                    {
                        ancestor = node.GetDictionary()["/Parent"] as PdfIndirectObject;
                        while (ancestor != null)
                        {
                            if (ancestor.GetDictionary()["/CropBox"] != null)
                            {
                                break;
                            }
                            ancestor = ancestor.GetDictionary()["/Parent"] as PdfIndirectObject;
                        }
                        if (ancestor != null)
                        {
                            node.GetDictionary()["/CropBox"] = ancestor.GetDictionary()["/CropBox"];
                        }
                    }
                    if (node.GetDictionary()["/Rotate"] == null)
                    {
                        ancestor = node.GetDictionary()["/Parent"] as PdfIndirectObject;
                        while (ancestor != null)
                        {
                            if (ancestor.GetDictionary()["/Rotate"] != null)
                            {
                                break;
                            }
                            ancestor = ancestor.GetDictionary()["/Parent"] as PdfIndirectObject;
                        }
                        if (ancestor != null)
                        {
                            node.GetDictionary()["/Rotate"] = ancestor.GetDictionary()["/Rotate"];
                        }
                    }
                    if (node.GetDictionary()["/Resources"] == null)
                    {
                        ancestor = node.GetDictionary()["/Parent"] as PdfIndirectObject;
                        while (ancestor != null)
                        {
                            if (ancestor.GetDictionary()["/Resources"] != null)
                            {
                                break;
                            }
                            ancestor = ancestor.GetDictionary()["/Parent"] as PdfIndirectObject;
                        }
                        if (ancestor != null)
                        {
                            node.GetDictionary()["/Resources"] = ancestor.GetDictionary()["/Resources"];
                        }
                    }
                    // Box values that are still references after inheritance are loaded, so each
                    // collected page carries its boxes as objects.
                    PdfReference mediaBoxReference = node.GetDictionary()["/MediaBox"] as PdfReference;
                    if (mediaBoxReference != null)
                    {
                        node.GetDictionary()["/MediaBox"] = this.LoadReference(mediaBoxReference, false);
                    }
                    PdfReference cropBoxReference = node.GetDictionary()["/CropBox"] as PdfReference;
                    if (cropBoxReference != null)
                    {
                        node.GetDictionary()["/CropBox"] = this.LoadReference(cropBoxReference, false);
                    }
                    this.pages.Add(node);
                }
            }
            else
            {
                // When /Kids is a reference it is parsed again here, and kid references are then
                // loaded; kids that are indirect dictionaries come back from the cache as the
                // nodes LoadPageTree already prepared.
                PdfArray kids = node.GetDictionary()["/Kids"] as PdfArray;
                if (kids == null)
                {
                    PdfReference kidsReference = node.GetDictionary()["/Kids"] as PdfReference;
                    if (kidsReference != null)
                    {
                        kids = this.LoadReference(kidsReference, false) as PdfArray;
                    }
                }
                for (int i = 0; i < kids.Count(); i++)
                {
                    node = kids[i] as PdfIndirectObject;
                    if (node == null)
                    {
                        PdfReference kidReference = kids[i] as PdfReference;
                        if (kidReference != null)
                        {
                            node = this.LoadReference(kidReference, false) as PdfIndirectObject;
                        }
                    }
                    if (node != null)
                    {
                        this.CollectPages(node);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a cross-reference stream at xrefOffset, scanning to endobj rather than consulting
        /// fileOffsets, decodes it, applies any predictor, records entries by /W and /Index, and
        /// hands its dictionary to ProcessTrailer, since in this form the stream dictionary also
        /// carries the trailer keys.
        /// </summary>
        private bool ReadXrefStream()
        {
            byte[] data = this.ReadObjectAt(this.xrefOffset, false);
            PdfIndirectObject xrefStream = this.ParseObject(data, 0L, 0L, false) as PdfIndirectObject;
            xrefStream.GetDictionary().GetInt("/Length", 0);
            string filter = xrefStream.GetDictionary().GetString("/Filter", "");
            byte[] source = StreamFilters.ApplyFilters(xrefStream.GetStreamBytes(), filter);
            if (xrefStream.GetDictionary()["/DecodeParms"] != null)
            {
                PdfDictionary decodeParms = null;
                PdfIndirectObject decodeParmsObject = xrefStream.GetDictionary()["/DecodeParms"] as PdfIndirectObject;
                if (decodeParmsObject != null)
                {
                    decodeParms = xrefStream.GetDictionary();
                }
                else
                {
                    decodeParms = xrefStream.GetDictionary()["/DecodeParms"] as PdfDictionary;
                }
                int predictor = decodeParms.GetInt("/Predictor", 0);
                int columns = decodeParms.GetInt("/Columns", 0);
                // PNG predictors (10 and up) prefix each row with a tag byte, hence columns + 1
                // bytes per row. Example: /W [1 3 1] with /Columns 5, /Predictor 12 and 60 decoded
                // bytes gives 10 rows.
                if (predictor > 1)
                {
                    int rows;
                    if (predictor >= 10)
                    {
                        rows = source.Length / (columns + 1);
                    }
                    else
                    {
                        rows = source.Length / columns;
                    }
                    source = StreamFilters.ApplyPredictor(source, predictor, 8, rows, columns, 1, columns);
                }
            }
            PdfArray widths = xrefStream.GetDictionary()["/W"] as PdfArray;
            if (widths != null)
            {
                int[] widthArray = widths.ToIntArray();
                int[] ranges = null;
                PdfArray index = xrefStream.GetDictionary()["/Index"] as PdfArray;
                if (index != null)
                {
                    ranges = index.ToIntArray();
                }
                else
                {
                    // Without /Index the whole range from 0 to /Size-1 is covered, written as the
                    // pair [0 Size].
                    string size = xrefStream.GetDictionary().GetString("/Size", "");
                    string s = "[0 " + size + "]";
                    ranges = ByteIntReader.ParseIntArray(Encoding.ASCII.GetBytes(s));
                }
                this.ParseXrefStreamEntries(source, widthArray, ranges);
            }
            return this.ProcessTrailer(xrefStream.GetDictionary());
        }

        /// <summary>
        /// Each entry is three big-endian fields of the widths in /W: a type, a value whose meaning
        /// depends on the type, and a third value. Type 2 entries store the negated object stream
        /// number as location, generation 0 and the index in slot 3; other types store the second
        /// field as location and the third as generation. Only type 1 offsets join fileOffsets, and
        /// numbers already present keep their first entry.
        /// </summary>
        private void ParseXrefStreamEntries(byte[] data, int[] widths, int[] ranges)
        {
            if ((widths.Length < 3) || (widths[0] < 0) || (widths[1] < 0) || (widths[2] < 0))
            {
                throw new StreamFilterException("Invalid xref stream. /W entry is malformed.");
            }
            int entrySize = 0;
            for (int i = 0; i < widths.Length; i++)
            {
                entrySize += widths[i];
            }
            if (entrySize < 0)
            {
                throw new StreamFilterException("Invalid xref stream. /W entry is malformed.");
            }
            int index = 0;
            List<long> found = new List<long>();
            for (int j = 0; (j + 1) < ranges.Length; j += 2)
            {
                int first = ranges[j];
                int count = ranges[j + 1];
                // Checks that each /Index range fits the remaining data; with all widths zero only
                // empty ranges pass. Example: 5-byte entries with 47 bytes left allow a count of
                // at most 9.
                if ((count < 0) || ((entrySize > 0) ? (count > ((data.Length - index) / entrySize)) : (count > 0)))
                {
                    throw new StreamFilterException("Invalid xref stream. /Index entry exceeds the stream data.");
                }
                for (int k = first; k < (first + count); k++)
                {
                    int type = StreamFilters.ReadBigEndianInt(data, index, widths[0]);
                    long offset = StreamFilters.ReadBigEndianLong(data, index + widths[0], widths[1]);
                    int third = StreamFilters.ReadBigEndianInt(data, (index + widths[0]) + widths[1], widths[2]);
                    object[] entry = (object[]) this.objectTable[k.ToString(CultureInfo.InvariantCulture)];
                    if (entry == null)
                    {
                        entry = new object[4];
                        this.objectTable[k.ToString(CultureInfo.InvariantCulture)] = entry;
                        // Example with /W [1 2 1]: bytes 02 00 0C 04 give type 2, stream 12, index
                        // 4, stored as location -12 with slot 3 = 4; bytes 01 01 F4 00 give a file
                        // offset of 500.
                        entry[0] = (type == 2) ? (-offset) : offset;
                        entry[1] = (type == 2) ? 0 : third;
                        entry[2] = null;
                        entry[3] = third;
                        if (type == 1)
                        {
                            found.Add(offset);
                        }
                    }
                    index += entrySize;
                }
            }
            long[] existing = new long[0];
            if (this.objectTable["fileOffsets"] != null)
            {
                existing = (long[]) this.objectTable["fileOffsets"];
            }
            long[] added = found.ToArray();
            long[] merged = new long[existing.Length + added.Length];
            Array.Copy(existing, 0, merged, 0, existing.Length);
            Array.Copy(added, 0, merged, existing.Length, added.Length);
            Array.Sort<long>(merged);
            this.objectTable["fileOffsets"] = merged;
        }

        /// <summary>
        /// Sixteen bytes from System.Random, used as the trailer /ID when Save gets none and none
        /// was read.
        /// </summary>
        private byte[] GenerateFileId()
        {
            Random random = new Random();
            byte[] buffer = new byte[0x10];
            for (int i = 0; i < 0x10; i++)
            {
                buffer[i] = (byte) random.Next(0x100);
            }
            return buffer;
        }

        /// <summary>
        /// Builds the decryptor from the /Encrypt entry and the current password. The same password
        /// bytes are tried as both user and owner password, with a UTF-8 string form for the
        /// Unicode variants. Only the /Standard filter and the V/R pairs 1/2, 1/3, 2/2, 2/3, 4/4,
        /// 5/5 and 5/6 are accepted; anything else throws before any password check.
        /// </summary>
        private PdfEncryptor CreateSecurityManager(PdfObject encryptEntry, byte[] id)
        {
            if (encryptEntry == null)
            {
                return null;
            }
            string unicodePassword = (this.userPassword != null) ? Encoding.UTF8.GetString(this.userPassword) : null;
            PdfEncryptor encryptor = new PdfEncryptor {
                UserPassword = this.userPassword,
                OwnerPassword = this.userPassword,
                UnicodeUserPassword = unicodePassword,
                UnicodeOwnerPassword = unicodePassword
            };
            encryptor.FileId = id;
            PdfDictionary encryptDictionary = null;
            PdfReference reference = encryptEntry as PdfReference;
            if (reference != null)
            {
                PdfIndirectObject item = this.LoadReference(reference, true) as PdfIndirectObject;
                encryptDictionary = item.GetDictionary();
            }
            else
            {
                encryptDictionary = encryptEntry as PdfDictionary;
            }
            string filter = encryptDictionary.GetString("/Filter", "");
            if (filter != "/Standard")
            {
                throw new PdfException2("Can not decrypt pdf file. Unknown encryption filter used.");
            }
            int version = encryptDictionary.GetInt("/V", -1);
            int revision = encryptDictionary.GetInt("/R", -1);
            if (((((version != 1) || (revision != 2)) && ((version != 1) || (revision != 3))) && (((version != 2) || (revision != 2)) && ((version != 2) || (revision != 3)))) && ((((version != 4) || (revision != 4)) && ((version != 5) || (revision != 5))) && ((version != 5) || (revision != 6))))
            {
                throw new PdfException2("Can not decrypt pdf file. Unknown encryption algorithm used.");
            }
            encryptor.Revision = revision;
            encryptor.Permissions = encryptDictionary.GetLong("/P", (long) -1L);
            int keyLength = encryptDictionary.GetInt("/Length", 40);
            byte[] userHash = encryptDictionary.GetBytes("/U", null);
            if (userHash == null)
            {
                throw new StreamFilterException("Can not decrypt pdf file. /U key does not exist.");
            }
            byte[] ownerHash = encryptDictionary.GetBytes("/O", null);
            byte[] userKey = encryptDictionary.GetBytes("/UE", null);
            byte[] ownerKey = encryptDictionary.GetBytes("/OE", null);
            byte[] perms = encryptDictionary.GetBytes("/Perms", null);
            // For V4 and V5 the crypt method comes from the /CF entry named by /StmF: /AESV2 or
            // /AESV3 select AES, the R6 variant for V5 R6, and any other method selects RC4.
            // Without /CF or that entry, EncryptionAlgorithm is not set here.
            if ((((version == 4) && (revision == 4)) || ((version == 5) && (revision == 5))) || ((version == 5) && (revision == 6)))
            {
                encryptDictionary.GetString("/StrF", "");
                string streamFilter = encryptDictionary.GetString("/StmF", "");
                PdfDictionary cryptFilters = encryptDictionary.GetObject("/CF") as PdfDictionary;
                if (cryptFilters != null)
                {
                    PdfDictionary cryptFilter = cryptFilters.GetObject(streamFilter) as PdfDictionary;
                    if (cryptFilter != null)
                    {
                        string method = cryptFilter.GetString("/CFM", "");
                        if ((method == "/AESV2") || (method == "/AESV3"))
                        {
                            if ((version == 5) && (revision == 6))
                            {
                                encryptor.EncryptionAlgorithm = CryptoMethod.AesR6;
                            }
                            else
                            {
                                encryptor.EncryptionAlgorithm = CryptoMethod.Aes;
                            }
                        }
                        else
                        {
                            encryptor.EncryptionAlgorithm = CryptoMethod.Rc4;
                        }
                    }
                }
                encryptor.EncryptMetadata = encryptDictionary.GetBoolean("/EncryptMetadata", true);
            }
            // Each flag comes from one /P bit. Example: /P -44 has bits 4, 16, 256, 512, 1024 and
            // 2048 set, so print, extraction, form filling, accessibility extraction, assembly and
            // full-quality print are allowed, while modification (8) and interactive editing (32)
            // are not. A missing /P reads as -1, which sets every flag.
            encryptor.AllowPrint = (encryptor.Permissions & 4L) == 4L;
            encryptor.FullQualityPrint = (encryptor.Permissions & 0x800L) == 0x800L;
            encryptor.AllowModifyDocument = (encryptor.Permissions & 8L) == 8L;
            encryptor.AllowExtractContent = (encryptor.Permissions & 0x10L) == 0x10L;
            encryptor.AllowInteractiveEdit = (encryptor.Permissions & 0x20L) == 0x20L;
            encryptor.AllowFormsFill = (encryptor.Permissions & 0x100L) == 0x100L;
            encryptor.AllowAccessibilityExtractContent = (encryptor.Permissions & 0x200L) == 0x200L;
            encryptor.AllowAssembleDocument = (encryptor.Permissions & 0x400L) == 0x400L;
            // V1 always means 40 bits; otherwise /Length, default 40, picks 256, 128 or 40 bits,
            // and any other length leaves KeySize as it was. KeyLengthBytes is /Length divided by
            // 8, so 128 gives 16.
            if (version == 1)
            {
                encryptor.KeySize = KeyBits.Bits40;
            }
            else
            {
                int bits = keyLength;
                if (bits == 0x100)
                {
                    encryptor.KeySize = KeyBits.Bits256;
                }
                else if (bits == 0x80)
                {
                    encryptor.KeySize = KeyBits.Bits128;
                }
                else if (bits == 0x28)
                {
                    encryptor.KeySize = KeyBits.Bits40;
                }
            }
            encryptor.KeyLengthBytes = keyLength / 8;
            bool isUser;
            // The password is checked as user password first and then as owner; isUser records
            // which one matched, and a failure throws PdfException, the type Parse catches to ask
            // for another password. 256-bit files then derive the file key from /UE, /OE and
            // /Perms.
            if (!(isUser = encryptor.ValidateUserPassword(userHash, ownerHash)) && !encryptor.ValidateOwnerPassword(userHash, ownerHash))
            {
                throw new PdfException("Can not decrypt pdf file. Invalid password.");
            }
            if (encryptor.KeySize == KeyBits.Bits256)
            {
                encryptor.DeriveFileKey(isUser, userHash, userKey, ownerHash, ownerKey, perms);
            }
            return encryptor;
        }

        /// <summary>
        /// Loads the bookmark tree (/Outlines) into the catalog.
        /// </summary>
        internal void CreateOutlineTree(bool expand, bool unsafeMode, bool syncEncrypted, bool useEngine)
        {
            // ResolveEntry loads an /Outlines reference fully resolved, so the bookmark tree
            // reachable from it is in memory afterwards; a missing entry leaves the catalog
            // unchanged.
            this.ResolveEntry(this.catalog.GetDictionary(), "/Outlines");
        }

        /// <summary>
        /// Resolves the page's dictionary in place on every call, replacing its references with
        /// objects shared through the document cache; an index outside 0 to PageCount-1 throws.
        /// </summary>
        internal PdfIndirectObject GetPage(int pageIndex)
        {
            if ((pageIndex < 0) || (pageIndex >= this.pages.Count))
            {
                throw new ArgumentOutOfRangeException("pageNumber", pageIndex, "Page number is out of range");
            }
            PdfIndirectObject page = this.pages[pageIndex];
            this.ResolveDictionary(page.GetDictionary());
            return page;
        }

        /// <summary>
        /// Returns a standalone version of a page that keeps only /Rotate, /MediaBox, /CropBox,
        /// /Type, /Contents, /Annots and /Resources, with remaining references loaded through a
        /// fresh cache. /Parent is set aside before the key filter, which would drop it, and put
        /// back only after resolution.
        /// </summary>
        internal PdfIndirectObject ExtractPage(int pageIndex)
        {
            if ((pageIndex >= 0) && (pageIndex < this.pages.Count))
            {
                PdfIndirectObject page = this.pages[pageIndex];
                PdfDictionary copy = page.GetDictionary().Resolve(true) as PdfDictionary;
                PdfObject parent = copy["/Parent"];
                copy.Remove("/Parent");
                string[] keys = copy.GetKeys();
                foreach (string key in keys)
                {
                    if ((((key != "/Rotate") && (key != "/MediaBox")) && ((key != "/CropBox") && (key != "/Type"))) && (((key != "/Contents") && (key != "/Annots")) && (key != "/Resources")))
                    {
                        copy.Remove(key);
                    }
                }
                page = new PdfIndirectObject(copy);
                // The fresh table serves only this one resolution and is emptied afterwards.
                Hashtable table = new Hashtable();
                this.ResolvePageDictionary(page.GetDictionary(), table, true);
                table.Clear();
                copy["/Parent"] = parent;
                return page;
            }
            throw new ArgumentOutOfRangeException("pageNumber", pageIndex, "Page number is out of range");
        }
    }
}
