/*
 * Opens the configured member login address in the browser, showing a warning when no address is
 * set. The address is read from the context's basic settings, so TBContext must be set before
 * RunModule.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.global;

namespace LorroLin
{
    public class EBidder : IRunner
    {
        private TBContext m_TBContext;
        public TBContext TBContext
        {
            get
            {
                return m_TBContext;
            }
            set
            {
                m_TBContext = value;
            }
        }

        #region IRunner 成员

        public void RunModule(params object[] parameters)
        {
            if (string.IsNullOrEmpty(TBContext.BasicDB.HuiYuanIP))
            {
                MsgBoxA.ShowWarning("电子投标文件系统没有配置系统登录IP.");
            }
            ComFunction.CallWebBrowserRun(TBContext.BasicDB.HuiYuanIP);
        }

        #endregion
    }
}
