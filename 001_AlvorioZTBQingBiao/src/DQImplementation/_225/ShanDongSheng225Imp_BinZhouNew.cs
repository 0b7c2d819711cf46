/*
 * Pulls the encoded tender data out of a new-format bill of quantities for area 225. It walks the
 * node table from ComFunction.GetQDHashTable but acts only on the PDF hash and engineering hash
 * keys. For each of those it scans filePath for the first element with the configured name. It
 * then Base64-decodes the attribute named by the entry's second value as UTF-8 text and stores it
 * under the key. Any exception logs the error, shows a message box, sets map to null and returns
 * false.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using System.Xml;
using System.Windows.Forms;
using DelSole.DotZLibCompressor;

namespace Alvorio.ZTB.QingBiao.DQImplementation._225
{
    [AreaIdent("225", "", "DQBinZhouNew", "1", "", "")]
    class ShanDongSheng225Imp_BinZhouNew : QDCommon
    {
        
        /// <summary>
        /// 获取新格式工程量清单中的相应信息
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="map"></param>
        /// <returns></returns>
        public override bool GetInfoList(string filePath, out Dictionary<string, string> map)
        {
            Dictionary<string, string[]> HashTable = ComFunction.GetQDHashTable();//取得标段信息节点
            Dictionary<string, string> NodeMap = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string[]> kv in HashTable)
            {
                if (kv.Key == Common.Constant.HashKey.PDFHash || kv.Key == Common.Constant.HashKey.EngHash)
                {
                    string sNodeURL = kv.Value[0];
                    // Only paths that contain a space are reduced to their last '/' segment, so "A
                    // B/C/Node" becomes "Node"; a path with no space must already equal the
                    // element name.
                    if (sNodeURL.Contains(" "))
                    {
                        sNodeURL = sNodeURL.Split('/')[sNodeURL.Split('/').Length - 1];  //新模板中的节点路径写法和以前的不一样
                    }
                    // A new reader is opened for each key, so the file is scanned once per key,
                    // and the finally block closes it even on the early return.
                    XmlReader read = XmlReader.Create(filePath);
                    try
                    {
                        while (read.Read())
                        {
                            if (read.NodeType == XmlNodeType.Element && read.Name == sNodeURL)    //模板中这个节点是CA数据
                            {
                                
                                // A key whose element never appears is simply left out of the map.
                                // A missing attribute gives null to Convert.FromBase64String,
                                // which throws and takes the catch path.
                                NodeMap.Add(kv.Key, Encoding.UTF8.GetString(Convert.FromBase64String(read[kv.Value[1]])));           //往返回值表中插入数据
                        
                                break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Golobal.Log.Info(e.Message + Environment.NewLine + e.StackTrace);
                        MessageBox.Show("解密工程量清单时出现了问题!");
                        map = null;
                        return false;                                                               //出现异常，返回false
                    }
                    finally
                    {
                        read.Close();
                    }
                }
            }
            map = NodeMap;
            return true;
        }

    }
}
