/*
 * Holds at most one open SQLite project database and the files derived from it. OpenProject closes
 * any previous connection, creates the schema from the embedded ProjectFile.sql for a new file,
 * and calls LoadProject. LoadProject rebuilds CurrentProject, copies the bidder name into
 * TBContext and refills the template temp directory. The other members read and write the TBFiles,
 * ProjectInfor, ProjectInforEx and TBYiLanBiao tables through the Db property, which throws until
 * a project is open. Stored contents are written under Files in TemplateTmpPath through
 * ExportBinary. MergeWithWater stamps PDF pages with the watermark using PdfSharp.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Alvorio.Data;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TorveRex.Bizlogic.Common;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 项目文件：一个 SQLite 数据库（表结构见 Resources/ProjectFile.sql）。CurrentProject 为 null 表示没有打开项目。
    /// 打开项目时，项目中最近一次导入的 PBZB.xml 写到模板临时目录（PbzbPath），取出的文件放在其下的 Files 目录。
    /// </summary>
    public class ProjectFileInfo
    {
        /// <summary>
        /// Null means no project file is open; OpenProject replaces it, and LoadProject reads
        /// through it.
        /// </summary>
        private DB m_DB;

        public ProjectInfor CurrentProject { get; set; }
        /// <summary>
        /// 打开的项目文件。
        /// </summary>
        public string FileName { get; private set; }
        /// <summary>
        /// 当前招标文件的 PBZB.xml（模板临时目录下）。
        /// </summary>
        public string PbzbPath { get; private set; }

        /// <summary>
        /// 项目文件的扩展名：招投标文件扩展名的主干加 XM。
        /// </summary>
        public static string GetFilter()
        {
            // With a FileFilter of ".tb", for example, the pattern becomes "*.tbXM".
            return "投标项目文件|*" + BasicDB.Instance.FileFilter + "XM";
        }

        /// <summary>
        /// 打开项目文件；IfNewPrj 为 true 时新建（已有的文件被替换）。文件不存在时提示并返回 false。
        /// </summary>
        public virtual bool OpenProject(string FileName, bool IfNewPrj = false)
        {
            // This check runs before anything is closed, so a failed open leaves the current
            // project open.
            if (!IfNewPrj && !File.Exists(FileName))
            {
                MsgBoxA.ShowWarning("项目文件不存在：" + FileName);
                return false;
            }
            // The old connection is closed before a possible delete, which matters when the same
            // file is recreated with IfNewPrj.
            if (m_DB != null)
            {
                m_DB.CloseConn();
                m_DB = null;
            }
            // CurrentProject stays null if any step before LoadProject throws.
            CurrentProject = null;
            if (IfNewPrj && File.Exists(FileName))
            {
                File.Delete(FileName);
            }
            DB db = new DB("Data Source=" + FileName, ProviderType.SQLite);
            // Only a new file runs the schema script; an existing file is opened as it is.
            if (IfNewPrj)
            {
                using (StreamReader reader = new StreamReader(typeof(ProjectFileInfo).Assembly.GetManifestResourceStream("TorveRex.ProjectFile.sql")))
                {
                    db.ExecuteNonQuery(reader.ReadToEnd());
                }
            }
            m_DB = db;
            this.FileName = FileName;
            // m_DB and FileName are set first because LoadProject reads through the Db property.
            LoadProject();
            return true;
        }

        /// <summary>
        /// 读出项目信息和投标单位，把最近一次导入的 PBZB.xml 写到模板临时目录（先清空它）。
        /// </summary>
        private void LoadProject()
        {
            // Only the first ProjectInfor row is read; an empty table gives a project whose
            // strings are null and whose IsZGYS is 0.
            DataView dv = Db.ExecuteDataView("select * from ProjectInfor");
            ProjectInfor project = new ProjectInfor();
            if (dv.Count > 0)
            {
                project.XMType = dv[0]["XMType"].ToString();
                project.GCBH = dv[0]["GCBH"].ToString();
                project.GCMC = dv[0]["GCMC"].ToString();
                project.XiangMuMC = dv[0]["XiangMuMC"].ToString();
                project.ZBDL = dv[0]["ZBDL"].ToString();
                project.JSDW = dv[0]["JSDW"].ToString();
                project.UseZBTempCode = dv[0]["UseZBTempCode"].ToString();
                project.IsZGYS = dv[0]["IsZGYS"] == DBNull.Value ? 0 : Convert.ToInt32(dv[0]["IsZGYS"]);
            }
            CurrentProject = project;
            // The bidder name is copied only when it is non-empty, so an empty stored value leaves
            // TBContext.TBDW as it was.
            string tbdw = Db.ExecuteToString("select KeyValue from ProjectInforEx where KeyName=@p0", "TBDW");
            if (tbdw.Length > 0)
            {
                TBContext.Instance.TBDW = tbdw;
            }

            // The temp directory is wiped on every load, which removes earlier exports.
            // TemplateTmpPath must end with a separator because names are appended to it directly.
            string tmpPath = TBContext.Instance.TemplateTmpPath;
            if (Directory.Exists(tmpPath))
            {
                Directory.Delete(tmpPath, true);
            }
            Directory.CreateDirectory(tmpPath);
            PbzbPath = tmpPath + "PBZB.xml";
            // The row with the highest ZBDYTimes wins over the one from import 0; if there is no
            // row, PbzbPath names a file that does not exist.
            DataView pbzb = Db.ExecuteDataView("select BinFile from TBFiles where FileType='PBZB' order by ZBDYTimes desc");
            if (pbzb.Count > 0)
            {
                File.WriteAllBytes(PbzbPath, (byte[])pbzb[0]["BinFile"]);
            }
            string waterDir;
            // The watermark is always taken from import 0; WaterPath is "" when there is none.
            project.WaterPath = GetFilePathByFileType(WaterFileType, out waterDir, 0);
        }

        /// <summary>
        /// 招标文件包中水印文件（一页的 PDF）的 FileType。
        /// </summary>
        public const string WaterFileType = "108";

        /// <summary>
        /// 给 PDF 的每一页盖上水印（waterPath 的第一页，按比例放大到页面中间），存为新文件并返回其路径；
        /// 没有水印文件时原样返回 pdf。
        /// </summary>
        public string MergeWithWater(string pdf, string waterPath, TBContext context)
        {
            if (!FileOpi.Exists(waterPath))
            {
                return pdf;
            }
            // For "C:\a\b.pdf" the output is "C:\a\b_water.pdf"; the source is opened for
            // modification but saved under the new name.
            string waterPdf = Path.Combine(Path.GetDirectoryName(pdf), Path.GetFileNameWithoutExtension(pdf) + "_water.pdf");
            using (PdfDocument document = PdfReader.Open(pdf, PdfDocumentOpenMode.Modify))
            using (XPdfForm water = XPdfForm.FromFile(waterPath))
            {
                foreach (PdfPage page in document.Pages)
                {
                    double width = page.Width.Point, height = page.Height.Point;
                    // The scale fits the watermark inside the page while keeping its ratio.
                    // Example: a 595×842 page and a 200×100 watermark give min(2.975, 8.42) =
                    // 2.975, so it is drawn at 595×297.5 at x 0, y 272.25.
                    double scale = Math.Min(width / water.PointWidth, height / water.PointHeight);
                    // Append draws over the page's existing content rather than under it.
                    using (XGraphics graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                    {
                        graphics.DrawImage(water, (width - water.PointWidth * scale) / 2, (height - water.PointHeight * scale) / 2, water.PointWidth * scale, water.PointHeight * scale);
                    }
                }
                document.Save(waterPdf);
            }
            return waterPdf;
        }

        public DataView ExecuteDataView(string sql)
        {
            return Db.ExecuteDataView(sql);
        }

        public int ExecuteToInt(string sql)
        {
            return Db.ExecuteToInt(sql);
        }

        public int ExecuteNonQuery(string sql)
        {
            return Db.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 打开的项目文件的数据库；没有打开项目文件时提示先新建或打开。
        /// </summary>
        private DB Db
        {
            // Every data member below goes through here, so calls made before OpenProject throw
            // InvalidOperationException with this message.
            get { return m_DB ?? throw new InvalidOperationException("请先新建或打开项目文件！"); }
        }

        public DB GetProjectDB()
        {
            // Unlike Db, this returns null without throwing when no project is open.
            return m_DB;
        }

        /// <summary>
        /// 保存项目的一项其他信息（有则替换）。
        /// </summary>
        public void SaveProjectExInfor(string keyName, string keyValue)
        {
            // insert or replace only replaces a row when the insert conflicts with a constraint.
            // It therefore relies on the schema making KeyName unique; otherwise rows would
            // accumulate.
            Db.ExecuteNonQuery("insert or replace into ProjectInforEx (KeyName, KeyValue) values (@p0, @p1)", keyName, keyValue);
        }

        /// <summary>
        /// 项目的其他信息：KeyName、KeyValue。
        /// </summary>
        public DataView GetProjectInforEx()
        {
            return Db.ExecuteDataView("select KeyName, KeyValue from ProjectInforEx");
        }

        public void UpdateTBYiLanBiao(int id, string value)
        {
            Db.ExecuteNonQuery("update TBYiLanBiao set [Value]=@p0 where ID=@p1", value, id);
        }

        /// <summary>
        /// 新建项目时存入招标文件的一个标段：招标信息、包中的文件（第 0 次导入）、投标文件的各节点和其他文件、开标一览表。
        /// </summary>
        public void NewProject(ZBFileInfo zbFileInfo)
        {
            // SaveZBFile runs first: it replaces ProjectInfor, stores PBZB.xml and reloads the
            // project. Only then are the tender rows added as import 0.
            SaveZBFile(zbFileInfo, 0);
            foreach (DataRowView row in zbFileInfo.GetTBFileTender())
            {
                // A BinFile of DBNull makes the byte[] cast throw.
                SaveTBFile(row["FileCatalog"].ToString(), row["RealName"].ToString(), row["DisplayType"].ToString(), row["IsNeedQianZhang"].ToString(), (byte[])row["BinFile"], 0);
            }
            foreach (DataRowView row in zbFileInfo.GetTBFileTenderOther())
            {
                // Other tender files all get DisplayType "10" and an empty IsNeedQianZhang.
                SaveTBFile(row["FileCatalog"].ToString(), row["RealName"].ToString(), "10", "", (byte[])row["BinFile"], 0);
            }
            foreach (XmlElement item in zbFileInfo.PBZB.SelectNodes("/XiangMuInfo/BiaoShu/KBYiLanBiao/Item"))
            {
                // Each Item becomes one row; an ID attribute that is missing or not an integer
                // makes Convert.ToInt32 throw.
                Db.ExecuteNonQuery("insert into TBYiLanBiao (ID, MC, DW, Type, Value) values (@p0, @p1, @p2, @p3, @p4)",
                    Convert.ToInt32(item.GetAttribute("ID")), item.GetAttribute("MC"), item.GetAttribute("DW"), item.GetAttribute("Type"), item.GetAttribute("Value"));
            }
        }

        /// <summary>
        /// 存入招标（答疑）文件的一个标段（已解到 TmpPath\ZB）：招标信息替换 ProjectInfor，PBZB.xml 和包中的文件记为第
        /// zbdyTimes 次导入，PBZB.xml 写到模板临时目录。
        /// </summary>
        public void SaveZBFile(ZBFileInfo zbFileInfo, int zbdyTimes)
        {
            XmlElement info = zbFileInfo.ZBInfo;
            // Delete then insert keeps ProjectInfor at a single row; IsZGYS is 1 only for the
            // attribute value "1".
            Db.ExecuteNonQuery("delete from ProjectInfor");
            Db.ExecuteNonQuery("insert into ProjectInfor (XMType, GCBH, GCMC, XiangMuMC, ZBDL, JSDW, UseZBTempName, UseZBTempCode, IsZGYS) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                info.GetAttribute("XMType"), info.GetAttribute("GCBH"), info.GetAttribute("GCMC"), info.GetAttribute("XiangMuMC"), info.GetAttribute("ZBDL"),
                info.GetAttribute("JSDW"), info.GetAttribute("UseZBTempName"), info.GetAttribute("UseZBTempCode"), info.GetAttribute("IsZGYS") == "1" ? 1 : 0);
            string zbPath = Path.Combine(zbFileInfo.TmpPath, "ZB");
            // PBZB.xml must exist under TmpPath\ZB, or ReadAllBytes throws; it is stored with an
            // empty catalog and FileType "PBZB".
            InsertFile("", "PBZB.xml", null, null, "PBZB", zbdyTimes, File.ReadAllBytes(Path.Combine(zbPath, "PBZB.xml")));
            foreach (DataRowView row in zbFileInfo.GetZBFileTender())
            {
                string file = Path.Combine(zbPath, row["FileName"].ToString());
                // Missing files and names that resolve outside zbPath are skipped. Example: with
                // zbPath "T\ZB", "..\a.pdf" resolves to "T\a.pdf", which does not start with
                // "T\ZB\".
                if (File.Exists(file) && Path.GetFullPath(file).StartsWith(Path.GetFullPath(zbPath) + Path.DirectorySeparatorChar))
                {
                    InsertFile("", row["FileName"].ToString(), null, null, row["FileType"].ToString(), zbdyTimes, File.ReadAllBytes(file));
                }
            }
            // Reloading refreshes CurrentProject, PbzbPath and WaterPath from the rows just
            // written.
            LoadProject();
        }

        /// <summary>
        /// 投标文件的一个节点换成新的内容（原有的 PDF 随之去掉），记为第 zbdyTimes 次导入。
        /// </summary>
        public void SaveTBFile(string fileCatalog, string realName, string displayType, string isNeedQianZhang, byte[] data, int zbdyTimes)
        {
            // Delete then insert drops the old row's PDFFile and FileLx along with its content.
            DeleteTBFile(fileCatalog, realName);
            InsertFile(fileCatalog, realName, displayType, isNeedQianZhang, "0", zbdyTimes, data);
        }

        /// <summary>
        /// 删去投标文件的一个节点。
        /// </summary>
        public void DeleteTBFile(string fileCatalog, string realName)
        {
            // Only FileType '0' rows are touched, so stored tender-package files are never removed
            // here.
            Db.ExecuteNonQuery("delete from TBFiles where FileCatalog=@p0 and RealName=@p1 and FileType='0'", fileCatalog, realName);
        }

        private void InsertFile(string fileCatalog, string realName, string displayType, string isNeedQianZhang, string fileType, int zbdyTimes, byte[] data)
        {
            Db.ExecuteNonQuery("insert into TBFiles (FileCatalog, RealName, DisplayType, IsNeedQianZhang, FileType, ZBDYTimes, BinFile) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                fileCatalog, realName, displayType, isNeedQianZhang, fileType, zbdyTimes, data);
        }

        /// <summary>
        /// 保存节点的文件内容（fileType 为 "0" 是投标文件的节点）；没有这个节点时加上。fileLx 为空时不改文件类型。
        /// </summary>
        public void SaveFileBinary(string realName, string fileCatalog, byte[] data, string fileLx, string fileType)
        {
            // With no matching row, a new one is inserted as import 0 with null DisplayType and
            // IsNeedQianZhang. Otherwise only BinFile changes, and any stored PDF stays.
            if (Db.ExecuteToInt("select count(*) from TBFiles where RealName=@p0 and FileCatalog=@p1 and FileType=@p2", realName, fileCatalog, fileType) == 0)
            {
                InsertFile(fileCatalog, realName, null, null, fileType, 0, data);
            }
            else
            {
                Db.ExecuteNonQuery("update TBFiles set BinFile=@p0 where RealName=@p1 and FileCatalog=@p2 and FileType=@p3", data, realName, fileCatalog, fileType);
            }
            if (!string.IsNullOrEmpty(fileLx))
            {
                Db.ExecuteNonQuery("update TBFiles set FileLx=@p0 where RealName=@p1 and FileCatalog=@p2 and FileType=@p3", fileLx, realName, fileCatalog, fileType);
            }
        }

        /// <summary>
        /// 节点的文件在模板临时目录 Files 下的路径；isExport 为 true 时先把内容写出（没有内容时那里没有文件）。
        /// </summary>
        public string GetFile(string realName, string fileCatalog, string fileType, bool isExport)
        {
            // Catalog and name are joined before sanitizing, so "1.1" and "a/b.xls" give
            // Files\1.1_ab.xls; with isExport false the disk is not touched.
            string path = GetFilesPath() + ComFunction.ReplaceFileName(fileCatalog + "_" + realName);
            if (isExport)
            {
                ExportBinary(path, Db.ExecuteDataView("select BinFile from TBFiles where RealName=@p0 and FileCatalog=@p1 and FileType=@p2", realName, fileCatalog, fileType), "BinFile");
            }
            return path;
        }

        /// <summary>
        /// 节点的 PDF 写出后的路径；还没有 PDF 时那里没有文件。
        /// </summary>
        public string GetPDFFile(string realName, string fileCatalog)
        {
            // ".pdf" is appended to the full name, so "x.xls" becomes "…_x.xls.pdf"; the PDF is
            // rewritten or removed on every call.
            string path = GetFilesPath() + ComFunction.ReplaceFileName(fileCatalog + "_" + realName) + ".pdf";
            ExportBinary(path, Db.ExecuteDataView("select PDFFile from TBFiles where RealName=@p0 and FileCatalog=@p1 and FileType='0'", realName, fileCatalog), "PDFFile");
            return path;
        }

        public void SavePDF(string realName, string fileCatalog, string pdfPath)
        {
            Db.ExecuteNonQuery("update TBFiles set PDFFile=@p0 where RealName=@p1 and FileCatalog=@p2 and FileType='0'", File.ReadAllBytes(pdfPath), realName, fileCatalog);
        }

        public void DeletePDF(string realName, string fileCatalog)
        {
            Db.ExecuteNonQuery("update TBFiles set PDFFile=null where RealName=@p0 and FileCatalog=@p1 and FileType='0'", realName, fileCatalog);
        }

        /// <summary>
        /// 节点的文件类型（"8" 为 Excel）。
        /// </summary>
        public string GetFileLX(string realName, string fileCatalog)
        {
            return Db.ExecuteToString("select FileLx from TBFiles where RealName=@p0 and FileCatalog=@p1 and FileType='0'", realName, fileCatalog);
        }

        /// <summary>
        /// 文件类型对应的扩展名（不带点），不认识的类型为空串。
        /// </summary>
        public string GetFileTagByFileLx(string fileLx)
        {
            return fileLx == "8" ? "xls" : "";
        }

        /// <summary>
        /// 第 zbdyTimes 次导入的招标（答疑）文件中 FileType 为 fileType 的文件，写出后返回它的路径（path 为所在目录）；没有时都为空串。
        /// </summary>
        public string GetFilePathByFileType(string fileType, out string path, int zbdyTimes)
        {
            // When several rows match, only the first is written out.
            DataView dv = Db.ExecuteDataView("select RealName, BinFile from TBFiles where FileType=@p0 and ZBDYTimes=@p1", fileType, zbdyTimes);
            if (dv.Count == 0)
            {
                path = "";
                return "";
            }
            // Each import has its own folder: Files\ZB0\ for import 0, ZB1\ for import 1.
            path = GetFilesPath() + "ZB" + zbdyTimes + "\\";
            string file = path + ComFunction.ReplaceFileName(dv[0]["RealName"].ToString());
            ExportBinary(file, dv, "BinFile");
            return file;
        }

        private static string GetFilesPath()
        {
            return TBContext.Instance.TemplateTmpPath + "Files\\";
        }

        /// <summary>
        /// 把查询结果第一行的内容写到 path；没有内容（或内容为空）时删去 path 上的旧文件。
        /// </summary>
        private static void ExportBinary(string path, DataView dv, string column)
        {
            DirectoryOpi.Exists(Path.GetDirectoryName(path), true);
            // as byte[] turns DBNull into null, so no row, a null column and an empty blob all end
            // in the delete branch.
            byte[] data = dv.Count > 0 ? dv[0][column] as byte[] : null;
            if (data == null || data.Length == 0)
            {
                // File.Delete does not throw when the file is absent, so this only clears a stale
                // export left by an earlier call.
                File.Delete(path);
            }
            else
            {
                File.WriteAllBytes(path, data);
            }
        }
    }

    /// <summary>
    /// 当前项目的基本信息（项目文件的 ProjectInfor）。
    /// </summary>
    public class ProjectInfor
    {
        public string XMType { get; set; }
        /// <summary>
        /// 标段编号。
        /// </summary>
        public string GCBH { get; set; }
        /// <summary>
        /// 标段名称。
        /// </summary>
        public string GCMC { get; set; }
        public string XiangMuMC { get; set; }
        public string ZBDL { get; set; }
        public string JSDW { get; set; }
        /// <summary>
        /// 所用招标模板的代码。
        /// </summary>
        public string UseZBTempCode { get; set; }
        /// <summary>
        /// 1 为资格预审。
        /// </summary>
        public int IsZGYS { get; set; }
        /// <summary>
        /// 招标文件的水印文件（打开项目时写出），没有水印时为空串。
        /// </summary>
        public string WaterPath { get; set; }
    }
}
