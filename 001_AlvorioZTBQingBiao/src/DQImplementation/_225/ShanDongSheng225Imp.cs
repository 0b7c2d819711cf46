/*
 * Checks an imported bill of quantities package for area 225 before it is used. It empties a fixed
 * temp folder under the template path, unzips the package there with the ZipFile instance created
 * in the constructor, and switches to the extracted document.xml. The file is accepted only if its
 * root MUDDLEObject element has version exactly 1.1.0.0. On success it returns an empty string;
 * otherwise it returns an error message for the caller to show.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.IO;

using System.Xml;
using System.Windows.Forms;
using DelSole.DotZLibCompressor;

namespace Alvorio.ZTB.QingBiao.DQImplementation._225
{
    [AreaIdent("225", "", "DQWeiFangNew", "1", "", "")]
    class ShanDongSheng225Imp : QDCommon
    {
		ZipFile ZipFile;
        public ShanDongSheng225Imp()
        {
            ZipFile = new ZipFile();
        }
        /// <summary>
        /// 多文件格式校验回调函数
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string unZipPath = AlvoRioQD.context.TemplatePath + @"\temp\zlib\";
            // The folder is only emptied when it already exists, so files from an earlier import
            // are not mixed with this one's.
            if (DirectoryOpi.Exists(unZipPath))
            {       //如果导入过，那么解压后的文件夹中就会有文件
                DirectoryOpi.TruncateDirPath(unZipPath);
            }

            ZipFile.UnZipFile(XMLPath, unZipPath);      //解压	

            XmlDocument doc;
            try
            {
                DirectoryInfo TheFolder = new DirectoryInfo(unZipPath);
                // If no document.xml was extracted, XMLPath keeps the package path and normally
                // fails the .xml extension test below, which returns the format error.
                foreach (FileInfo NextFile in TheFolder.GetFiles("document.xml"))
                    XMLPath = NextFile.FullName;
            }
            catch
            {
                return "解压工程量清单文件出错！";
            }
            if (FileOpi.Exists(XMLPath) && XMLPath.ToLower().EndsWith(".xml"))           //如果是xml文件的话
            {
                doc = new XmlDocument();
                doc.Load(XMLPath);               //打开刚解压出的文件
            }
            else                                                                        //如果不满足上面的条件，就意味着工程量清单的格式不对
            {
                return "工程量清单文件出错！";
            }
            try
            {
                // A missing root element or version attribute throws a NullReferenceException,
                // which the catch reports with the same version message.
                if (!doc.SelectSingleNode("MUDDLEObject").Attributes["version"].Value.Equals("1.1.0.0"))                 //和模板中的版本信息相比较
                    return "工程量清单的版本与相应地区模板不符！";
            }
            catch(System.Exception)
            {
                return "工程量清单的版本与相应地区模板不符！";
            }
            return "";
        }
    }
}
