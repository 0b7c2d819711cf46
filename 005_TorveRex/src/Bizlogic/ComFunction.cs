/*
 * Static helpers for launching programs and web pages, running the environment check with its
 * dialogs, cutting nodes of XML files such as PBZB.xml into standalone files, and reading or
 * writing fields of a WinForms HtmlDocument. The XML helpers share one convention: CutXmlNode
 * deletes the target file, saves the node an XPath selects there as a new document, and returns
 * the path or the literal "NoNode". The Get…FilePath methods pass that result straight on, and
 * CompareXML2 accepts it as an argument. DoDetection runs a Check, asks the user when repair is
 * not automatic, repairs failed items one by one and reports those still failing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using IPCCheckServer.Bizlogic;
using IPCCheckServer.CheckBizlogic;
using TorveRex.Bizlogic.Common;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 公用函数：启动外部程序、打开网页、环境检测与修复、读写网页表单。
    /// </summary>
    public static class ComFunction
    {
        /// <summary>
        /// 启动外部程序；启动不了时记日志并提示。Windows 资源管理器（explorer）交给它的替身。
        /// </summary>
        public static void CallAppExRun(string exeName, string arguments)
        {
            // The match ignores case, so "Explorer" also goes to
            // Stubs.Explorer.WindowsExplorer.Run, outside the try below.
            if (exeName.Equals("explorer", StringComparison.OrdinalIgnoreCase))
            {
                Stubs.Explorer.WindowsExplorer.Run(arguments);
                return;
            }
            try
            {
                // Any exception, such as a program that cannot be found, is logged with the full
                // command line and shown as an error box. It is not rethrown, so callers cannot
                // tell whether the start worked.
                Process.Start(exeName, arguments);
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("启动程序出错：" + exeName + " " + arguments, ex);
                MsgBoxA.ShowError("无法启动程序：" + exeName);
            }
        }

        /// <summary>
        /// 用系统默认浏览器打开网址。
        /// </summary>
        public static void CallWebBrowserRun(string url)
        {
            Stubs.Browser.DefaultBrowser.Open(url);
        }

        /// <summary>
        /// 环境检测：运行 areaFlag 区域（空为通用）的检测项，用提示框给出结果。isAutoRepair 为 true 时
        /// 未通过的项直接修复；否则列出未通过的项，问用户是否修复。
        /// </summary>
        public static void DoDetection(string areaFlag, bool isAutoRepair)
        {
            Check check = new Check(areaFlag);
            List<CheckItem> items = check.Run(isAutoRepair);
            // An item has failed when its Result.rtnResut is false; items is kept only for the
            // total in the all-passed message.
            List<CheckItem> failed = items.Where(i => !i.Result.rtnResut).ToList();
            if (failed.Count == 0)
            {
                MsgBoxA.ShowInformation("环境检测完成，" + items.Count + " 项全部通过。");
                return;
            }
            // Only this prompting path calls Repair; with isAutoRepair true, the RepairResult read
            // below is whatever check.Run left on each failed item.
            if (!isAutoRepair)
            {
                if (!MsgBoxA.ShowQuestionYesNo("环境检测完成，" + failed.Count + " 项未通过：\r\n" + DescribeItems(failed, false) + "\r\n是否修复？"))
                {
                    return;
                }
                foreach (CheckItem item in failed)
                {
                    check.Repair(item);
                }
            }
            // Only the items that first failed are checked again, so the counts shown are out of
            // failed.Count, not out of all items.
            List<CheckItem> unrepaired = failed.Where(i => !i.RepairResult.rtnResut).ToList();
            if (unrepaired.Count == 0)
            {
                MsgBoxA.ShowInformation("修复完成，" + failed.Count + " 项已修复。");
            }
            else
            {
                MsgBoxA.ShowWarning("修复后仍有 " + unrepaired.Count + " 项未通过：\r\n" + DescribeItems(unrepaired, true));
            }
        }

        /// <summary>
        /// 每项一行：说明，有提示文字时接在后面。
        /// </summary>
        private static string DescribeItems(List<CheckItem> items, bool repaired)
        {
            return string.Join("\r\n", items.Select(i =>
            {
                // The repaired flag picks the repair outcome for the warning after repair, and the
                // check outcome for the question before it.
                ChkMsg msg = repaired ? i.RepairResult : i.Result;
                string tip;
                // Example: Des_CN "A" with a CheckMsgTip entry "B" gives "A：B"; without rtnExtends
                // or without that key the line is just "A".
                return i.Des_CN + (msg.rtnExtends != null && msg.rtnExtends.TryGetValue("CheckMsgTip", out tip) ? "：" + tip : "");
            }));
        }

        /// <summary>
        /// 启动 GZT 环境修复工具，工具关闭后返回。
        /// </summary>
        public static void StratGZT()
        {
            Stubs.GZT.GZTTool.Run();
        }

        /// <summary>
        /// 去掉 Windows 文件名中不允许的字符（在 Linux 上也按 Windows 的规则）。
        /// </summary>
        public static string ReplaceFileName(string fileName)
        {
            foreach (char c in "\\/:*?\"<>|")
            {
                // The nine characters are removed, not replaced, so "a/b:c.xml" becomes "abc.xml";
                // fileName must not be null.
                fileName = fileName.Replace(c.ToString(), "");
            }
            return fileName;
        }

        /// <summary>
        /// 两份文件内容是否相同；null 与空内容相同。
        /// </summary>
        public static bool ComparyBinFile(byte[] file1, byte[] file2)
        {
            // Null becomes an empty array before SequenceEqual, so null and zero-length contents
            // compare equal.
            return (file1 ?? new byte[0]).SequenceEqual(file2 ?? new byte[0]);
        }

        /// <summary>
        /// 两份 XML 文件（或 "NoNode"，即没有这一部分）是否不同：不同时为 true。
        /// </summary>
        public static bool CompareXML2(string xmlFile1, string xmlFile2)
        {
            // Equal strings, including both being "NoNode" or the same path, count as not
            // different without reading any file.
            if (xmlFile1 == xmlFile2)
            {
                return false;
            }
            // Otherwise, a side that is not an existing file, such as "NoNode" against a real
            // file, counts as different.
            if (!File.Exists(xmlFile1) || !File.Exists(xmlFile2))
            {
                return true;
            }
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(xmlFile1);
            XmlDocument doc2 = new XmlDocument();
            doc2.Load(xmlFile2);
            // Only the root element's markup is compared, so the declaration and anything else
            // outside the root are ignored; a file that is not well-formed makes Load throw.
            return doc1.DocumentElement.OuterXml != doc2.DocumentElement.OuterXml;
        }

        /// <summary>
        /// 各章说明 smjXml（/SMJ/Chapter[@FileCatalog]）中 fileCatalog 这一章，存为 smjXml 旁的单独文件并返回其路径；
        /// smjXml 不存在时先从 pbzbXml 分出。没有这一章时返回 "NoNode"。
        /// </summary>
        public static string GetSMJFilePath(string smjXml, string pbzbXml, string fileCatalog)
        {
            // The SMJ part is cut from pbzbXml only when smjXml does not exist yet; an existing
            // smjXml is reused as it stands.
            if (!File.Exists(smjXml) && CutXmlNode(smjXml, pbzbXml, "/XiangMuInfo/SMJ") == "NoNode")
            {
                return "NoNode";
            }
            // For fileCatalog "1.2" the chapter file is "SMJ_1.2.xml", in the same folder as
            // smjXml.
            string chapterFile = Path.Combine(Path.GetDirectoryName(smjXml), "SMJ_" + ReplaceFileName(fileCatalog) + ".xml");
            // The literal is wrapped in the quote kind the catalog does not contain, so catalog A
            // gives /SMJ/Chapter[@FileCatalog='A'], and a catalog with an apostrophe gets double
            // quotes.
            string quote = fileCatalog.Contains("'") ? "\"" : "'";
            return CutXmlNode(chapterFile, smjXml, "/SMJ/Chapter[@FileCatalog=" + quote + fileCatalog + quote + "]");
        }

        /// <summary>
        /// PBZB.xml 中的货物清单（/XiangMuInfo/BiaoShu/HWQD）存为 outFile，返回其路径；没有时返回 "NoNode"。
        /// </summary>
        public static string GetHWQDFilePath(string outFile, string pbzbXml)
        {
            return CutXmlNode(outFile, pbzbXml, "/XiangMuInfo/BiaoShu/HWQD");
        }

        /// <summary>
        /// PBZB.xml 中的开标一览表（/XiangMuInfo/BiaoShu/KBYiLanBiao）存为 outFile，返回其路径；没有时返回 "NoNode"。
        /// </summary>
        public static string GetKBInfoFilePath(string outFile, string pbzbXml)
        {
            return CutXmlNode(outFile, pbzbXml, "/XiangMuInfo/BiaoShu/KBYiLanBiao");
        }

        /// <summary>
        /// PBZB.xml 中的技术文件（/XiangMuInfo/BiaoShu/TechFile）存为 outFile，返回其路径；没有时返回 "NoNode"。
        /// </summary>
        public static string GetTechFilePath(string outFile, string pbzbXml)
        {
            return CutXmlNode(outFile, pbzbXml, "/XiangMuInfo/BiaoShu/TechFile");
        }

        /// <summary>
        /// 把 xmlFile 中 xpath 所指的节点存为 outFile（先删去旧文件），返回 outFile；没有这个节点时返回 "NoNode"。
        /// </summary>
        internal static string CutXmlNode(string outFile, string xmlFile, string xpath)
        {
            // Deleting first means that when the node is missing or loading fails, no stale file
            // from an earlier cut is left at outFile.
            if (File.Exists(outFile))
            {
                File.Delete(outFile);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlFile);
            XmlNode node = doc.SelectSingleNode(xpath);
            if (node == null)
            {
                return "NoNode";
            }
            XmlDocument nodeDoc = new XmlDocument();
            nodeDoc.AppendChild(nodeDoc.ImportNode(node, true));
            nodeDoc.Save(outFile);
            return outFile;
        }

        /// <summary>
        /// 按 groupColumn 重新排列各行：同一组的行排在一起，各组按组的值排序，组内保持原来的次序。
        /// </summary>
        public static DataView TransformationDV(DataView dv, string groupColumn)
        {
            DataTable table = dv.Table.Clone();
            // OrderBy is stable, so rows of one group keep the view's order, and groups compare as
            // ordinal strings, so "10" comes before "9". Rows are read through the view, so its
            // filter and sort apply; Clone gives the new table the schema only.
            foreach (DataRowView row in dv.Cast<DataRowView>().OrderBy(r => r[groupColumn].ToString(), StringComparer.Ordinal))
            {
                table.ImportRow(row.Row);
            }
            return table.DefaultView;
        }

        /// <summary>
        /// 网页表单中有 id 的各个输入元素（input、textarea、select）的 id。没有网页（浏览器未载入页面）时为空。
        /// </summary>
        public static ArrayList GetHtmlAllElemnts(HtmlDocument doc)
        {
            ArrayList ids = new ArrayList();
            if (doc != null)
            {
                // All input ids come first, then textarea, then select; elements without an id are
                // skipped, and repeated ids are added again.
                foreach (string tag in new[] { "input", "textarea", "select" })
                {
                    foreach (HtmlElement element in doc.GetElementsByTagName(tag))
                    {
                        if (!string.IsNullOrEmpty(element.Id))
                        {
                            ids.Add(element.Id);
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// 网页中 id 元素的值；没有这个元素（或没有网页）时为空串。
        /// </summary>
        public static string GetHtmlValue(HtmlDocument doc, string id)
        {
            HtmlElement element = doc == null ? null : doc.GetElementById(id);
            // A missing element and a null value attribute both yield an empty string.
            return element == null ? "" : element.GetAttribute("value") ?? "";
        }

        /// <summary>
        /// 设置网页中 id 元素的值。
        /// </summary>
        public static void SetHtmlValue(HtmlDocument doc, string id, string value)
        {
            HtmlElement element = doc == null ? null : doc.GetElementById(id);
            if (element != null)
            {
                element.SetAttribute("value", value);
            }
        }

        /// <summary>
        /// 设置网页中名为 name 的全部元素：输入元素设值，其他元素设文字。isEdit 为 false 时输入元素设为只读。
        /// </summary>
        public static void SetHtmlValueMult(HtmlDocument doc, string name, string value, bool isEdit)
        {
            if (doc == null)
            {
                return;
            }
            foreach (HtmlElement element in doc.All.GetElementsByName(name))
            {
                // Lowering the tag name makes "INPUT" match too; elements other than input,
                // textarea and select get their InnerText replaced instead.
                string tag = element.TagName.ToLowerInvariant();
                if (tag == "input" || tag == "textarea" || tag == "select")
                {
                    element.SetAttribute("value", value);
                    if (!isEdit)
                    {
                        // A true isEdit leaves in place a readOnly set by an earlier call.
                        element.SetAttribute("readOnly", "true");
                    }
                }
                else
                {
                    element.InnerText = value;
                }
            }
        }
    }
}
