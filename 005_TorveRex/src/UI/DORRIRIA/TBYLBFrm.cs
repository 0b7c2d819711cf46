/*
 * Shows the bid summary table as an HTML page in a WebBrowser, fills it from the TBYiLanBiao table
 * and project data, saves edits back and renders the page to PDF. The load handler fills the page,
 * runs InitPage, snapshots every element value into values and then sets isLoadComplete.
 * OnPrepareClose compares the page with dv and that snapshot, writes changed rows and drops the
 * stored PDF when anything changed. ConvertToPDF calls OnPrepareClose first, waits on
 * isLoadComplete and turns form fields into static text before conversion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;
using TorveRex.UI.WordShow;
using TorveRex.Bizlogic.Golobal;
using TorveRex.Bizlogic.WordService.wordModel;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using TorveRex.UI.GenBiaoShu;
using Alvorio.Data;
using AlvorioWinLib.ExControls;
using TorveRex.Bizlogic.Common;
using Alvorio.Common.File;

namespace TorveRex.UI.DORRIRIA
{
    [TBUI("19", true)]
    [TBUI("9", true)]
    public class TBYLBFrm : global::TorveRex.UI.WordShow.TBYLBFrm
    {
        /// <summary>
        /// Runs only for the event whose URL equals the browser's own URL, and only once ReadyState
        /// is Complete, so events for other documents don't trigger the fill.
        /// </summary>
        protected override void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.ToString() != this.webBrowser1.Url.ToString())
            {
                return;
            }
            if (webBrowser1.ReadyState != WebBrowserReadyState.Complete)
            {
                return;
            }

            // dv is re-read on each completed load and is the baseline OnPrepareClose compares
            // against. Each row adds a table row via InsertRow with MC, ID, DW and a flag that is
            // true when Type is "0"; its stored Value then goes into element "text" + ID, so ID 5
            // fills text5.
            dv = TBContext.ProjectFileInfo.ExecuteDataView("select * from TBYiLanBiao");
            foreach (DataRowView row in dv)
            {
                this.webBrowser1.Document.InvokeScript("InsertRow", new object[] { Convertstr(row["MC"]), Convertstr(row["ID"]), Convertstr(row["DW"]), row["Type"].ToString() == "0" });
                TorveRex.Bizlogic.ComFunction.SetHtmlValue(this.webBrowser1.Document, "text" + row["ID"].ToString(), row["Value"].ToString());
            }


            // sys_ZBRName is the only field here passed true as the last argument.
            TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_ProjectName", TBContext.ProjectFileInfo.CurrentProject.XiangMuMC, false);
            TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_ProjectNo", TBContext.ProjectFileInfo.CurrentProject.GCBH, false);
            TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_ZBRName", TBContext.ProjectFileInfo.CurrentProject.ZBDL, true);
            TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_JSDW", TBContext.ProjectFileInfo.CurrentProject.JSDW, false);
            TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_BiaoDuanName", TBContext.ProjectFileInfo.CurrentProject.GCMC, false);

            // When TBDW is empty the unit name is read from the certificate; an empty name is
            // stored as "none", which is non-empty, so later loads skip the lookup. Exceptions are
            // swallowed and TBDW stays empty, so the page still loads.
            if (string.IsNullOrEmpty(this.TBContext.TBDW))
            {
                try
                {
                    CaCerInfo cainfo = TBContext.ZtbCaExternalProxy.GetCertInfo("GetCertUnitName", null);
                    this.TBContext.TBDW = cainfo.CertUnitName;
                    if (string.IsNullOrEmpty(this.TBContext.TBDW))
                    {
                        this.TBContext.TBDW = "none";
                    }
                }
                catch
                {
                }
            }
            TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_TBDW", this.TBContext.TBDW, false);

            TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_BiaoDuanNo", TBContext.ProjectFileInfo.CurrentProject.GCBH, false);
            // These extra pairs fill elements named "sys_" + KeyName and run after the fixed
            // fields, so a KeyName of "ProjectName" would overwrite sys_ProjectName.
            DataView faliDv = TBContext.ProjectFileInfo.GetProjectInforEx();
            foreach (DataRowView r in faliDv)
            {
                TorveRex.Bizlogic.ComFunction.SetHtmlValueMult(webBrowser1.Document, "sys_" + r["KeyName"].ToString(), r["KeyValue"].ToString(), false);
            }
            // The snapshot is taken after InitPage, so values reflects the page as the script left
            // it; where an element name repeats, only its first value is kept.
            this.webBrowser1.Document.InvokeScript("InitPage");
            values = new Dictionary<string, string>();
            ArrayList al = ComFunction.GetHtmlAllElemnts(webBrowser1.Document);
            foreach (string ele in al)
            {
                string valuestr = ComFunction.GetHtmlValue(webBrowser1.Document, ele);
                if (!values.ContainsKey(ele))
                {
                    values.Add(ele, valuestr);
                }
            }
            // Set last, because ConvertToPDF polls this flag to know the page is filled.
            isLoadComplete = true;
        }
        public override void ConvertToPDF()
        {
            try
            {
                // OnPrepareClose writes any edits and, if something changed, deletes the stored
                // PDF, so the new PDF is built from saved values; its result is ignored.
                Application.DoEvents();
                isOnPrint = true;
                OnPrepareClose();
                // A null body means no page is loaded: the flag is cleared and the template is
                // loaded again, and the load handler sets the flag once filling ends.
                if (webBrowser1.Document.Body == null)
                {
                    isLoadComplete = false;

                    string htmlFilename = TBContext.TemplateTmpPath + "开标一览表.html";
                    webBrowser1.Url = new Uri(htmlFilename);
                }
                TBContext.FireDoProcess("", 10);

                // Pumps messages every 100 ms so the browser's events can run on this thread;
                // there is no time limit, so it returns only after the load handler has set the
                // flag.
                while (!isLoadComplete)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                TBContext.FireDoProcess("", 50);

                webBrowser1.Document.Encoding = "utf-8";
                StringBuilder sb = new StringBuilder();
                // The relative links to form_print.css and the scripts resolve against
                // TemplateTmpPath, where the temporary file is written.
                sb.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3c.org/TR/1999/REC-html401-19991224/loose.dtd\">\r\n");
                sb.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n");
                sb.Append("<head id=\"ctl00_Head1\">\r\n");
                sb.Append("    <meta content=\"text/html; charset=utf-8\" http-equiv=\"Content-Type\">\r\n");
                sb.Append("    <link type=\"text/css\" href=\"form_print.css\" rel=\"stylesheet\" />\r\n");
                sb.Append("    <script type=\"text/javascript\" src=\"dtPicker/WdatePicker.js\"></script>\r\n");
                sb.Append("    <script type=\"text/javascript\" src=\"form.js\"></script>\r\n");
                sb.Append("</head>\r\n");
                string html = webBrowser1.Document.Body.OuterHtml;

                // Removes the first NumCtrlBar span, matched case-sensitively. Regex.Match never
                // returns null: with no match Value is empty, IndexOf gives 0 and html is rebuilt
                // unchanged.
                Match math = Regex.Match(html, "<SPAN id=NumCtrlBar>[\\s\\S]*?</SPAN>");
                if (math != null)
                {
                    int p = html.IndexOf(math.Value);
                    string str1 = html.Substring(0, p);
                    string str2 = html.Substring(p + math.Value.Length);
                    html = str1 + str2;
                }

                // Textareas become wrapping spans so their text prints as plain text; the exact
                // span tag produced here is what the remarks pattern further down searches for.
                html = new Regex("</textarea>", RegexOptions.IgnoreCase).Replace(html, "</span>");
                html = new Regex("<textarea [\\s\\S]*?>", RegexOptions.IgnoreCase).Replace(html, "<span style='word-warp:break-word;word-break:break-all'>");

                html = new Regex("BORDER-COLLAPSE: collapse", RegexOptions.IgnoreCase).Replace(html, "");

                // Each input with a non-empty value and a type not containing "hidden" is replaced
                // by a showtxtinfo span holding that value. A quoted value is tried first, then an
                // unquoted one ending at whitespace or >; value="12.5" yields 12.5. Inputs without
                // a value stay as they are.
                Regex regex = new Regex("<input[\\s\\S]*?>", RegexOptions.IgnoreCase);
                foreach (Match match in regex.Matches(html))
                {
                    string val = match.Value;
                    //value
                    Match m = new Regex("value=\"[\\s\\S]*?\"", RegexOptions.IgnoreCase).Match(val);
                    if (m == null || string.IsNullOrEmpty(m.Value))
                    {
                        m = new Regex("value=[\\S]*?[\\s|>]", RegexOptions.IgnoreCase).Match(val);
                    }
                    string valueValue = "";
                    if (m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        valueValue = m.Value.Substring("value=".Length).TrimStart('"').TrimEnd('"').TrimEnd('>');
                    }
                    //type
                    m = new Regex("type=\"[\\s\\S]*?\"", RegexOptions.IgnoreCase).Match(val);
                    if (m == null || string.IsNullOrEmpty(m.Value))
                    {
                        m = new Regex("type=[\\S]*?[\\s|>]", RegexOptions.IgnoreCase).Match(val);
                    }
                    string type = "";
                    if (m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        type = m.Value.Substring("type=".Length).TrimStart('"').TrimEnd('"').TrimEnd('>');
                    }
                    type = type.ToLower();
                    //class
                    m = new Regex("class=\"[\\s\\S]*?\"", RegexOptions.IgnoreCase).Match(val);
                    if (m == null || string.IsNullOrEmpty(m.Value))
                    {
                        m = new Regex("class=[\\S]*?[\\s|>]", RegexOptions.IgnoreCase).Match(val);
                    }
                    string classvalue = "";
                    if (m != null && !string.IsNullOrEmpty(m.Value))
                    {
                        classvalue = m.Value.Substring("class=".Length).TrimStart('"').TrimEnd('"').TrimEnd('>');
                    }
                    classvalue = classvalue.ToLower();

                    if (!string.IsNullOrEmpty(val) && !string.IsNullOrEmpty(valueValue) && !type.Contains("hidden"))
                    {
                        html = html.Replace(val, "<span class=\"showtxtinfo\" >" + valueValue + "</span>");
                    }
                }

                // For the listed UseZBTempCode values only, the remarks text after the 备注信息 label
                // keeps its layout: line breaks become <br> and spaces &nbsp, so "a b\r\nc"
                // becomes "a&nbspb<br>c".
                if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDCGWJFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJWFBSYB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJWFBWQD"
                    || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDBXWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDJTWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZTJBDDXLYWFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDBXWJFB"
                    || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDCGWJFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDZGYSWJFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTJBDZBWJFB"
                    || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTZBWJFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTBXWJFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTZGYSWJFB" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "ZGTTCGWJFB")
                {
                    Regex r1 = new Regex("<BR>备注信息：<BR><span style='word-warp:break-word;word-break:break-all'>([\\s\\S]*?)</span>", RegexOptions.IgnoreCase);
                    foreach (Match match in r1.Matches(html))
                    {
                        string val1 = match.Value;
                        string inner = match.Groups[1].Value;
                        // The group's offset inside the match lets the prefix and suffix be copied
                        // unchanged while only the inner text is rewritten.
                        int innerStart = match.Groups[1].Index - match.Index;
                        string v = val1.Substring(0, innerStart) + inner.Replace("\r\n", "<br>").Replace(" ", "&nbsp") + val1.Substring(innerStart + inner.Length);
                        if (!string.IsNullOrEmpty(val1) && !string.IsNullOrEmpty(v))
                        {
                            html = html.Replace(val1, v);
                        }
                    }
                }
                sb.Append(html);


                // CreateNew with a GUID name gives a new file; Encoding.UTF8.GetBytes writes no
                // byte order mark, and the bytes match the charset declared in the head.
                string tempFile = TBContext.TemplateTmpPath + Guid.NewGuid().ToString() + ".html";
                FileStream fs = new FileStream(tempFile, FileMode.CreateNew, FileAccess.Write);
                byte[] byt = Encoding.UTF8.GetBytes(sb.ToString());
                fs.Write(byt, 0, byt.Length);
                fs.Close();
                PDFFile = TBContext.TemplateTmpPath + OpenNodeName + ".pdf";
                // A non-empty result is treated as an error message and thrown; on success the
                // temporary HTML is deleted and the PDF is stored under OpenNodeName and
                // FileCatalog.
                var result = new ZtbFileExternalProxy().ConvertFile2PDF(tempFile, PDFFile, true, true);
                if (!string.IsNullOrEmpty(result))
                {
                    throw new Exception(result);
                }
                TBContext.FireDoProcess("", 80);
                File.Delete(tempFile);
                TBContext.ProjectFileInfo.SavePDF(this.OpenNodeName, FileCatalog, PDFFile);
                TBContext.FireDoProcess("", 99);
                TBContext.FireDoProcess("", 100);
            }
            catch (Exception ex)
            {
                // Still reports 100 so progress finishes, then rethrows so the caller sees the
                // failure.
                Log.Error("转换PDF失败", ex);
                MsgBox.ShowError("转换PDF失败：" + ex.Message);
                this.TBContext.FireDoProcess("", 100);
                throw ex;
            }
        }
        /// <summary>
        /// Edits are found in two stages. First each dv row's Value is compared with element "text"
        /// + ID and each difference is written at once: Access2007 uses inline SQL with single
        /// quotes doubled, so 5'6 is written as '5''6'; other providers use UpdateTBYiLanBiao.
        /// </summary>
        public override bool OnPrepareClose()
        {
            bool hasEdit = false;
            foreach (DataRowView row in dv)
            {
                string value = ComFunction.GetHtmlValue(webBrowser1.Document, "text" + row["ID"].ToString());
                string dbvalue = row["value"].ToString();
                if (value != dbvalue)
                {
                    hasEdit = true;
                    DB db = TBContext.ProjectFileInfo.GetProjectDB();
                    if (db.DBProviderType.ToString() == "Access2007")
                    {
                        TBContext.ProjectFileInfo.ExecuteNonQuery("update TBYiLanBiao set [Value]='" + (value ?? "").Replace("'", "''") + "' where ID=" + Convert.ToInt32(row["ID"]));
                    }
                    else
                    {
                        TBContext.ProjectFileInfo.UpdateTBYiLanBiao(Convert.ToInt32(row["ID"]), value);
                    }
                }
            }
            // If no row changed, every snapshot key is compared with a fresh read of the page;
            // elements not in the snapshot aren't checked, and a null snapshot skips this step.
            if (!hasEdit)
            {
                Dictionary<string, string> newvalues = new Dictionary<string, string>();
                ArrayList al = TorveRex.Bizlogic.ComFunction.GetHtmlAllElemnts(webBrowser1.Document);
                foreach (string ele in al)
                {
                    string valuestr = TorveRex.Bizlogic.ComFunction.GetHtmlValue(webBrowser1.Document, ele);
                    if (!newvalues.ContainsKey(ele))
                    {
                        newvalues.Add(ele, valuestr);
                    }
                }
                if (values != null)
                {
                    foreach (string key in values.Keys)
                    {
                        if (!values[key].Equals(newvalues[key]))
                        {
                            hasEdit = true;
                            break;
                        }
                    }
                }
            }

            // Makes sure TBFiles has a record for this node and catalog; when none exists, one
            // with null content is saved.
            int cout = TBContext.ProjectFileInfo.ExecuteToInt("select count(*) from TBFiles where RealName='" + (OpenNodeName ?? "").Replace("'", "''") + "' and FileCatalog='" + (FileCatalog ?? "").Replace("'", "''") + "'");
            if (cout == 0)
            {
                TBContext.ProjectFileInfo.SaveFileBinary(this.OpenNodeName, FileCatalog, null, "", "0");
            }
            // After an edit dv is re-read and the snapshot retaken, so the next call compares
            // against what was just saved.
            if (hasEdit)
            {
                TBContext.ProjectFileInfo.DeletePDF(OpenNodeName, FileCatalog);
                dv = TBContext.ProjectFileInfo.ExecuteDataView("select * from TBYiLanBiao");
                values = new Dictionary<string, string>();
                ArrayList curAl = ComFunction.GetHtmlAllElemnts(webBrowser1.Document);
                foreach (string ele in curAl)
                {
                    if (!values.ContainsKey(ele))
                    {
                        values.Add(ele, ComFunction.GetHtmlValue(webBrowser1.Document, ele));
                    }
                }
            }

            // A non-empty sys_TBDW value is copied to TBDW, so the next load fills the unit name
            // with it.
            string dw = ComFunction.GetHtmlValue(webBrowser1.Document, "sys_TBDW");
            if (!string.IsNullOrEmpty(dw))
            {
                TBContext.TBDW = dw;
            }

            return true;
        }
    }
}
