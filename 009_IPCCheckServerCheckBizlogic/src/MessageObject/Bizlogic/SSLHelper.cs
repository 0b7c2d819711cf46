/*
 * Clears the Schannel SSL session cache through a native call, exposed through one shared
 * instance.
 */
using System;
using System.Runtime.InteropServices;

namespace MessageObject.Bizlogic
{
    /// <summary>
    /// 清除 SSL 状态缓存（schannel 的会话缓存）
    /// </summary>
    public class SSLHelper
    {
        private static readonly SSLHelper instance = new SSLHelper();

        public static SSLHelper Instance
        {
            get { return instance; }
        }

        [DllImport("schannel.dll", CharSet = CharSet.Unicode, EntryPoint = "SslEmptyCacheW")]
        private static extern bool SslEmptyCache(string targetName, uint flags);

        /// <summary>
        /// 清除成功时为 true；没有 schannel（非 Windows）时为 false
        /// </summary>
        public bool clearSslCatch()
        {
            try
            {
                // A null target and zero flags are passed. A missing DLL or entry point throws,
                // and the catch turns that, or any other exception, into false.
                return SslEmptyCache(null, 0);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
