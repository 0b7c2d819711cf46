// 替身：保函（投标保函）业务的 Web 服务代理 Service_BaoHan 与它的实体。不联网，订单读自数据文件 DataFile（XML）：
// <BaoHan LoginUrl="保函平台登录网址"><Order CertSN ZBTempCode ApplyNo RowGuid JiGou ApplyDate Status File/></BaoHan>，
// File 是保函文件，相对数据文件所在目录，没有时表示保函尚未出具。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TorveRex.Bizlogic.Entities;

namespace TorveRex.Bizlogic.Entities
{
    /// <summary>
    /// 一笔保函订单。
    /// </summary>
    public class BaoHanDetail
    {
        public string BaoHanJiGou { get; set; }
        public string ApplyNo { get; set; }
        public string RowGuid { get; set; }
        public string BaoHanStatus { get; set; }
        public DateTime ApplyDate { get; set; }
    }

    /// <summary>
    /// 保函文件：文件内容（Base64）、文件名（不带扩展名）和扩展名（如 *.pdf）。
    /// </summary>
    public class BaoHanInfo
    {
        public string BaohanFile { get; set; }
        public string BaohanFileName { get; set; }
        public string FileExtension { get; set; }
    }
}

namespace TorveRex.Bizlogic.Service
{
    public class Service_BaoHan
    {
        /// <summary>
        /// 订单数据文件，默认为程序目录下的 BaoHan.xml。
        /// </summary>
        public static string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BaoHan.xml");

        /// <summary>
        /// 证书 certSN 在招标模板 useZBTempCode 下的保函订单，按申请日期从新到旧，第 page 页（每页 pageSize 条，-1 为全部）；
        /// total 为订单总数。出错时返回 null，error 为原因。
        /// </summary>
        public List<BaoHanDetail> GetBaoHanList(string certSN, string applyNo, string status, int page, int pageSize, string useZBTempCode, out int total, out string error)
        {
            total = 0;
            List<XElement> orders = GetOrders(certSN, useZBTempCode, out error);
            if (orders == null)
            {
                return null;
            }
            total = orders.Count;
            IEnumerable<XElement> rows = orders.OrderByDescending(GetApplyDate);
            if (pageSize > 0)
            {
                rows = rows.Skip((Math.Max(page, 1) - 1) * pageSize).Take(pageSize);
            }
            return rows.Select(o => new BaoHanDetail
            {
                BaoHanJiGou = (string)o.Attribute("JiGou"),
                ApplyNo = (string)o.Attribute("ApplyNo"),
                RowGuid = (string)o.Attribute("RowGuid"),
                BaoHanStatus = (string)o.Attribute("Status"),
                ApplyDate = GetApplyDate(o),
            }).ToList();
        }

        /// <summary>
        /// 登录保函平台查看订单 applyNo 的网址。
        /// </summary>
        public string TBaohanLogin(string certSN, string useZBTempCode, string applyNo, out string error)
        {
            XElement order = FindOrder(certSN, useZBTempCode, applyNo, out error);
            if (order == null)
            {
                return "";
            }
            return (string)order.Document.Root.Attribute("LoginUrl") + "?applyNo=" + Uri.EscapeDataString(applyNo)
                + "&certSN=" + Uri.EscapeDataString(certSN) + "&zbTempCode=" + Uri.EscapeDataString(useZBTempCode ?? "");
        }

        /// <summary>
        /// 订单 applyNo 的保函文件；工程编号 gcbh 只随请求送出，不参与查找。
        /// </summary>
        public BaoHanInfo getBaoHanResultbySN(string certSN, string gcbh, string useZBTempCode, string applyNo, out string error)
        {
            XElement order = FindOrder(certSN, useZBTempCode, applyNo, out error);
            if (order == null)
            {
                return null;
            }
            string file = (string)order.Attribute("File");
            if (string.IsNullOrEmpty(file))
            {
                error = "保函尚未出具：" + applyNo;
                return null;
            }
            string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DataFile)), file);
            if (!File.Exists(path))
            {
                error = "保函文件不存在：" + file;
                return null;
            }
            return new BaoHanInfo
            {
                BaohanFile = Convert.ToBase64String(File.ReadAllBytes(path)),
                BaohanFileName = Path.GetFileNameWithoutExtension(file),
                FileExtension = "*" + Path.GetExtension(file),
            };
        }

        private static XElement FindOrder(string certSN, string useZBTempCode, string applyNo, out string error)
        {
            List<XElement> orders = GetOrders(certSN, useZBTempCode, out error);
            XElement order = orders == null ? null : orders.FirstOrDefault(o => (string)o.Attribute("ApplyNo") == applyNo);
            if (orders != null && order == null)
            {
                error = "没有这笔保函订单：" + applyNo;
            }
            return order;
        }

        private static List<XElement> GetOrders(string certSN, string useZBTempCode, out string error)
        {
            error = "";
            if (string.IsNullOrEmpty(certSN))
            {
                error = "证书序列号为空。";
                return null;
            }
            if (!File.Exists(DataFile))
            {
                error = "无法连接保函服务：" + DataFile;
                return null;
            }
            return XDocument.Load(DataFile).Root.Elements("Order")
                .Where(o => string.Equals((string)o.Attribute("CertSN"), certSN, StringComparison.OrdinalIgnoreCase)
                    && (string)o.Attribute("ZBTempCode") == (useZBTempCode ?? ""))
                .ToList();
        }

        private static DateTime GetApplyDate(XElement order)
        {
            return DateTime.ParseExact((string)order.Attribute("ApplyDate"), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
