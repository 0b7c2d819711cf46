// 替身：清标服务代理 ZtbQingBiaoProxy 与其结果 QingBiaoInfo（外部服务，无法获得）。
// 手动制作地区（QDHandAreaPath 存在时）才会用到；目前只到编译层面：每个调用在 ErrorInfo 里报告未实现。
namespace Alvorio.ZTB
{
    public class QingBiaoInfo
    {
        public string Message { get; set; }
        public string ErrorInfo { get; set; }
    }

    public class ZtbQingBiaoProxy
    {
        public QingBiaoInfo CheckQDXSD(string areaPath, string xmlFile, string areaName)
        {
            return NotAvailable("CheckQDXSD");
        }

        public QingBiaoInfo ConvertQDPDF(string areaPath, string xmlFile, string smPdfFile, string coverPdfFile, string outPdf,
            string xmType, string biaoDuanType, string xsdCheckArea, string areaName, string extFile, int timeout)
        {
            return NotAvailable("ConvertQDPDF");
        }

        public QingBiaoInfo DoQingBiao(string areaPath, string zbXml, string tbXml, string resultFile, string extFile)
        {
            return NotAvailable("DoQingBiao");
        }

        private static QingBiaoInfo NotAvailable(string call)
        {
            return new QingBiaoInfo { Message = "", ErrorInfo = "ZtbQingBiaoProxy stand-in: " + call + " is not implemented yet" };
        }
    }
}
