/*
 * Runs an environment check when the module starts. If BasicDB enables GZT, it calls StratGZT on a
 * new STA thread; otherwise it runs ComFunction.DoDetection directly on the caller's thread.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace LorroLin
{
    public class RepairEvn : IRunner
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
            if (BasicDB.Instance.IsEnableGZT)
            {
                System.Threading.Thread threadd = new System.Threading.Thread(StratGZT);
                // The apartment state is set before Start, because it cannot be changed once the
                // thread is running.
                threadd.SetApartmentState(System.Threading.ApartmentState.STA);//用单线程状态
                threadd.Start();
            }
            else
            {
                ComFunction.DoDetection(string.Empty, false);
            }
        }

        public void StratGZT()
        {
            ComFunction.StratGZT();
        }

        #endregion
    }
}
