/*
 * Opens the FAQ dialog modally and passes on this module's context. RunModule returns only after
 * the dialog closes.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using System.Windows.Forms;

namespace LorroLin
{
    public class Qusetion : IRunner 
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
            ShowFAQInfo form = new ShowFAQInfo();
            form.TBContext = this.TBContext;
            form.ShowDialog();
        }
        #endregion
    }
}
