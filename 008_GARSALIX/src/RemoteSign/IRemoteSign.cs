using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RemoteSign
{
    /// <summary>
    /// Contract for the remote signing client. Every member except QRCode takes the signing service
    /// URL as its first argument, so the same instance can call different servers.
    /// ComVisible(false) keeps this interface out of COM type export, so COM callers cannot reach
    /// it through this type. DoSeal and DoSign report failure by returning null rather than
    /// throwing, so callers must check for null before using the PKCS7 string. The PDF methods
    /// return the sealed document as a new byte array. PdfSeal also takes position and pageNo,
    /// which are documented as reserved, so values passed there should not be expected to change
    /// where the seal is placed. PdfUnorderedSeal expects its seal description as UTF-8 bytes of an
    /// XML string, while TextSignAndSealOnServer takes its XML command as a string. PdfVerify
    /// returns its outcome as a string holding a count or a negative code, not as a boolean.
    /// </summary>
    [ComVisible(false)]
    public interface IRemoteSign
    {
        /// <summary>
        /// 对文本内容进行电子签章
        /// </summary>
        /// <param name="content">要签章的文本内容</param>
        /// <param name="sealUnique">印章编号（UsbKey印章为印章编不可为空，服务器印章为印章图片编号）</param>
        /// <param name="certUnique">证书编号</param>
        /// <param name="passsword">证书密码</param>
        /// <param name="interUrl">服务器端电子签章服务url</param>
        /// <returns>返回PKCS7电子签章字符串,null表示签章失败</returns>
        string DoSeal(string interUrl, string content, string sealUnique, string certUnique, string passsword);

        /// <summary>
        /// 对文本内容进行电子签名
        /// </summary>
        /// <param name="content">要签章的文本内容</param>
        /// <param name="certUnique">证书编号</param>
        /// <param name="password">证书密码</param>
        /// <param name="interUrl">服务器端电子签章服务url</param>
        /// <returns>返回PKCS7电子签名字符串,null表示签名失败</returns>
        string DoSign(string interUrl, string content, string certUnique, string password);

        /// <summary>
        /// 在服务器上对PDF文件进行电子签章
        /// </summary>
        /// <param name="interUrl">服务器端电子签章服务url</param>
        /// <param name="pdfName">PDF文件名称</param>
        /// <param name="pdfBytes">PDF文档流</param>
        /// <param name="sealUnique">印章编号(不可为空)</param>
        /// <param name="certUnique">证书编号(不可为空)</param>
        /// <param name="password">证书密码(不可为空)</param>
        /// <param name="position">要签章的PDF文件中的关键字（预留参数）</param>
        /// <param name="pageNo">要签章的指定页码（预留参数）</param> 
        /// <returns>返回签章后的PDF文件流</returns>
        byte[] PdfSeal(string interUrl, string pdfName, byte[] pdfBytes,
                               string sealUnique, string certUnique,
                               string password, string position, int pageNo);

        /// <summary>
        /// 批量电子签章
        /// </summary>
        /// <param name="interUrl">服务器端电子签章服务url</param>
        /// <param name="pdfName">PDF文件名称</param>
        /// <param name="pdfBytes">PDF文档流</param>
        /// <param name="sealUnique">印章编号</param>
        /// <param name="certUnique">证书编号</param>
        /// <param name="password">证书密码</param>
        /// <param name="signPositionList">批量签章信息集合</param>
        /// <returns>返回签章后的PDF文件流</returns>
        byte[] PdfSealBatch(string interUrl, string pdfName, byte[] pdfBytes,
            string sealUnique, string certUnique, string password,
            List<SignBatchItem> signPositionList);

        /// <summary>
        /// 无序印章信服务（同一个固定盖章位置，但是既可以按印章盖，也可以按章的顺序盖）
        /// </summary>
        /// <param name="interUrl">服务器端电子签章服务url</param>
        /// <param name="pdfBytes">PDF文档流</param>
        /// <param name="sealInfos">描述盖章信息的XML字符串的UTF-8字节码</param>
        /// <returns>返回签章后的PDF文件流</returns>
        byte[] PdfUnorderedSeal(string interUrl, byte[] pdfBytes, byte[] sealInfos);

        /// <summary>
        /// 位置指令模拟签署
        /// </summary>
        /// <param name="interUrl">服务器端电子签章服务url</param>
        /// <param name="pdfName">PDF文件名称</param>
        /// <param name="pdfBytes">PDF文档流</param>
        /// <param name="signXMLCommand">描述盖章信息的XML指令串字节码</param>
        /// <returns>返回签章后的PDF文件流</returns>
        byte[] TextSignAndSealOnServer(string interUrl, string pdfName, byte[] pdfBytes, string signXMLCommand);

        /// <summary>
        /// 验证PDF文件签章
        /// </summary>
        /// <param name="interUrl">服务器端电子签章服务url</param>
        /// <param name="pdfBytes">PDF文档流</param>
        /// <returns>[待验证印章个数]-1:成功验证指定个数的印章 -2:未全部验证指定个数的印章, -3:拆分印章签章失败, -4:添加验签矢量图章失败, -5:添加图片印章失败, -6:添加PDF签章域失败, -7:盖章页码参数范围0-n, -8:文档签章接口错误</returns>
        string PdfVerify(string interUrl, byte[] pdfBytes);

        /// <summary>
        /// 扫码获取二维码
        /// </summary>
        /// <param name="content">二维码内容</param>
        /// <param name="os">指定输入流</param>
        void QRCode(string content, MemoryStream os);
    }
}
