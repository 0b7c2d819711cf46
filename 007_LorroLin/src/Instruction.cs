/*
 * Module that opens a fixed help page in the browser when run. The context property is stored, but
 * RunModule does not read it.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace LorroLin
{
    public class Instruction : IRunner 
    {
        #region IRunner 成员

        private TBContext m_TBContext;
        public TBContext TBContext
        {
            get { return m_TBContext; }
            set { m_TBContext = value; }
        }

        public void RunModule(params object[] parameters)
        {
            ComFunction.CallWebBrowserRun("http://help.example/blog-srv/q/blogid/37274");
        }

        #endregion
    }
}
