using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._243
{
    /// <summary>
    /// This marks the class as the import check for area code 243.
    /// </summary>
    [AreaIdent("243", "", "", "1", "", "")]
    class LiaoNing243Imp : QDCommon
    {
        /// <summary>
        /// StringSet comes from a native DLL and returns a pointer to an ANSI string, which is read
        /// with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(string content);

        /// <summary>
        /// 导入验证
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
    {
        string strRes = ""; //错误的提示信息
        string strAreaID = context.QDVersion;  //当前清单对应的区域编码
        string strXmlAreaID = ""; //导入的清单文件对应的区域编码
        XmlDocument doc = new XmlDocument();
        // Setting XmlResolver to null keeps the load from fetching external DTDs or entities named
        // in the file.
        doc.XmlResolver = null;
        doc.Load(XMLPath);
        XmlNode nodeBiaoDuans = null;
        strXmlAreaID = doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value;
        if (strXmlAreaID.Equals("11") || strXmlAreaID.Equals("12") || strXmlAreaID.Equals("13"))
        {
            nodeBiaoDuans = doc.SelectSingleNode("/BiaoDanData/BiaoDans/BiaoDuan");
        }
        else
        {
            nodeBiaoDuans = doc.SelectSingleNode("/BiaoDanData/BiaoDuans/BiaoDuan");
        }

        string nengyuan = "";
        try
        {
            // FuJian on the first section is required. Any failure here, including a missing
            // section node, becomes the incomplete-region-info message before any other check
            // runs.
            nengyuan = nodeBiaoDuans.Attributes["FuJian"].Value;
        }
        catch
        {
            return "请检查报标段节点地区专用信息是否完整";
        }

        // The Version attribute of the file must match the configured region code exactly. For
        // regions 11 to 13 the message shows both codes.
        if (!strAreaID.Equals(strXmlAreaID))
        {
            if (strAreaID.Equals("11") || strAreaID.Equals("12") || strAreaID.Equals("13"))
            {
                return "您导入的签约" + nengyuan + "的标书，系统地区号为" + strAreaID + "，标书地区号为" + strXmlAreaID + "，验证地区号(" + strAreaID + ")不一致";
            }
            else
            {
                return "您导入的签约" + nengyuan + "的标书与您配置系统的地区号不一致";
            }
        }

        XmlNodeList BiaoDuanList = doc.SelectNodes("/BiaoDanData/BiaoDuans/BiaoDuan");
        // Versions 11, 12 and 13 keep their sections under BiaoDans instead of BiaoDuans. The same
        // switch is repeated wherever sections are read.
        if (doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("11") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("12") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("13"))
        {
            BiaoDuanList = doc.SelectNodes("/BiaoDanData/BiaoDans/BiaoDuan");
        }
        for (int i = 0; i < BiaoDuanList.Count; i++)
        {
            // Only the first section in an open state ("3") or with the initial-bid flag stops the
            // import. Sections after it are not checked.
            if (BiaoDuanList[i].Attributes["DuanStatus"].Value == "3")
            {
                return "当前标书为已开标不允许导入";
            }
            if (BiaoDuanList[i].Attributes["ChuShiBJ"].Value == "1")
            {
                return "当前标书为初始标不允许导入";
            }
        }
        string BiaoDuanMingCheng = "";
        XmlNodeList BiaoDuanList1 = doc.SelectNodes("/BiaoDanData/BiaoDuans/BiaoDuan");
        if (doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("11") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("12") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("13"))
        {
            BiaoDuanList1 = doc.SelectNodes("/BiaoDanData/BiaoDans/BiaoDuan");
        }
        foreach (XmlElement node in BiaoDuanList1)
        {
            // A section fails only when both its name and its RandomDuanNo are blank. Either one
            // on its own is enough.
            if (string.IsNullOrEmpty(node.GetAttribute("BiaoDuanMingCheng").Trim()) && string.IsNullOrEmpty(node.GetAttribute("RandomDuanNo").Trim()))
            {
                return "标段必须设置号";
            }
            // Names are wrapped in '|' and lower-cased, so the duplicate check ignores case and
            // cannot match across the boundary of two names. For example, "ab" and "b" stay
            // distinct.
            if (BiaoDuanMingCheng.Contains("|" + node.GetAttribute("BiaoDuanMingCheng").ToLower() + "|"))
            {
                return "标段名称" + node.GetAttribute("BiaoDuanMingCheng") + "重复";
            }
            BiaoDuanMingCheng += "|" + node.GetAttribute("BiaoDuanMingCheng").ToLower() + "|";
        }

        // The ZuZhiFSJD_MD5_14 value from the first section is passed through the native StringSet
        // before it is compared. The comparison uses the returned ANSI string.
        string nodeBiaoDuanJeils = nodeBiaoDuans.Attributes["ZuZhiFSJD_MD5_14"].Value;
        nodeBiaoDuanJeils = Marshal.PtrToStringAnsi(StringSet(nodeBiaoDuanJeils));


        XmlDocument docJieLian = new XmlDocument();
        docJieLian.LoadXml(Alvorio.ZTB.QingBiao.Properties.Resources.开放接口授权码);
        // The allowed JIELIAN values are read from the embedded resource under the current
        // project's area name. A missing area node makes node1 null, and the loop below throws.
        XmlNode node1 = docJieLian.SelectSingleNode("/root/" + AlvoRioQD.GetProjectInfor().AreaName + "/JieLians/JieLian");
        string nodeStr = "";
        bool isCunZai = false;
        foreach (XmlNode nodeOne in node1.ChildNodes)
        {
            nodeStr += nodeOne.Attributes["JIELIAN"].Value + ",";
        }
        if (nodeStr.EndsWith(","))
        {
            nodeStr = nodeStr.TrimEnd(',');
        }
        string[] str = nodeStr.Split(',');
        foreach (var item in str)
        {
            // A substring match is enough. The file passes if its value contains any one
            // configured JIELIAN, and an empty list entry would match any value.
            if (nodeBiaoDuanJeils.Contains(item))
            {
                isCunZai = true;
            }
        }

        if (!isCunZai)
        {
            Golobal.Log.Error("此标书具有的标段联标锦为" + nodeBiaoDuanJeils);
            return "标书标段联标锦信息与您的系统绑定的联标锦不一致,不允许导入";
        }


        #region 施工单位组成数据和施工委托数据不能同时存在
        XmlNodeList BiaoDuanList111 = doc.SelectNodes("/BiaoDanData/BiaoDuans/BiaoDuan");
        // Here the layout is picked by which node path returns results, not by the Version
        // attribute as above. A file with no BiaoDuans sections falls back to BiaoDans.
        if (BiaoDuanList111.Count == 0)
        {
            BiaoDuanList111 = doc.SelectNodes("/BiaoDanData/BiaoDans/BiaoDuan");
        }
        for (int i = 0; i < BiaoDuanList111.Count; i++)
        {
            // This block does nothing for versions 12 and 13, version 11 uses the BiaoDans layout,
            // and every other version uses the BiaoDuans layout.
            if (!doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("12") && !doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("13"))
            {
                if (doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("11"))
                {
                    string selectnode = BiaoDuanList111.Item(i).Attributes.GetNamedItem("BiaoDuanMingCheng").Value;
                    // Section names are put straight into the XPath literal, so a name containing
                    // a single quote makes SelectSingleNode throw.
                    XmlNode nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoTS/Item");
                    XmlNode nodes1 = doc.SelectSingleNode("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/BiaoDuanSGJGsItems");
                    // A section may hold either construction member data (BiaoDuanSGJGsItems) or
                    // delegation data (ShiGongWeiTuoTS/ShiGongWeiTuoT), never both. Even an empty
                    // ShiGongWeiTuoTS container counts once member data exists.
                    if (nodes != null && nodes1 != null)
                    {
                        return "投标文件清单不能同时存在施工单位组成数据和施工委托给他人的请求数据";
                    }
                    if (nodes1 != null)
                    {
                        if (doc.SelectSingleNode("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoTS") != null)
                        {
                            return "投标文件清单不能同时存在施工单位组成数据和施工委托给他人的请求数据";
                        }
                        if (doc.SelectSingleNode("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoT") != null)
                        {
                            return "投标文件清单不能同时存在施工单位组成数据和施工委托给他人的请求数据";
                        }
                    }
                }
                else
                {
                    string selectnode = BiaoDuanList111.Item(i).Attributes.GetNamedItem("BiaoDuanMingCheng").Value;
                    XmlNode nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDuans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoTS/Item");
                    XmlNode nodes1 = doc.SelectSingleNode("//BiaoDanData/BiaoDuans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/BiaoDuanSGJGsItems");
                    if (nodes != null && nodes1 != null)
                    {
                        return "投标文件清单不能同时存在施工单位组成数据和施工委托给他人的请求数据";
                    }
                    if (nodes1 != null)
                    {
                        if (doc.SelectSingleNode("//BiaoDanData/BiaoDuans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoTS") != null)
                        {
                            return "投标文件清单不能同时存在施工单位组成数据和施工委托给他人的请求数据";
                        }
                        if (doc.SelectSingleNode("//BiaoDanData/BiaoDuans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoT") != null)
                        {
                            return "投标文件清单不能同时存在施工单位组成数据和施工委托给他人的请求数据";
                        }
                    }
                }
            }
        }
        #endregion

        #region 联合体成员相关验证

        #region 监理相关验证
        XmlNodeList BiaoDuanList11 = doc.SelectNodes("/BiaoDanData/BiaoDuans/BiaoDuan");
        if (BiaoDuanList11.Count == 0)
        {
            BiaoDuanList11 = doc.SelectNodes("/BiaoDanData/BiaoDans/BiaoDuan");
            for (int i = 0; i < BiaoDuanList11.Count; i++)
            {
                string selectnode = BiaoDuanList11.Item(i).Attributes.GetNamedItem("BiaoDuanMingCheng").Value;
                XmlNode nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/JianLiDWs");
                if (nodes == null)
                {
                    return "标段中缺少监理单位信息节点";
                }
                int count = 0;
                int count1 = 0;
                int count2 = 0;
                int count3 = 0;
                int count4 = 0;
                int count5 = 0;
                for (int j = 0; j < nodes.ChildNodes.Count; j++)
                {
                    // Every child of JianLiDWs must carry a numeric ChengYuanLX. A missing
                    // attribute or a non-number throws out of this method instead of returning a
                    // message.
                    decimal itemValue = Convert.ToDecimal(nodes.ChildNodes.Item(j).Attributes.GetNamedItem("ChengYuanLX").Value);
                    if (itemValue == 1)
                    {
                        count++;
                    }
                    if (itemValue == 2)
                    {
                        count1++;
                    }
                    if (itemValue == 3)
                    {
                        count2++;
                    }
                    if (itemValue == 5)
                    {
                        count3++;
                    }
                    if (itemValue == 7)
                    {
                        count4++;
                    }
                    if (itemValue == 8)
                    {
                        count5++;
                    }
                }
                // Each member-type code 1, 2, 3, 5, 7 and 8 must occur exactly once in JianLiDWs.
                // Zero or two of any of them rejects the file, and the first failing code decides
                // the message.
                if (count != 1)
                {
                    return "联合体中牵头人只能有一个";
                }
                if (count1 != 1)
                {
                    return "联合体中监理专业只能有一个";
                }
                if (count2 != 1)
                {
                    return "联合体中监理相关成员只能有一个";
                }
                if (count3 != 1)
                {
                    return "联合体中有项目部位选择项的联合体成员只能有一个";
                }
                if (count4 != 1)
                {
                    return "联合体中有第三项资质管理体系的成员只能有一个";
                }
                if (count5 != 1)
                {
                    return "联合体中有第四项负责人和业绩的成员只能有一个";
                }
            }
        }
        else
        {
            for (int i = 0; i < BiaoDuanList11.Count; i++)
            {
                string selectnode = BiaoDuanList11.Item(i).Attributes.GetNamedItem("BiaoDuanMingCheng").Value;
                XmlNode nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDuans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/JianLiDWs");
                if (nodes == null)
                {
                    return "标段中缺少监理单位信息节点";
                }
                int count = 0;
                int count1 = 0;
                int count2 = 0;
                int count3 = 0;
                int count4 = 0;
                int count5 = 0;
                for (int j = 0; j < nodes.ChildNodes.Count; j++)
                {
                    decimal itemValue = Convert.ToDecimal(nodes.ChildNodes.Item(j).Attributes.GetNamedItem("ChengYuanLX").Value);
                    if (itemValue == 1)
                    {
                        count++;
                    }
                    if (itemValue == 2)
                    {
                        count1++;
                    }
                    if (itemValue == 3)
                    {
                        count2++;
                    }
                    if (itemValue == 5)
                    {
                        count3++;
                    }
                    if (itemValue == 7)
                    {
                        count4++;
                    }
                    if (itemValue == 8)
                    {
                        count5++;
                    }
                }
                if (count != 1)
                {
                    return "联合体中牵头人只能有一个";
                }
                if (count1 != 1)
                {
                    return "联合体中监理专业只能有一个";
                }
                if (count2 != 1)
                {
                    return "联合体中监理相关成员只能有一个";
                }
                if (count3 != 1)
                {
                    return "联合体中有项目部位选择项的联合体成员只能有一个";
                }
                if (count4 != 1)
                {
                    return "联合体中有第三项资质管理体系的成员只能有一个";
                }
                if (count5 != 1)
                {
                    return "联合体中有第四项负责人和业绩的成员只能有一个";
                }
            }
        }
        #endregion

        #region 施工相关验证
        if (doc.SelectNodes("/BiaoDanData/BiaoDuans/BiaoDuan").Count == 0)
        {
            // BiaoDuanList11 already points at whichever layout was found above, so the same
            // sections are checked against the matching path here.
            for (int i = 0; i < BiaoDuanList11.Count; i++)
            {
                string selectnode = BiaoDuanList11.Item(i).Attributes.GetNamedItem("BiaoDuanMingCheng").Value;
                XmlNode nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoXYS/Item");
                // Members may be under ShiGongWeiTuoXYS/Item or directly under ShiGongWeiTuoXYS.
                // The node that is found is the one whose children are counted.
                if (nodes == null)
                {
                    nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoXYS");
                }
                if (nodes == null)
                {
                    return "联合体中有成员为施工,需有委托协议书信息节点";
                }
                int count = 0;
                for (int j = 0; j < nodes.ChildNodes.Count; j++)
                {
                    if (Convert.ToDecimal(nodes.ChildNodes.Item(j).Attributes.GetNamedItem("XiangMuBuWeiLiXingZhi").Value) == 1)
                    {
                        count++;
                    }
                }
                // At most one member may have XiangMuBuWeiLiXingZhi equal to 1; none is allowed.
                if (count != 1 && count != 0)
                {
                    return "联合体中涉及项目部位委托的成员只能有一个（请检查择项目部位选项）";
                }
            }
        }
        else
        {
            for (int i = 0; i < BiaoDuanList11.Count; i++)
            {
                string selectnode = BiaoDuanList11.Item(i).Attributes.GetNamedItem("BiaoDuanMingCheng").Value;
                XmlNode nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDuans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoXYS/Item");
                if (nodes == null)
                {
                    nodes = doc.SelectSingleNode("//BiaoDanData/BiaoDuans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/ShiGongWeiTuoXYS");
                }
                if (nodes == null)
                {
                    return "联合体中有成员为施工,需有委托协议书信息节点";
                }
                int count = 0;
                for (int j = 0; j < nodes.ChildNodes.Count; j++)
                {
                    if (Convert.ToDecimal(nodes.ChildNodes.Item(j).Attributes.GetNamedItem("XiangMuBuWeiLiXingZhi").Value) == 1)
                    {
                        count++;
                    }
                }
                if (count != 1 && count != 0)
                {
                    return "联合体中涉及项目部位委托的成员只能有一个（请检查择项目部位选项）";
                }
            }
        }
        #endregion
        #endregion

        #region 费用计算基础公式验证
        XmlNodeList jieDuanList = doc.SelectNodes("/BiaoDanData/JieDuans/JieDuan");
        string[] feiYongDaiHao = new string[] { "FBFXF", "CSXMF", "QTXMF", "GF", "SJ", "ZLJE", "ZYGCZGJ", "JRG", "ZCBFWF", "RGF", "CLF", "JXF", "GLF", "LR", "FXF" };
        for (int i = 0; i < jieDuanList.Count; i++)
        {
            string selectnode = jieDuanList.Item(i).Attributes.GetNamedItem("RandomDuanNo").Value;
            // A JieDuan is tied to its BiaoDuan sections by RandomDuanNo, and the cost summaries
            // are then found by section name. Only the BiaoDans layout is searched here.
            XmlNodeList biaoDuanNodes = doc.SelectNodes("/BiaoDanData/BiaoDans/BiaoDuan[@RandomDuanNo='" + selectnode + "']");
            for (int j = 0; j < biaoDuanNodes.Count; j++)
            {
                selectnode = biaoDuanNodes.Item(j).Attributes.GetNamedItem("BiaoDuanMingCheng").Value;
                XmlNodeList feiYongNodes = doc.SelectNodes("//BiaoDanData/BiaoDans/BiaoDuan[@BiaoDuanMingCheng='" + selectnode + "']/FeiYongHuiZongs");
                for (int k = 0; k < feiYongNodes.Count; k++)
                {
                    foreach (XmlNode item in feiYongNodes[k].ChildNodes)
                    {
                        // The ToUpper call lets codes match feiYongDaiHao whatever case they are
                        // written in, because that array holds only upper-case names.
                        string gongShi = item.Attributes["JiSuanJiChu"].Value.ToUpper();
                        // Spaces are removed and full-width brackets and signs are changed to
                        // ASCII before splitting. Without this, "FBFXF＋CSXMF" would stay one token
                        // and never match a code.
                        gongShi = gongShi.Replace(" ", "");
                        gongShi = gongShi.Replace("（", "(");
                        gongShi = gongShi.Replace("）", ")");
                        gongShi = gongShi.Replace("×", "*");
                        gongShi = gongShi.Replace("＋", "+");
                        gongShi = gongShi.Replace("÷", "/");
                        gongShi = gongShi.Replace("－", "-");
                        if (gongShi != "")
                        {
                            string[] daiHaoAry = gongShi.Split(new char[] { '+', '-', '*', '/', '(', ')' });
                            for (int m = 0; m < daiHaoAry.Length; m++)
                            {
                                // Only names in feiYongDaiHao become the digit 1, so a formula
                                // that uses only known cost codes reduces to digits and operators.
                                // Any other letters stay in the string, and the calculator cannot
                                // read them as digits.
                                if (Array.IndexOf(feiYongDaiHao, daiHaoAry[m]) != -1)
                                {
                                    gongShi = gongShi.Replace(daiHaoAry[m], "1");
                                }
                            }
                            BiaoJiaCalc calc = new BiaoJiaCalc();
                            try
                            {
                                // The rounded value is thrown away. This formula check passes or
                                // fails only on whether parsing and evaluating throw, and any
                                // exception becomes the "formula is wrong" message.
                                Math.Round(Convert.ToDecimal(calc.GetValue(gongShi)), 2, MidpointRounding.AwayFromZero);
                            }
                            catch
                            {
                                Golobal.Log.Error("费用计算基础公式计算出错");
                                return "费用计算基础公式有误,请检查";
                            }
                        }
                    }
                }
            }
        }
        #endregion
        // An empty string means every check passed; any other value is the first failure message.
        return strRes;
    }

        /// <summary>
        /// 标准JIA计算器
        /// </summary>
        public class BiaoJiaCalc
        {
            #region 变量定义
            /// <summary>
            /// 当前算式
            /// </summary>
            private string strExp = "";
            /// <summary>
            /// 符号栈
            /// </summary>
            private Stack gStack = null;

            //符号优先级定义 
            /// <summary>
            /// 优先级定义"+"
            /// </summary>
            private const int ADD = 0;
            /// <summary>
            /// 优先级定义"-"
            /// </summary>
            private const int SUB = 0;
            /// <summary>
            /// 优先级定义"*"
            /// </summary>
            private const int MUL = 1;
            /// <summary>
            /// 优先级定义"/"
            /// </summary>
            private const int DIV = 1;
            /// <summary>
            /// 优先级定义为"("
            /// </summary>
            private const int LEFT_BRACKET = 999;
            /// <summary>
            /// 优先级定义为")"
            /// </summary>
            private const int RIGHT_BRACKET = 999;
            #endregion

            #region 方法实现
            /// <summary>
            /// 获取算式值
            /// </summary>
            /// <param name="expression">算式</param>
            /// <returns>算式值</returns>
            public double GetValue(string expression)
            {
                strExp = expression;
                ConvertMe();

                Stack valueStack = new Stack();//双精度栈暂存数据
                char[] expCharAry = this.strExp.ToCharArray();

                int i;
                for (i = 0; i < expCharAry.Length; i++)
                {
                    if (IsNumber(expCharAry[i]))
                    {
                        // Each digit character is pushed as its own operand. For example, after
                        // replacement "FBFXF+CSXMF" becomes "1+1", turns into "11+", and evaluates
                        // to 2.
                        valueStack.Push(double.Parse(Convert.ToString(expCharAry[i])));
                    }
                    else
                    {
                        // An operator needs two values on the stack. With fewer than two (an
                        // extra operator, or letters that are no cost code) the formula is wrong,
                        // and the caller reports the throw as a bad formula.
                        if (valueStack.Count > 1)
                        {
                            double dbValueTwo = Convert.ToDouble(valueStack.Pop());
                            double dbValueOne = Convert.ToDouble(valueStack.Pop());
                            double value = 0;
                            switch (expCharAry[i])
                            {
                                case '+':
                                    {
                                        value = dbValueOne + dbValueTwo;
                                        break;
                                    }
                                case '-':
                                    {
                                        value = dbValueOne - dbValueTwo;
                                        break;
                                    }
                                case '*':
                                    {
                                        value = dbValueOne * dbValueTwo;
                                        break;
                                    }
                                case '/':
                                    {
                                        // This is double division, so dividing by 1 or by 0 never
                                        // throws; division by 0 gives Infinity, not an error.
                                        value = dbValueOne / dbValueTwo;
                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }
                            valueStack.Push(value);
                        }
                        else
                        {
                            throw new InvalidOperationException("公式有误");
                        }
                    }
                }
                // The result is whatever is left on top of the value stack. An empty stack throws
                // InvalidOperationException here.
                return Convert.ToDouble(valueStack.Pop());
            }

            #endregion

            #region 辅助方法

            /// <summary>
            /// 判断是否为一个数字
            /// </summary>
            /// <param name="ch">字符</param>
            private bool IsNumber(char ch)
            {
                bool isNumber = false;
                if ((ch >= '0') && (ch <= '9'))
                {
                    isNumber = true;
                }
                return isNumber;
            }


            /// <summary>
            /// 将算式字符串转换为逆波兰形式
            /// </summary>
            private void ConvertMe()
            {
                gStack = new Stack();
                //算式字符流
                char[] expCharAry = this.strExp.ToCharArray();

                int intPosition = 0;
                int i;
                for (i = 0; i < expCharAry.Length; i++)
                {
                    if (IsNumber(expCharAry[i]))          //如果是数字
                    {
                        expCharAry[intPosition] = expCharAry[i];
                        intPosition++;
                    }
                    else                                 //如果是符号则处理
                    {
                        if (expCharAry[i] == Convert.ToChar("("))
                        {
                            gStack.Push(LEFT_BRACKET);
                        }
                        else if (expCharAry[i] == Convert.ToChar(")"))
                        {
                            // Brackets are stored as 999, and ')' pops values until it reaches the
                            // matching 999 marker, which is then dropped. If there is no '(' on the
                            // stack, Peek throws on the empty stack, and the caller treats that as
                            // an invalid formula.
                            while (Convert.ToInt16(gStack.Peek()) != LEFT_BRACKET)
                            {
                                // Popped entries are precedence ints, and Convert.ToChar turns
                                // each one into a character with that code. Those characters are
                                // not digits, so GetValue treats them as operators.
                                expCharAry[intPosition] = Convert.ToChar(gStack.Pop());
                                intPosition++;
                            }
                            gStack.Pop();
                        }
                        else
                        {
                            while (gStack.Count > 0 && Convert.ToInt16(gStack.Peek()) != LEFT_BRACKET)
                            {
                                // Precedence values are kept on the stack as ints. Operators of
                                // equal or higher precedence are popped to the output before the
                                // new one is pushed, so "1+1*1" comes out as "111*+".
                                if (Precedence(expCharAry[i]) <= int.Parse(gStack.Peek().ToString()))
                                {
                                    expCharAry[intPosition] = Convert.ToChar(gStack.Pop());
                                    intPosition++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            gStack.Push(Precedence(expCharAry[i]));
                        }
                    }
                }
                while (gStack.Count > 0)
                {
                    expCharAry[intPosition] = Convert.ToChar(gStack.Pop());
                    intPosition++;
                }
                // The output is written back into the same char array, so only the first
                // intPosition characters are the postfix form. The rest is leftover input.
                char[] chLastAry = new char[intPosition];
                for (int j = 0; j < intPosition; j++)
                {
                    chLastAry[j] = expCharAry[j];
                }
                this.strExp = string.Join("", chLastAry);
            }


            /// <summary>
            /// 符号优先级定义
            /// </summary>
            /// <param name="ch">比较符号</param>
            private int Precedence(char ch)
            {
                switch (ch)
                {
                    case '(':
                        {
                            return LEFT_BRACKET;
                        }

                    case ')':
                        {
                            return RIGHT_BRACKET;
                        }

                    case '/':
                        {
                            return DIV;
                        }

                    case '*':
                        {
                            return MUL;
                        }

                    case '+':
                        {
                            return ADD;
                        }

                    case '-':
                        {
                            return SUB;
                        }

                    default:
                        {
                            // Any character that is not a digit, bracket or one of the four
                            // operators gets precedence 9, which is above every arithmetic
                            // operator.
                            return 9;
                        }
                }
            }
            #endregion
        }

        public override string CheckQDXML(string AreaName, string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode)
        {
            // Errors from the base check are logged in full. Only the user message is cut to 300
            // characters, with "..." appended.
            string result = base.CheckQDXML(AreaName, XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, strUseZBTempCode);
            if (!string.IsNullOrEmpty(result))
            {
                Alvorio.ZTB.QingBiao.Common.Golobal.Log.Error("清单验证出错信息：" + result);
                if (result.Length > 300)
                {
                    result = result.Substring(0, 300) + "...";
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(XmlFilePath);
                XmlNode nodeBiaoDuans = null;
                if (doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("11") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("12") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("13"))
                {
                    nodeBiaoDuans = doc.SelectSingleNode("/BiaoDanData/BiaoDans/BiaoDuan");
                }
                else
                {
                    nodeBiaoDuans = doc.SelectSingleNode("/BiaoDanData/BiaoDuans/BiaoDuan");
                }

                string nengyuan = "";
                try
                {
                    // The file is reloaded only to read FuJian for the message. When that
                    // attribute is missing, the reason given by the base check is replaced with
                    // the incomplete-info message.
                    nengyuan = nodeBiaoDuans.Attributes["FuJian"].Value;
                }
                catch
                {
                    return "请检查报标段节点地区专用信息是否完整";
                }
                if (doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("11") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("12") || doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value.Equals("13"))
                {
                    // For versions 11 to 13 every region number in this message is the file's own
                    // Version value.
                    return "您导入的签约" + nengyuan + "的标书，系统地区号为" + doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value + "，标书地区号为" + doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value + "，验证地区号(" + doc.SelectSingleNode("/BiaoDanData").Attributes["Version"].Value + ")验证未通过：" + result;
                }
                return "您导入的签约" + nengyuan + "的标书验证未通过：" + result;
            }
            // An empty result from the base check is passed on as success.
            return "";
        }
    }
}
