/*
 * Shows an Excel-type project document as a PDF and offers exports of its original template, its
 * stored copy, and every Word/Excel template in the project. ShowLoad adds an export-all button
 * and, unless IsOnGen is set, calls InitDoc2Pdf. InitDoc2Pdf reuses an existing PDF or converts
 * the stored document into one, then displays it. ConvertToPDF uses the same InitDoc2Pdf step
 * before handing off to the base class. The conversion shares the pdfPath, docPath and tagex
 * fields. The Excel extension is chosen from the first two bytes of the data: 80,75 maps to xlsx
 * and 208,207 maps to xls.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Diagnostics;
using Alvorio.CtlSkin;
using TorveRex.Bizlogic.Common;
using AlvorioWinLib.Common;
using Alvorio.Data;
using System.Drawing;
using TorveRex.Bizlogic;


namespace TorveRex.UI.DORRIRIA
{
    [TorveRex.Bizlogic.TBUI("26")]
    public class frmExcelImport : TorveRex.UI.WordShow.MeterialImport
    {
        protected string ExcelPath = "";
        /// <summary>
        /// Set by InitDoc2Pdf from the document header. It stays empty until a header matches.
        /// </summary>
        protected string tagex = "";

        /// <summary>
        /// Applies the same check as the export class: the full path must start with the folder's
        /// full path plus a separator, compared case-insensitively.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        //文档特殊处理
        private string InitDoc2Pdf()
        {
            // Returns "" when the PDF is ready or the step is skipped, and otherwise returns the
            // converter's error message. pdfPath first points at the stored PDF and is reassigned
            // during conversion.
            pdfPath = base.TBContext.ProjectFileInfo.GetPDFFile(base.OpenNodeName, base.FileCatalog);
            // Display type "66" hides the import, edit and export buttons and skips conversion.
            if (base.DisplayType == "66")
            {
                this.btnStartImportFile.Visible = false;
                this.btnEdit.Visible = false;
                this.btnExp.Visible = false;
                return "";
            }
            // An already stored PDF is reused as it is, and ShowLoad then displays it.
            if (System.IO.File.Exists(pdfPath))
                return "";
            // Without edit permission and with no PDF yet, a warning page replaces the viewer and
            // no conversion is attempted.
            if (!TorveRex.Bizlogic.Common.SystemInfo.IsAllowEdit())
            {
                base.InitWarningPage(mainPanel, fileShowCtl1.Location, fileShowCtl1.Size, "WordQTips");
                return "";
            }

            // The overlay and progress bar appear only when IsOnGen is false. The same flag is
            // passed negated to ConvertFile2PDF.
            if (!IsOnGen)
            {
                base.ShowOpaqueLayer(mainPanel, 125 ,true ,false);
                base.TBContext.FireInitProcessBar("正在转换PDF", 0, 100);            
            }
            // If no stored document exists, the EmptyDoc resource is saved under this node and the
            // path is fetched again, so conversion always has a file to read.
            docPath = base.TBContext.ProjectFileInfo.GetFile(base.OpenNodeName, base.FileCatalog, "0", true);
            if (!System.IO.File.Exists(docPath))
            {
                base.TBContext.ProjectFileInfo.SaveFileBinary(base.OpenNodeName, base.FileCatalog, TorveRex.Bizlogic.Properties.Resources.EmptyDoc, "", "0");
                docPath = base.TBContext.ProjectFileInfo.GetFile(base.OpenNodeName, base.FileCatalog, "0", true);
            }
            // Only the first two of the four bytes read are compared. Read errors are swallowed,
            // and the stream is closed in finally.
            System.IO.FileStream excelfile = new FileStream(docPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            try
            {
                byte[] btExcel = new byte[5];
                excelfile.Read(btExcel, 0, 4);
                if (btExcel[0] == 80 && btExcel[1] == 75)
                {
                    tagex = "xlsx";
                }
                else if (btExcel[0] == 208 && btExcel[1] == 207)
                {
                    tagex = "xls";
                }
            }
            catch
            {
            }
            finally
            {
                if (excelfile != null)
                    excelfile.Close();
            }

            // The converter gets a copy that carries the detected extension. For docPath "D", this
            // is "D.xlsx", and the PDF is written to "D.pdf".
            string xlsPath = docPath + "." + tagex;
            base.TBContext.FileOpi.Copy(docPath, xlsPath, true);
            pdfPath = docPath + ".pdf";
            base.TBContext.FireDoProcess("", 30);//进度条触发
            // A non-empty message means conversion failed. The progress bar is ended and the
            // message is returned without saving a PDF.
            string strPdfMsg = new ZtbFileExternalProxy().ConvertFile2PDF(xlsPath, pdfPath, true, !IsOnGen);          
            if (!string.IsNullOrEmpty(strPdfMsg))
            {
                base.TBContext.FireProcessEnd();
                return strPdfMsg;
            }
            base.TBContext.FireDoProcess("", 80);//进度条触发
            // MergeWithWater returns the path that is then saved. The update that follows sets
            // FileLx to 8 for this node, which is the value btnExp_Click checks before sniffing
            // the header.
            pdfPath = base.TBContext.ProjectFileInfo.MergeWithWater(pdfPath, base.TBContext.ProjectFileInfo.CurrentProject.WaterPath,base.TBContext);
            base.TBContext.ProjectFileInfo.SavePDF(base.OpenNodeName, base.FileCatalog, pdfPath);

            //更新Excel文件类型
                base.TBContext.ProjectFileInfo.ExecuteNonQuery("update TBFiles set FileLx= 8 where RealName='" + (base.OpenNodeName ?? "").Replace("'", "''") + "' and FileCatalog='" + (base.FileCatalog ?? "").Replace("'", "''") + "'");

            base.TBContext.FireDoProcess("", 100);//进度条触发
            return "";
        }
        

        /// <summary>
        /// Editing is not offered for this document type; only an information message is shown.
        /// </summary>
        protected override void btnEdit_Click(object sender, EventArgs e)
        {
            MsgBox.ShowInformation("该类型文档暂不支持编辑功能！");
        }

        /// <summary>
        /// Exports the original template bytes for this FileCatalog, taken from the FileBase64
        /// attribute of the matching TBFileMx in the template PBZB.xml.
        /// </summary>
        protected override void btnStartImportFile_Click(object sender, EventArgs e)
        {
            string templet = (base.TBContext.GetTemplatePath() + "\\tmp\\PBZB.xml");
            XmlDocument doctemplet = new XmlDocument();
            doctemplet.Load(templet);
            XmlNode templetfileMx = doctemplet.SelectSingleNode("//XiangMuInfo/BiaoShu/TBFileTender/TBFileMx[@FileCatalog='" + base.FileCatalog + "']");
            byte[] fileData = System.Convert.FromBase64String(templetfileMx.Attributes["FileBase64"].Value);
            string filelx = base.TBContext.ProjectFileInfo.GetFileLX(base.OpenNodeName, base.FileCatalog);
            string filetag =  base.TBContext.ProjectFileInfo.GetFileTagByFileLx(filelx);
            // A recognised header overrides the tag derived from FileLx. For example, data
            // starting 208,207 is saved as xls whatever GetFileTagByFileLx returned. The Length
            // check keeps one-byte data from being indexed past its end.
            if (fileData.Length > 1 && fileData[0] == 80 && fileData[1] == 75)
            {
                filetag = "xlsx";
            }
            else if (fileData.Length > 1 && fileData[0] == 208 && fileData[1] == 207)
            {
                filetag = "xls";
            }

            // With no tag, the filter falls back to SystemInfo.GetFilter for pdf/jpg.
            if (string.IsNullOrEmpty(filetag))
                saveFileDialog2.Filter = TorveRex.Bizlogic.Common.SystemInfo.GetFilter("*.pdf;*.jpg");
            else
                saveFileDialog2.Filter = "支持文件类型(*."+ filetag +")|*."+ filetag;
            string FileName = templetfileMx.Attributes["FileName"].Value.ToString();
            saveFileDialog2.FileName = FileName;
            // Either branch writes the decoded bytes, replacing any existing file at the chosen
            // path.
            if (saveFileDialog2.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(saveFileDialog2.FileName))
                {
                    File.WriteAllBytes(saveFileDialog2.FileName, fileData);
                }
                else
                {
                    File.WriteAllBytes(saveFileDialog2.FileName, fileData);
                }
                MsgBox.ShowInformation("已成功导出原始文档!");
            }

        }
        /// <summary>
        /// Exports the stored working document rather than the template. When FileLx is "8", the
        /// save extension comes from the file's header; otherwise it comes from the FileLx mapping.
        /// </summary>
        protected override void btnExp_Click(object sender, EventArgs e)
        {
            string docPath = base.TBContext.ProjectFileInfo.GetFile(base.OpenNodeName, base.FileCatalog, "0", true);
            if (File.Exists(docPath))
            {
                string filelx = base.TBContext.ProjectFileInfo.GetFileLX(base.OpenNodeName, base.FileCatalog);
                string filetag =  base.TBContext.ProjectFileInfo.GetFileTagByFileLx(filelx);
                if (filelx =="8")//达到后缀 可能是xlsx
                {
                        System.IO.FileStream excelfile = new FileStream(docPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        try
                        {
                            byte[] btExcel = new byte[5];
                            excelfile.Read(btExcel, 0, 4);
                            if (btExcel[0] == 80 && btExcel[1] == 75)
                            {
                                filetag = "xlsx";
                            }
                            else if (btExcel[0] == 208 && btExcel[1] == 207)
                            {
                                filetag = "xls";
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (excelfile != null)
                                excelfile.Close();
                        }
                }
                if (string.IsNullOrEmpty(filetag))
                    saveFileDialog1.Filter = TorveRex.Bizlogic.Common.SystemInfo.GetFilter("*.pdf;*.jpg");
                else
                    saveFileDialog1.Filter = "支持文件类型(*." + filetag + ")|*." + filetag;
                // The default name is the project name, the node name and the tag. Project "P",
                // node "N" and tag "xlsx" give "PN.xlsx".
                saveFileDialog1.FileName = base.TBContext.ProjectFileInfo.CurrentProject.XiangMuMC + base.OpenNodeName + "." + filetag;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // An existing target is overwritten only after the user confirms.
                    if (File.Exists(saveFileDialog1.FileName))
                    {
                        if (MsgBox.ShowQuestionYesNo("文件已经存在，是否覆盖？"))
                        {
                            base.TBContext.FileOpi.Copy(docPath, saveFileDialog1.FileName, true);
                        }
                    }
                    else
                    {
                        base.TBContext.FileOpi.Copy(docPath, saveFileDialog1.FileName, true);
                    }
                    MsgBox.ShowInformation("导出成功!");
                }
            }
            else
            {
                // This message is shown when no stored document exists for this node.
                MsgBox.ShowInformation("招标文件中未提供原始文档");
            }
        }

        /// <summary>
        /// The export-all button is added to mainPanel on every call, before the IsOnGen check.
        /// When IsOnGen is true, the form returns with no PDF shown.
        /// </summary>
        public override void ShowLoad()
        {
            //导出全部文件按钮
            Button btnStartImportAllFile = new Button();
            btnStartImportAllFile.BackColor = System.Drawing.Color.Transparent;
            btnStartImportAllFile.BackgroundImage = global::TorveRex.UI.DORRIRIA.Properties.Resources.导出所有文档2;
            btnStartImportAllFile.Cursor = System.Windows.Forms.Cursors.Hand;
            btnStartImportAllFile.FlatAppearance.BorderSize = 0;
            btnStartImportAllFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnStartImportAllFile.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            btnStartImportAllFile.Location = new System.Drawing.Point(442, 7);
            btnStartImportAllFile.Name = "btnStartImportAllFile";
            btnStartImportAllFile.Size = new System.Drawing.Size(115, 26);
            btnStartImportAllFile.TabIndex = 5;
            btnStartImportAllFile.TextAlign = ContentAlignment.BottomCenter;  
            btnStartImportAllFile.UseVisualStyleBackColor = true;
            btnStartImportAllFile.Click += new System.EventHandler(this.btnStartImportAllFile_Click);
            this.mainPanel.Controls.Add(btnStartImportAllFile);

            if (IsOnGen)
                return;

            // On a conversion error, the progress bar and overlay are cleared and SetButtonUI is
            // skipped. On success, the PDF is shown if it exists.
            string strPdfMsg = this.InitDoc2Pdf();
            if (!string.IsNullOrEmpty(strPdfMsg))
            {
                base.TBContext.FireProcessEnd();
                base.HideOpaqueLayer();
                return;
            }
            else if (System.IO.File.Exists(pdfPath))
            {
                fileShowCtl1.ShowFile(pdfPath, true);
            }

            ResourceCulture.SetButtonUI(mainPanel);
            base.HideOpaqueLayer();
            base.TBContext.FireProcessEnd();
        }

        #region 导出全部
        /// <summary>
        /// Writes every TBFileMx from the project's PbzbPath XML whose DisplayType is "25" or "26"
        /// into a new folder. For D:\out at 09:30:15 with GCMC "G", the folder is D:\out\093015\G,
        /// and any existing copy of it is deleted first.
        /// </summary>
        void btnStartImportAllFile_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = "请选择解开后招标文件存放目录";
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                return;
            string filepath = folderBrowserDialog.SelectedPath + "\\" + DateTime.Now.ToString("HHmmss") + "\\" + base.TBContext.ProjectFileInfo.CurrentProject.GCMC;
            if (System.IO.Directory.Exists(filepath))
                System.IO.Directory.Delete(filepath, true);
            System.IO.Directory.CreateDirectory(filepath);
            string templet = (base.TBContext.ProjectFileInfo.PbzbPath);
            XmlDocument doctemplet = new XmlDocument();
            doctemplet.Load(templet);
            XmlNodeList nodes = doctemplet.SelectNodes("//XiangMuInfo/BiaoShu/TBFileTender/TBFileMx");
            for (int i = 0; i < nodes.Count; i++)
            {
                string extend = "";
                string FileName = nodes[i].Attributes["FileName"].Value.ToString();
                string DisplayType = nodes[i].Attributes["DisplayType"].Value.ToString();
                byte[] fileData = System.Convert.FromBase64String(nodes[i].Attributes["FileBase64"].Value);
                // "25" always gets ".doc". "26" gets ".xlsx" or ".xls" from the header, and no
                // extension when neither matches.
                if (DisplayType == "25" || DisplayType == "26")
                {
                    if (DisplayType == "25")
                    {
                        extend = ".doc";
                    }
                    else if (DisplayType == "26")
                    {
                        if (fileData.Length > 1 && fileData[0] == 80 && fileData[1] == 75)
                        {
                            extend = ".xlsx";
                        }
                        else if (fileData.Length > 1 && fileData[0] == 208 && fileData[1] == 207)
                        {
                            extend = ".xls";
                        }
                    }
                    // Empty template data still produces an empty file after the user is told to
                    // edit it.
                    if (fileData.Length == 0)
                    {
                        MsgBox.ShowInformation("导出的模板里是空白：因代理" + FileName + "未设置模板，需自行根据招标/答疑文件要求编辑文档后再导入!");
                    }

                    string targetFile = filepath + "\\" + FileName + extend;
                    // Entries whose FileName would resolve outside the new folder are skipped.
                    if (!IsInsideFolder(filepath, targetFile))
                        continue;
                    if (File.Exists(saveFileDialog2.FileName))
                    {
                        File.WriteAllBytes(targetFile, fileData);
                    }
                    else
                    {
                        File.WriteAllBytes(targetFile, fileData);
                    }
                   
                }
            }
            // Explorer opens on the new folder once all entries have been written.
            Process.Start("Explorer", filepath);
        }
        #endregion

        #region 转换为pdf显示
        /// <summary>
        /// 转换当前打开的文件为pdf
        /// </summary>
        public override void ConvertToPDF()
        {
            try
            {
                base.TBContext.FireDoProcess("", 10);//进度条触发                
                // The result is judged by whether the PDF exists, not by the returned message. If
                // it is missing, users without edit permission are told to import the file first,
                // and others receive the conversion message.
                string strPdfMsg = this.InitDoc2Pdf();
                if (!TorveRex.Bizlogic.Common.FileOpi.Exists(pdfPath))
                {
                    if (!TorveRex.Bizlogic.Common.SystemInfo.IsAllowEdit())
                    {
                        throw new Exception("【" + base.OpenNodeName + "】文件未导入，请返回" + base.OpenNodeName + "导入！");
                    }
                    else
                    {
                        throw new Exception(strPdfMsg);
                    }
                }

                // The base conversion runs only after this form's PDF exists.
                base.ConvertToPDF();
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion
    }
}
