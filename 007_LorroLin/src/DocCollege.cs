/*
 * Opens a web page in the browser. It uses the configured link when one exists; otherwise it
 * builds the URL from a stored message entry plus area, platform and project query parameters.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.global;

namespace LorroLin
{
    public class DocCollege : IRunner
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
            if (!string.IsNullOrEmpty(BasicDB.Instance.BiaoQiaoLink))
            {
                ComFunction.CallWebBrowserRun(BasicDB.Instance.BiaoQiaoLink);
            }
            else
            {
                // Each parameter below is appended with a leading &, after whatever the stored URL
                // already holds.
                string URL = TBContext.MsgCodeList[StringTable.NativeLoader.DecryptString(1914)].MsgUrl;
                string bmGuid = BasicDB.GetBMByName(TBContext.BasicDB.SoftWareArea);
                // With no region code only the area GUID is added. Otherwise the platform GUID for
                // that code, the current project's template code and the login flags are added
                // too, which needs a current project.
                if (string.IsNullOrEmpty(TBContext.DQInfo))
                {
                    URL += "&bm=" + bmGuid;
                }
                else
                {
                    string platformGuid = BasicDB.GetPlatFormGuidByCode(TBContext.DQInfo);
                    //需先获取业务平台Guid
                    URL += "&action=showzbp&tblogin=true&menutitle=" + TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode +
                        "&siteguid=" + platformGuid + "&bm=" + bmGuid;
                }

                ComFunction.CallWebBrowserRun(URL);
            }
        }

        #endregion
    }
}
