/*
 * Holds two area-specific clearing implementations for area code 336, both built on QDCommon.
 * HuZhouSL336Imp hands PDF conversion by reflection to a method on a type the caller supplies, and
 * prefers an overload that takes eight strings. JiaXingSL336Imp checks an import file before it is
 * loaded. It reads the QD_TYPE and GCBH attributes of the first BiaoSong element and rejects any
 * type other than "4". It then passes the project number through the native StringSet and requires
 * the result to contain one of three place names.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Alvorio.ZTB.QingBiao.Common;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Alvorio.ZTB.QingBiao.DQImplementation._336
{
    /// <summary>
    /// 湖州市水利工程清标实现
    /// </summary>
    [AreaIdent("336", "", "DQHuZhou", "3", "", "")]
    class HuZhouSL336Imp : QDCommon
    {
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // Looks up an overload that takes exactly eight strings; GetMethod returns null when
            // tp has none, which sends control to the fallback below.
            MethodInfo mi = tp.GetMethod("ConvertXML2PDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
            if (mi != null)
            {
                // The first argument is always an empty string, and ExtFile is not passed on by
                // this class.
                mi.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName });
                return;
            }
            // The fallback looks the method up by name alone and calls it with five arguments, so
            // here tp needs a single public ConvertXML2PDF that takes five parameters.
            mi = tp.GetMethod("ConvertXML2PDF");
            mi.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
        }
    }

    /// <summary>
    /// 嘉兴市水利工程清标实现
    /// </summary>
    [AreaIdent("336", "", "DQJiaXing", "", "", "")]
    class JiaXingSL336Imp : QDCommon
    {
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(String content);

        /// <summary>
        /// 导入之前对数据真实性进行验证
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            // The path is replaced by whatever GetEconTBFile returns before any reading happens.
            XMLPath = ComFunction.GetEconTBFile(XMLPath);

            XmlDocument xmlDoc = new XmlDocument();
            XmlReader reader = XmlReader.Create(XMLPath);
            xmlDoc.Load(XMLPath);
            string sReturnVal = "";
            string qdType = "";
            string projId = "";
            // Only the first BiaoSong element is read; if there is none, qdType stays empty and
            // the file is rejected below.
            while (reader.Read())
            {
                try
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "BiaoSong")
                    {
                        qdType = reader.GetAttribute("QD_TYPE");
                        projId = reader.GetAttribute("GCBH");
                        break;
                    }
                }
                catch
                {
                }
            }
            reader.Close();

            // Any QD_TYPE other than "4", a missing attribute included, is rejected; for example
            // "302" gets the Huzhou list label in the message and "1" gets the generic one.
            if (qdType != "4")
            {
                string leixing = "工程量清单";
                if (qdType == "302")
                {
                    leixing = "湖州市工程量清单";
                }
                return "导入文件类型错误，"+leixing+"不能导入公告预审模块！";
            }
            else
            {
                // The GCBH value goes through the native StringSet, and the returned pointer is
                // read as an ANSI string before matching.
                string gcbh = Marshal.PtrToStringAnsi(StringSet(projId));
                string[] arrProjIDList = new string[] { "平湖", "湖州", "嘉兴" };
                bool blr = false;
                // The loop keeps scanning after a hit, so the result only depends on whether any
                // of the three names occurs anywhere in gcbh.
                foreach (string city in arrProjIDList)
                {
                    if (gcbh.Contains(city))
                    {
                        blr = true;
                    }
                }
                if (!blr)
                {
                    Golobal.Log.Error("第三方工程编号不正确！[" + gcbh);
                    return "第三方工程编号不正确！";
                }
            }
            // An empty string means every check passed.
            return sReturnVal;
        }
    }
}
