/*
 * Reads a tender package (a zip) and exposes the current section's PBZB.xml as tables and nodes.
 * InitFormFile finds each PBZB.xml at the root or exactly one folder deep. It records each
 * section's folder in m_Sections and its GCBH in BiaoDuanBM in the same sorted order, and leaves
 * the first section loaded. SeparateZBFile extracts the section chosen by MultIndex to TmpPath\ZB,
 * and SpearetePBZB then splits the bill of quantities and chapter notes out of its PBZB.xml. The
 * Get* methods read whichever PBZB is loaded, so they need InitFormFile, CreateFormPBZB or
 * SpearetePBZB to have run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 招标文件（答疑文件）包：一个 zip 文件，根目录下是 PBZB.xml 和它列出的文件（ZBFile 的 FileName、图纸的 CADTenderName）；
    /// 有多个标段时每个标段一个目录（按目录名排序），各有自己的 PBZB.xml。
    /// PBZB.xml 中 /XiangMuInfo/BiaoShu 下：ZBInfo 是招标信息（GCBH 为标段编号），TBFileTender/TBFileMx 是投标文件的各节点
    /// （内容为 FileBase64），TBFileTenderOther/TBFileMx 是其他文件，ZBFileTender/ZBFile 是包中的文件，CADTender 是图纸，
    /// KBYiLanBiao/Item 是开标一览表的各项；/XiangMuInfo/JingJiBiao/EcoMain 是工程量清单，/XiangMuInfo/SMJ 是各章的说明。
    /// </summary>
    public class ZBFileInfo
    {
        /// <summary>
        /// Set by InitFormFile; OpenPackage reopens the zip from this path on each use, so the file
        /// must still exist when SeparateZBFile runs.
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// 各标段在包中的目录（"" 为根目录，否则以 / 结尾）。
        /// </summary>
        private List<string> m_Sections = new List<string>();
        /// <summary>
        /// Replaced by every LoadPBZB call; ZBInfo and all Get* methods read this document.
        /// </summary>
        private XmlDocument m_PBZB;

        /// <summary>
        /// 解包的临时目录：标段的文件解到其下的 ZB 目录。
        /// </summary>
        public string TmpPath { get; set; }
        /// <summary>
        /// 包中各标段的编号，以 ★ 连接。
        /// </summary>
        public string BiaoDuanBM { get; set; }
        /// <summary>
        /// 标段类型，"1" 为带工程量清单。
        /// </summary>
        public string BiaoDuanType { get; set; }
        /// <summary>
        /// 要解开的标段在 BiaoDuanBM 中的序号。
        /// </summary>
        public int MultIndex { get; set; }
        public string UseZBTempCode { get; set; }

        /// <summary>
        /// 当前标段的 PBZB.xml。
        /// </summary>
        public XmlDocument PBZB
        {
            get { return m_PBZB; }
        }

        /// <summary>
        /// 当前标段的招标信息（PBZB.xml 的 ZBInfo）。
        /// </summary>
        public XmlElement ZBInfo
        {
            // Needs a loaded PBZB; returns null if the document has no ZBInfo, which LoadPBZB
            // rejects.
            get { return (XmlElement)m_PBZB.SelectSingleNode("/XiangMuInfo/BiaoShu/ZBInfo"); }
        }

        /// <summary>
        /// 按地区建立（有 TorveRex.Bizlogic.{area}.ZBFileInfo 时用它），tmpPath 为解包的临时目录。
        /// </summary>
        public static ZBFileInfo CreateInstance(string area, string tmpPath)
        {
            // Same region-subclass lookup as in TBContext.CreateInstance; only TmpPath is set
            // here, and the package or PBZB is loaded later.
            Type type = typeof(ZBFileInfo).Assembly.GetType("TorveRex.Bizlogic." + area + ".ZBFileInfo") ?? typeof(ZBFileInfo);
            ZBFileInfo info = (ZBFileInfo)Activator.CreateInstance(type);
            info.TmpPath = tmpPath;
            return info;
        }

        /// <summary>
        /// 由已解开的 PBZB.xml（如模板临时目录下的）建立。
        /// </summary>
        public static ZBFileInfo CreateFormPBZB(TBContext context, string pbzbXml)
        {
            // TmpPath becomes the folder holding the XML, so a later SpearetePBZB writes its ZB
            // folder beside it; no package file name is set on this object.
            ZBFileInfo info = CreateInstance(context.Area, Path.GetDirectoryName(pbzbXml));
            info.LoadPBZB(File.ReadAllBytes(pbzbXml));
            return info;
        }

        /// <summary>
        /// 读取招标（答疑）文件包：各标段的编号，第一个标段的信息。不是 zip 文件或包中没有 PBZB.xml 时抛出 InvalidDataException。
        /// </summary>
        public virtual void InitFormFile(string fileName)
        {
            m_FileName = fileName;
            List<byte[]> pbzbs = new List<byte[]>();
            using (ZipArchive zip = OpenPackage())
            {
                // The ordinal sort of FullName fixes the section order, so m_Sections, BiaoDuanBM
                // and MultIndex all use the same index. Example: entries B/PBZB.xml and A/PBZB.xml
                // give sections "A/" then "B/".
                foreach (ZipArchiveEntry entry in zip.Entries.OrderBy(e => e.FullName, StringComparer.Ordinal))
                {
                    string name = entry.FullName.Replace('\\', '/');
                    // Accepts PBZB.xml at the root or exactly one folder deep, because the only
                    // '/' must sit just before the file name. Example: "A/PBZB.xml" has length 10
                    // and its '/' at index 1 = 10 - 9, so it is taken; "A/B/PBZB.xml" is not.
                    if (name == "PBZB.xml" || (name.EndsWith("/PBZB.xml") && name.IndexOf('/') == name.Length - 9))
                    {
                        // Removing the 8 characters of "PBZB.xml" leaves the section prefix: "A/"
                        // in the example, or "" for the root.
                        m_Sections.Add(name.Substring(0, name.Length - 8));
                        // The bytes are read now because the zip is closed before they are parsed.
                        pbzbs.Add(ReadEntry(entry));
                    }
                }
            }
            if (m_Sections.Count == 0)
            {
                throw new InvalidDataException("“" + Path.GetFileName(fileName) + "”不是有效的招标文件：没有 PBZB.xml。");
            }
            List<string> bms = new List<string>();
            foreach (byte[] pbzb in pbzbs)
            {
                // Each LoadPBZB replaces m_PBZB, so GCBH is read from each section in turn; a
                // section without ZBInfo aborts the whole call.
                LoadPBZB(pbzb);
                bms.Add(ZBInfo.GetAttribute("GCBH"));
            }
            // Example: sections with GCBH 01 and 02 give "01★02".
            BiaoDuanBM = string.Join("★", bms);
            // Reloads section 0 so the object ends on the first section, whatever MultIndex holds.
            LoadPBZB(pbzbs[0]);
        }

        /// <summary>
        /// 把第 MultIndex 个标段的文件解到 TmpPath\ZB（先清空），再分出 PBZB.xml 中的文件。不在 ZB 目录内的文件不解开。
        /// </summary>
        public virtual void SeparateZBFile()
        {
            string zbPath = Path.Combine(TmpPath, "ZB");
            // Old contents are removed so that files from a previously extracted section cannot
            // remain.
            if (Directory.Exists(zbPath))
            {
                Directory.Delete(zbPath, true);
            }
            Directory.CreateDirectory(zbPath);
            // The trailing separator makes the prefix test below match only paths inside ZB, not a
            // sibling folder such as ZB2.
            string root = Path.GetFullPath(zbPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // MultIndex must be below the number of sections found by InitFormFile, or the indexer
            // throws ArgumentOutOfRangeException.
            string section = m_Sections[MultIndex];
            using (ZipArchive zip = OpenPackage())
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string name = entry.FullName.Replace('\\', '/');
                    // Skips other sections and directory entries (names ending in '/'); with the
                    // root section "", every file entry matches.
                    if (!name.StartsWith(section) || name.EndsWith("/"))
                    {
                        continue;
                    }
                    // Cutting off the section prefix puts the section's files directly under ZB,
                    // and GetFullPath resolves any ".." before the check. Example: section "A/"
                    // and entry "A/doc/x.pdf" give ZB\doc\x.pdf.
                    string target = Path.GetFullPath(Path.Combine(zbPath, name.Substring(section.Length)));
                    if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    {
                        Golobal.Log.Info("招标文件中的文件不在解包目录内，未解开：" + entry.FullName);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Overwrites any existing file of the same name.
                    entry.ExtractToFile(target, true);
                }
            }
            // The section always contains a PBZB.xml, because sections are recorded only where one
            // was found.
            SpearetePBZB(Path.Combine(zbPath, "PBZB.xml"));
        }

        /// <summary>
        /// 读取 PBZB.xml，把其中的工程量清单（EcoMain.xml）和各章说明（SMJ.xml）写到 TmpPath\ZB。
        /// </summary>
        public virtual void SpearetePBZB(string pbzbXml)
        {
            // Loads the file before the cuts, so PBZB holds the contents as extracted and
            // BiaoDuanType and UseZBTempCode come from this section.
            LoadPBZB(File.ReadAllBytes(pbzbXml));
            string zbPath = Path.Combine(TmpPath, "ZB");
            // Created here as well, because this method can run without SeparateZBFile, for
            // example after CreateFormPBZB.
            Directory.CreateDirectory(zbPath);
            ComFunction.CutXmlNode(Path.Combine(zbPath, "EcoMain.xml"), pbzbXml, "/XiangMuInfo/JingJiBiao/EcoMain");
            ComFunction.CutXmlNode(Path.Combine(zbPath, "SMJ.xml"), pbzbXml, "/XiangMuInfo/SMJ");
        }

        /// <summary>
        /// 包中的文件：FileType、FileName、SignatureType、TenderLx。
        /// </summary>
        public DataView GetZBFileTender()
        {
            DataTable table = new DataTable();
            // All columns hold strings; a missing attribute gives an empty string.
            foreach (string column in new[] { "FileType", "FileName", "SignatureType", "TenderLx" })
            {
                table.Columns.Add(column);
            }
            foreach (XmlElement file in m_PBZB.SelectNodes("/XiangMuInfo/BiaoShu/ZBFileTender/ZBFile"))
            {
                table.Rows.Add(file.GetAttribute("FileType"), file.GetAttribute("FileName"), file.GetAttribute("SignatureType"), file.GetAttribute("TenderLx"));
            }
            return table.DefaultView;
        }

        /// <summary>
        /// 投标文件的各节点：RealName、DisplayType、FileCatalog、BinFile（内容）、IsNeedQianZhang。
        /// </summary>
        public DataView GetTBFileTender()
        {
            return GetTBFiles("TBFileTender", true);
        }

        /// <summary>
        /// 其他文件：RealName、FileCatalog、BinFile。
        /// </summary>
        public DataView GetTBFileTenderOther()
        {
            return GetTBFiles("TBFileTenderOther", false);
        }

        /// <summary>
        /// 图纸：其下每组的每个节点带 CADTenderName（包中的文件名）；没有图纸时是一个空节点。
        /// </summary>
        public XmlNode GetZBFileCAD()
        {
            // The fallback element is created by the document but not attached to it, so callers
            // can iterate it without a null check.
            return m_PBZB.SelectSingleNode("/XiangMuInfo/BiaoShu/CADTender") ?? m_PBZB.CreateElement("CADTender");
        }

        private DataView GetTBFiles(string group, bool withType)
        {
            DataTable table = new DataTable();
            table.Columns.Add("RealName");
            table.Columns.Add("FileCatalog");
            // BinFile is the only typed column; the other columns hold strings.
            table.Columns.Add("BinFile", typeof(byte[]));
            if (withType)
            {
                table.Columns.Add("DisplayType");
                table.Columns.Add("IsNeedQianZhang");
            }
            foreach (XmlElement file in m_PBZB.SelectNodes("/XiangMuInfo/BiaoShu/" + group + "/TBFileMx"))
            {
                DataRow row = table.NewRow();
                row["RealName"] = file.GetAttribute("FileName");
                row["FileCatalog"] = file.GetAttribute("FileCatalog");
                // An empty FileBase64 gives an empty array; text that is not Base64 throws
                // FormatException and aborts the whole table.
                row["BinFile"] = Convert.FromBase64String(file.GetAttribute("FileBase64"));
                if (withType)
                {
                    row["DisplayType"] = file.GetAttribute("DisplayType");
                    row["IsNeedQianZhang"] = file.GetAttribute("IsNeedQianZhang");
                }
                table.Rows.Add(row);
            }
            return table.DefaultView;
        }

        private ZipArchive OpenPackage()
        {
            try
            {
                // The caller owns the returned archive and must dispose it; both callers do so
                // with a using block.
                return ZipFile.OpenRead(m_FileName);
            }
            catch (InvalidDataException)
            {
                // Only a corrupt or non-zip file is rewrapped with a message that names the file;
                // other errors, such as a missing file, pass through unchanged.
                throw new InvalidDataException("“" + Path.GetFileName(m_FileName) + "”不是有效的招标文件。");
            }
        }

        private static byte[] ReadEntry(ZipArchiveEntry entry)
        {
            using (Stream stream = entry.Open())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private void LoadPBZB(byte[] pbzb)
        {
            // Parsed from an in-memory copy, so no file handle stays open.
            XmlDocument doc = new XmlDocument();
            using (MemoryStream ms = new MemoryStream(pbzb))
            {
                doc.Load(ms);
            }
            m_PBZB = doc;
            // m_PBZB has already been replaced by the time this throws.
            if (ZBInfo == null)
            {
                throw new InvalidDataException("PBZB.xml 中没有招标信息（ZBInfo）。");
            }
            // Attributes missing from ZBInfo become empty strings.
            BiaoDuanType = ZBInfo.GetAttribute("BiaoDuanType");
            UseZBTempCode = ZBInfo.GetAttribute("UseZBTempCode");
        }
    }
}
