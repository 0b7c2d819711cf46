/*
 * Opens the CA question page in the browser. The base URL comes from the context's message code
 * entry, and the area code for the software area is always appended.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using System.Windows.Forms;

namespace LorroLin
{
    /// <summary>
    /// CA证书问题与解答
    /// </summary>
    public  class QuestionCA : IRunner
    {
        #region IRunner 成员
        private TBContext m_TBContext;
        public TBContext TBContext
        {
            get {  return m_TBContext; }
            set {  m_TBContext = value; }
        }
        public void RunModule(params object[] parameters)
        {
            string msgUrlList = TBContext.MsgCodeList["msgCAi"].MsgUrl;
            string areaBM = BasicDB.GetBMByName(TBContext.BasicDB.SoftWareArea);
            // With no DQInfo, only the area code is added. Otherwise the platform guid looked up
            // from DQInfo goes before it.
            if (string.IsNullOrEmpty(TBContext.DQInfo))
            {
                msgUrlList = msgUrlList + "&yszm_areacode=" + areaBM;
            }
            else
            {
                string platguid = BasicDB.GetPlatFormGuidByCode(TBContext.DQInfo);
                msgUrlList = msgUrlList + "&platform_guid=" + platguid+ "&yszm_areacode=" + areaBM;
            }
            ComFunction.CallWebBrowserRun(msgUrlList);
        }
        #endregion
    }
}
