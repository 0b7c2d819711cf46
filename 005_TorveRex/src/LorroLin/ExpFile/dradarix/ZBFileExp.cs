/*
 * Unpacks a chosen package of type "ZB" or "DY" into a folder the user picks. ZBFileInfo expands
 * the package into a scratch folder named by a GUID under FileTemp beside the executable. Its
 * listed tender files, its CAD files and, in one case, a bill of quantities are then copied into a
 * new timestamped output folder. Every copy is checked by IsInsideFolder on both source and
 * target, and entries whose paths resolve outside the scratch or output folder are skipped. The
 * scratch folder is deleted after the success message, and Explorer is then opened on the output
 * folder.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;

using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.ProcessEventArgs;

using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using System.Xml;

namespace LorroLin.ExpFile.dradarix
{
    /// <summary>
    /// 导出招标答疑资格文件
    /// </summary>
    [TorveRex.Bizlogic.TBUI("M_ExpZBFile", true)]
    public class ZBFileExp : LorroLin.ExpFile.ZBFileExp
    {
       
        /// <summary>
        /// FileType picks the dialog filter. "ZB" adds ZF/ZS suffixes and "DY" adds CF/CS suffixes,
        /// each to the configured FileFilter and to the fixed ".ztj" prefix. For example,
        /// FileFilter ".abc" with "ZB" gives *.abcZF;*.abcZS;*.ztjZF;*.ztjZS.
        /// </summary>
        public override void ExpZBORDYFile(string FileType)
        {
            OpenFileDialog openKJFileDialog = new OpenFileDialog();
            openKJFileDialog.Title = "选择文件";
            if(FileType.Equals("ZB"))
            {
                openKJFileDialog.Filter = "招标文件、资格审查文件|*" + base.TBContext.BasicDB.FileFilter + "ZF;*"
                    + base.TBContext.BasicDB.FileFilter + "ZS";
                string ExpStr = ".ztj";
                openKJFileDialog.Filter += ";*" + ExpStr+ "ZF;*" + ExpStr + "ZS";
            }
            else if (FileType.Equals("DY"))
            {
                openKJFileDialog.Filter = "答疑文件、资审澄清文件|*" + base.TBContext.BasicDB.FileFilter + "CF;*"
                    + base.TBContext.BasicDB.FileFilter + "CS";
                string ExpStr = ".ztj";
                openKJFileDialog.Filter += ";*" + ExpStr + "CF;*" + ExpStr + "CS";
            }
            // Cancelling either dialog returns before any scratch folder is made.
            if (openKJFileDialog.ShowDialog() != DialogResult.OK)
                return;
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = "请选择解开后文件存放目录";
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                return;

            // A new GUID per run keeps repeated exports from sharing scratch space.
            string filepath = Application.StartupPath + "\\FileTemp\\" + System.Guid.NewGuid().ToString();
            TorveRex.Bizlogic.Common.DirectoryOpi.Exists(filepath, true);
            ZBFileInfo zbFileInfo = TorveRex.Bizlogic.@global.ZBFileInfo.CreateInstance(base.TBContext.Area, filepath);

            // InitFormFile must run before SeparateZBFile, because the reads below expect the
            // separated files under filepath\ZB.
            zbFileInfo.InitFormFile(openKJFileDialog.FileName);
            zbFileInfo.SeparateZBFile();
            // The output folder name is the current HHmmss time followed by BiaoDuanBM, passed
            // through ComFunction.ReplaceFileName. At 14:05:09 with BiaoDuanBM "A1", the raw name
            // is "140509A1".
            string dir = Path.Combine(folderBrowserDialog.SelectedPath,  ComFunction.ReplaceFileName(DateTime.Now.ToString("HHmmss") + zbFileInfo.BiaoDuanBM));
            TorveRex.Bizlogic.Common.DirectoryOpi.Exists(dir, true);
            // The bill of quantities is copied only when BiaoDuanType is "1" and PBZB.xml has no
            // ZBFile node with TenderLx '99'.
            if (zbFileInfo.BiaoDuanType == "1")
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filepath + "\\ZB\\PBZB.xml");
                XmlNode SumFile = doc.SelectSingleNode("XiangMuInfo/BiaoShu/ZBFileTender/ZBFile[@TenderLx='99']");
                if (SumFile == null)
                {
                    //如果不含二合一文件拷贝出来
                    string ZBAppEcoTag = base.TBContext.BasicDB.EconZBFileFilter;

                    // This normalizes the extension. "jszb" becomes ".xml", "abc" becomes ".abc",
                    // and ".abc" is kept as it is.
                    if (ZBAppEcoTag == "jszb")
                    {
                        ZBAppEcoTag = "xml";
                    }

                    if (!ZBAppEcoTag.StartsWith("."))
                    {
                        ZBAppEcoTag = "." + ZBAppEcoTag;
                    }

                    System.IO.File.Copy(filepath + "\\ZB\\EcoMain.xml", dir + "\\" + "工程量清单" + ZBAppEcoTag, true);
                }
            }

            // Each row's FileName is copied from the scratch ZB folder into the output folder,
            // replacing any file with the same name.
            DataView dvZBFile = zbFileInfo.GetZBFileTender();           
            foreach (DataRowView drv in dvZBFile)
            {
                string sourceFile = filepath + "\\ZB\\" + drv["FileName"];
                string targetFile = dir + "\\" + drv["FileName"];
                if (!IsInsideFolder(filepath + "\\ZB", sourceFile) || !IsInsideFolder(dir, targetFile))
                    continue;
                System.IO.File.Copy(sourceFile, targetFile, true);
            }
            // CAD entries sit two levels below the returned node; only those whose CADTenderName
            // file actually exists in the scratch folder are copied.
            XmlNode xmlZBTF = zbFileInfo.GetZBFileCAD();
            foreach (XmlNode childNode in xmlZBTF.ChildNodes)
            {
                foreach (XmlNode childChildNode in childNode.ChildNodes)
                {
                    string sourcePath = filepath + "\\ZB\\" + childChildNode.Attributes["CADTenderName"].Value;
                    string targetPath = dir + "\\" + childChildNode.Attributes["CADTenderName"].Value;
                    if (!IsInsideFolder(filepath + "\\ZB", sourcePath) || !IsInsideFolder(dir, targetPath))
                        continue;
                    if (File.Exists(sourcePath))
                    {
                        System.IO.File.Copy(sourcePath, targetPath, true);
                    }
                }
            }
            TorveRex.Bizlogic.Common.MsgBoxA.ShowInformation("文件解开成功!\r\n请查看" + dir + "目录");
            // Deletion waits until the message box is closed, so the scratch files remain until
            // then.
            if (System.IO.Directory.Exists(filepath))
                System.IO.Directory.Delete(filepath, true);
            TorveRex.Bizlogic.ComFunction.CallAppExRun("Explorer", dir);
            
        }

        /// <summary>
        /// Both paths are resolved to full paths and compared case-insensitively. A separator is
        /// appended to the root, so for folder C:\t\ZB the path C:\t\ZB\a.xml passes, while
        /// C:\t\ZB2\a.xml and C:\t\ZB\..\x fail.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
