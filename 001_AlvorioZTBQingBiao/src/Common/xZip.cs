using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

namespace Alvorio.ZTB.QingBiao.Common {

    /// <summary>
    /// Wraps one native zip handle per instance. Callers must call ReleaseZip when done, since the
    /// handle is not freed otherwise.
    /// </summary>
    public class xZip {
        public const int XM_LISTINGFILE = 1;
        public const int XM_PREVIEWINGFILE = 2;
        public const int XM_INSERTDISK = 3;
        public const int XM_ZIPPREPROCESSINGFILE = 4;
        public const int XM_UNZIPPREPROCESSINGFILE = 5;
        public const int XM_SKIPPINGFILE = 6;
        public const int XM_REMOVINGFILE = 7;
        public const int XM_TESTINGFILE = 8;
        public const int XM_FILESTATUS = 9;
        public const int XM_GLOBALSTATUS = 10;
        public const int XM_DISKNOTEMPTY = 11;
        public const int XM_PROCESSCOMPLETED = 12;
        public const int XM_ZIPCOMMENT = 13;
        public const int XM_QUERYMEMORYFILE = 14;
        public const int XM_ZIPPINGMEMORYFILE = 15;
        public const int XM_UNZIPPINGMEMORYFILE = 16;
        public const int XM_WARNING = 17;
        public const int XM_INVALIDPASSWORD = 18;
        public const int XM_REPLACINGFILE = 19;
        public const int XM_ZIPCONTENTSSTATUS = 20;
        public const int XM_DELETINGFILE = 21;
        public const int XM_CONVERTPREPROCESSINGFILE = 22;
        public const int XM_WRITINGZIPCONTENTSSTATUS = 23;
        public const int XM_MOVINGTEMPFILESTATUS = 24;
        public const int XM_MOVINGTEMPFILE = 25;
        public const int XCD_LASTDISK = 0;

        [DllImport("XceedZip.dll")]
        private static extern IntPtr XzCreateXceedZipA(string sLicense);

        [DllImport("XceedZip.dll")]
        private static extern IntPtr XzSetXceedZipCallback(IntPtr hZip, CallBack lpfnCallback);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetZipFilenameA(IntPtr hZip, string pszValue);

        [DllImport("XceedZip.dll")]
        private static extern IntPtr XzSetUnzipToFolderA(IntPtr hZip, string pszValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetFilesToProcessA(IntPtr hZip, string pszValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetFilesToExcludeA(IntPtr hZip, string pszValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetProcessSubfolders(IntPtr hZip, string pszValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetEncryptionPasswordA(IntPtr hZip, string pszValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetEncryptionMethod(IntPtr hZip, int uValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetEncryptionStrength(IntPtr hZip, int uValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetPreservePaths(IntPtr hZip, bool bValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetProcessSubfolders(IntPtr hZip, bool bValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetCompressionLevel(IntPtr hZip, int uValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetSpanMultipleDisks(IntPtr hZip, int uValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetSkipIfExisting(IntPtr hZip, bool bValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetSkipIfNotExisting(IntPtr hZip, bool bValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetSkipIfOlderDate(IntPtr hZip, bool bValue);

        [DllImport("XceedZip.dll")]
        private static extern void XzSetSkipIfOlderVersion(IntPtr hZip, bool bValue);

        [DllImport("XceedZip.dll")]
        private static extern int XzUnzip(IntPtr hZip);

        [DllImport("XceedZip.dll")]
        private static extern int XzZip(IntPtr hZip);

        [DllImport("XceedZip.dll")]
        private static extern void XzDestroyXceedZip(IntPtr hZip);

        [DllImport("XceedZip.dll")]
        private static extern void XzGetErrorDescriptionA(IntPtr hZip, int xcdValueType, int nCode, string pszBuffer, int uMaxLength);

        [DllImport("XceedZip.dll")]
        private static extern int XzListZipContents(IntPtr hZip);

        [DllImport("XceedZip.dll")]
        private static extern IntPtr XcCreateXceedCompressionA(String pszLicense);

        [DllImport("XceedZip.dll")]
        private static extern void XcSetEncryptionPasswordA(IntPtr hComp, String pszValue);

        [DllImport("XceedZip.dll")]
        private static extern int XcUncompress(IntPtr hComp, byte[] pcSource, int dwSourceSize, ref IntPtr ppcUncompressed, ref IntPtr pdwUncompressedSize, bool bEndOfData);

        [DllImport("XceedZip.dll")]
        private static extern void XcDestroyXceedCompression(IntPtr hComp);

        public struct SystemTime {
            internal Int16 wYear;
            internal Int16 wMonth;
            internal Int16 wDayOfWeek;
            internal Int16 wDay;
            internal Int16 wHour;
            internal Int16 wMinute;
            internal Int16 wSecond;
            internal Int16 wMilliseconds;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct xcdZipCommentParamsA {
            int wStructSize;
            IntPtr hZip;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            internal string szComment;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct xcdUnzipPreprocessingFileParamsA {
            int wStructSize;
            IntPtr hZip;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            string szFilename;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            string szComment;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDestFilename;
            int lSize;
            int lCompressedSize;
            int xAttributes;
            int lCRC;
            public SystemTime stModified;
            public SystemTime stAccessed;
            public SystemTime stCreated;
            int xMethod;
            bool bEncrypted;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPassword;
            int lDiskNumber;
            public bool bExcluded;
            int xReason;
            bool bExisting;
            public int xDestination;
            int lSizeHigh;
            int lCompressedSizeHigh;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct xcdUnzippingMemoryFileParamsA {
            Int32 wStructSize;
            IntPtr hZip;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            internal String szFilename;
            public IntPtr pbUncompressedData;
            public Int32 dwDataSize;
            bool bEndOfData;
        }

        private IntPtr hUnzip;
        private string strComment;
        private bool bolUnZipMemo;
        private Dictionary<String, byte[]> DicbufMemo;
        /// <summary>
        /// The delegate is kept in a field so the garbage collector cannot reclaim it while the
        /// native library still holds the callback pointer; a collected delegate would crash on the
        /// next message.
        /// </summary>
        private CallBack myCallBack = null;
        /// <summary>
        /// Binds the handle to an existing archive and clears include and exclude filters, so later
        /// unzips cover every entry.
        /// </summary>
        public xZip(String strZipFile) {
            hUnzip = IntPtr.Zero;
            DicbufMemo = new Dictionary<string, byte[]>();
            hUnzip = XzCreateXceedZipA("XCEED-LICENSE-KEY-PLACEHOLDER");
            myCallBack = new CallBack(XceedZipCallbackProc);
            XzSetXceedZipCallback(hUnzip, myCallBack);
            XzSetZipFilenameA(this.hUnzip, strZipFile);
            XzSetFilesToProcessA(hUnzip, "");
            XzSetFilesToExcludeA(hUnzip, "");
            XzSetProcessSubfolders(hUnzip, true);
        }

        /// <summary>
        /// Creates a handle with no archive set; use this before Zip, which supplies the archive
        /// name itself.
        /// </summary>
        public xZip() {
            hUnzip = IntPtr.Zero;
            DicbufMemo = new Dictionary<string, byte[]>();
            hUnzip = XzCreateXceedZipA("XCEED-LICENSE-KEY-PLACEHOLDER");
            myCallBack = new CallBack(XceedZipCallbackProc);
            XzSetXceedZipCallback(hUnzip, myCallBack);
        }

        /// <summary>
        /// Destroys the native handle; the instance must not be used afterwards.
        /// </summary>
        public void ReleaseZip() {
            myCallBack = null;
            XzDestroyXceedZip(this.hUnzip);
        }

        /// <summary>
        /// The comment arrives through the XM_ZIPCOMMENT callback during listing, so strComment is
        /// reset first to avoid returning a comment from an earlier archive. Returns an empty
        /// string, never null, when the archive has none.
        /// </summary>
        public string GetComment() {
            strComment = null;
            XzListZipContents(this.hUnzip);
            if (string.IsNullOrEmpty(strComment)) {
                return "";
            } else {
                return strComment;
            }
        }

        /// <summary>
        /// The flag must be false before unzipping, or the preprocessing callback would redirect
        /// entries to memory instead of the folder. A non-zero native result (a wrong password, a
        /// damaged archive) throws IOException.
        /// </summary>
        public void UnZip(String strPathTo, String strPass) {
            if (!Directory.Exists(strPathTo))
                Directory.CreateDirectory(strPathTo);
            bolUnZipMemo = false;
            XzSetUnzipToFolderA(this.hUnzip, strPathTo);
            XzSetEncryptionPasswordA(this.hUnzip, strPass);
            XzSetEncryptionMethod(this.hUnzip, 0);
            XzSetEncryptionStrength(this.hUnzip, 256);
            // Paths are not preserved, so every entry lands directly in strPathTo; entries with
            // the same name in different folders overwrite each other, as SkipIfExisting is false.
            XzSetPreservePaths(this.hUnzip, false);
            XzSetProcessSubfolders(this.hUnzip, false);
            XzSetCompressionLevel(this.hUnzip, 6);
            XzSetSpanMultipleDisks(this.hUnzip, 0);
            XzSetSkipIfExisting(this.hUnzip, false);
            XzSetSkipIfNotExisting(this.hUnzip, false);
            XzSetSkipIfOlderDate(this.hUnzip, false);
            XzSetSkipIfOlderVersion(this.hUnzip, false);
            int result = XzUnzip(this.hUnzip);
            if (result != 0)
                throw new IOException("XzUnzip: " + result);
        }

        /// <summary>
        /// Returns true only when the native zip call reports 0. The archive is written without a
        /// password.
        /// </summary>
        public bool Zip(String strZipFile, String strFileOrFloder) {
            bolUnZipMemo = false;
            XzSetZipFilenameA(this.hUnzip, strZipFile);
            XzSetFilesToProcessA(this.hUnzip, strFileOrFloder);
            XzSetProcessSubfolders(this.hUnzip, true);
            XzSetFilesToExcludeA(this.hUnzip, "");
            XzSetEncryptionPasswordA(this.hUnzip, "");
            XzSetEncryptionMethod(this.hUnzip, 0);
            XzSetEncryptionStrength(this.hUnzip, 256);
            XzSetPreservePaths(this.hUnzip, false);
            XzSetCompressionLevel(this.hUnzip, 6);
            XzSetSpanMultipleDisks(this.hUnzip, 0);
            XzSetSkipIfExisting(this.hUnzip, false);
            XzSetSkipIfNotExisting(this.hUnzip, false);
            XzSetSkipIfOlderDate(this.hUnzip, false);
            XzSetSkipIfOlderVersion(this.hUnzip, false);
            if (XzZip(this.hUnzip) == 0) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Entries are gathered in the callback into DicbufMemo, which is cleared first; the same
        /// dictionary instance is returned, so a later call on this object empties what an earlier
        /// caller holds. A non-zero native result throws IOException.
        /// </summary>
        public Dictionary<String, byte[]> UnZipToMemo(String strPass) {
            bolUnZipMemo = true;
            DicbufMemo.Clear();
            XzSetEncryptionPasswordA(this.hUnzip, strPass);
            XzSetEncryptionMethod(this.hUnzip, 0);
            XzSetEncryptionStrength(this.hUnzip, 256);
            XzSetPreservePaths(this.hUnzip, false);
            XzSetProcessSubfolders(this.hUnzip, false);
            XzSetCompressionLevel(this.hUnzip, 6);
            XzSetSpanMultipleDisks(this.hUnzip, 0);
            XzSetSkipIfExisting(this.hUnzip, false);
            XzSetSkipIfNotExisting(this.hUnzip, false);
            XzSetSkipIfOlderDate(this.hUnzip, false);
            XzSetSkipIfOlderVersion(this.hUnzip, false);
            int result = XzUnzip(this.hUnzip);
            if (result != 0)
                throw new IOException("XzUnzip: " + result);
            return DicbufMemo;
        }

        /// <summary>
        /// Each entry is decompressed with one shared compression handle and written below
        /// strPathTo. Output files are opened in Append mode, so running twice into the same folder
        /// doubles their contents.
        /// </summary>
        public void MemoryUnZip(Dictionary<String, byte[]> DicbufMemo, String strPathTo, String strMemoPwd) {
            IntPtr hComp = XcCreateXceedCompressionA("XCEED-LICENSE-KEY-PLACEHOLDER");
            XcSetEncryptionPasswordA(hComp, strMemoPwd);
            if (!Directory.Exists(strPathTo))
                Directory.CreateDirectory(strPathTo);
            foreach (String szFilename in DicbufMemo.Keys) {
                // Entries whose names would resolve outside strPathTo are skipped rather than
                // written.
                String strEntryPath = GetEntryPath(strPathTo, szFilename);
                if (strEntryPath == null)
                    continue;
                IntPtr pcUncompressed = IntPtr.Zero;
                IntPtr pdwUncompressedSize = IntPtr.Zero;
                XcUncompress(hComp, DicbufMemo[szFilename], DicbufMemo[szFilename].Length, ref pcUncompressed, ref pdwUncompressedSize, true);

                // Both the data pointer and the size must be non-zero; an empty result writes
                // nothing and leads to a second attempt on the same input.
                if (pcUncompressed != IntPtr.Zero && pdwUncompressedSize != IntPtr.Zero) {
                    byte[] bytes = new byte[(Int32)pdwUncompressedSize];
                    Marshal.Copy(pcUncompressed, bytes, 0, (Int32)pdwUncompressedSize);
                    using (FileStream FStreamto = new FileStream(strEntryPath, FileMode.Append)) {
                        FStreamto.Write(bytes, 0, bytes.Length);
                    }
                    // The native buffer is freed with the COM task allocator only after its bytes
                    // are copied and written.
                    Marshal.FreeCoTaskMem(pcUncompressed);
                } else {
                    XcUncompress(hComp, DicbufMemo[szFilename], DicbufMemo[szFilename].Length, ref pcUncompressed, ref pdwUncompressedSize, true);
                    if (pcUncompressed != IntPtr.Zero && pdwUncompressedSize != IntPtr.Zero) {
                        byte[] bytes = new byte[(Int32)pdwUncompressedSize];
                        Marshal.Copy(pcUncompressed, bytes, 0, (Int32)pdwUncompressedSize);
                        using (FileStream FStreamto = new FileStream(strEntryPath, FileMode.Append)) {
                            FStreamto.Write(bytes, 0, bytes.Length);
                        }
                        Marshal.FreeCoTaskMem(pcUncompressed);
                    }
                }
            }
            XcDestroyXceedCompression(hComp);
            hComp = IntPtr.Zero;
        }

        /// <summary>
        /// Returns the full target path, or null when the entry name resolves outside the base
        /// folder. The trailing separator stops a sibling such as "out2" from matching a base of
        /// "out". Comparison ignores case, as Windows paths do.
        /// </summary>
        private static String GetEntryPath(String strPathTo, String szFilename) {
            String strBase = Path.GetFullPath(strPathTo);
            if (!strBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                strBase += Path.DirectorySeparatorChar;
            String strTarget = Path.GetFullPath(Path.Combine(strBase, szFilename));
            if (!strTarget.StartsWith(strBase, StringComparison.OrdinalIgnoreCase))
                return null;
            return strTarget;
        }

        private void XceedZipCallbackProc(int wXceedMessage, IntPtr lParam) {
            try {
                switch (wXceedMessage) {
                    case XM_ZIPCOMMENT: {
                            xcdZipCommentParamsA S = (xcdZipCommentParamsA)Marshal.PtrToStructure(lParam, typeof(xcdZipCommentParamsA));
                            strComment = S.szComment;
                        }
                        break;
                    // In memory mode, setting xDestination to 1 sends the entry to
                    // XM_UNZIPPINGMEMORYFILE instead of disk; the changed struct must be written
                    // back to lParam for the library to see it.
                    case XM_UNZIPPREPROCESSINGFILE: {
                            if (bolUnZipMemo) {
                                xcdUnzipPreprocessingFileParamsA S = (xcdUnzipPreprocessingFileParamsA)Marshal.PtrToStructure(lParam, typeof(xcdUnzipPreprocessingFileParamsA));
                                S.xDestination = 1;
                                Marshal.StructureToPtr(S, lParam, true);
                            }
                        }
                        break;
                    // Copies the native buffer because it is only valid during the callback.
                    // Data arriving again under the same entry name is appended.
                    case XM_UNZIPPINGMEMORYFILE: {
                            xcdUnzippingMemoryFileParamsA S = (xcdUnzippingMemoryFileParamsA)Marshal.PtrToStructure(lParam, typeof(xcdUnzippingMemoryFileParamsA));
                            byte[] bytes = new byte[S.dwDataSize];
                            Marshal.Copy(S.pbUncompressedData, bytes, 0, S.dwDataSize);
                            byte[] prev;
                            if (DicbufMemo.TryGetValue(S.szFilename, out prev)) {
                                byte[] merged = new byte[prev.Length + bytes.Length];
                                Buffer.BlockCopy(prev, 0, merged, 0, prev.Length);
                                Buffer.BlockCopy(bytes, 0, merged, prev.Length, bytes.Length);
                                DicbufMemo[S.szFilename] = merged;
                            } else {
                                DicbufMemo.Add(S.szFilename, bytes);
                            }
                        } break;
                    default:
                        break;
                }
            } catch (Exception ex) {
                throw ex;
            }
        }
    }
}
