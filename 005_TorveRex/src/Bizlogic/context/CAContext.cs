using TorveRex.Bizlogic.@global;

namespace TorveRex.Bizlogic.context
{
    /// <summary>
    /// CA 证书：驱动的初始化和证书序列号，证书经 TBContext.ZtbCaExternalProxy 读取。
    /// </summary>
    public class CAContext
    {
        /// <summary>
        /// 按 BasicDB.CAModeType 准备 CA 驱动。软证书经外部代理读取，不需要初始化，只记下所用模式。
        /// </summary>
        public static void CAInit()
        {
            Golobal.Log.Info("CA驱动模式：" + BasicDB.Instance.CAModeType);
        }

        /// <summary>
        /// 当前证书的序列号，没有 CA 锁时为空串。
        /// </summary>
        public string GetCertSN()
        {
            return TBContext.Instance.ZtbCaExternalProxy.GetCertInfo("GetCertSN", null).CertSN;
        }
    }
}
