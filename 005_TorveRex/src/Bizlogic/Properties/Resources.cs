/*
 * Serves the embedded TorveRex.EmptyDoc.xlsx as a byte array.
 */
using System.IO;

namespace TorveRex.Bizlogic.Properties
{
    /// <summary>
    /// 业务层的资源（嵌入在程序中，文件在 005_TorveRex/Resources 下）。
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 空白文档（一个空的 Excel 工作簿）：节点还没有文件时先存入它，转换总有源文件。
        /// </summary>
        internal static byte[] EmptyDoc
        {
            get
            {
                // Each read reopens the resource and returns a new array, so callers may change it
                // freely; if the resource name does not match, the stream is null and CopyTo
                // throws.
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("TorveRex.EmptyDoc.xlsx"))
                using (MemoryStream data = new MemoryStream())
                {
                    stream.CopyTo(data);
                    return data.ToArray();
                }
            }
        }
    }
}
