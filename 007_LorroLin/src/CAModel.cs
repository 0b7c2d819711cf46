/*
 * Opens a CA certificate mode dialog and, when the user confirms it, takes the unit name from the
 * selected certificate as the bidding unit. The dialog class is looked up by a name built from the
 * configured software area, with the base dialog as the fallback. The shared context is handed to
 * the dialog before it is shown, so TBContext must be set before RunModule.
 */
using System;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.global;

namespace LorroLin
{
    public class CAModel : TorveRex.Bizlogic.IRunner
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
            CAMode caMode;

            // When the extension lookup returns null for this area-specific name, the base dialog
            // is used instead.
            Type type = TBContext.Instance.GetExtType("LorroLin.CAMode_" + BasicDB.Instance.SoftWareArea + "CA驱动模式窗体");
            if (type == null)
            {
                caMode = new CAMode();//新疆的需求要适应所有行业,就用本身的程序自动判断CA驱动模式窗体
            }
            else
            {
                caMode = Activator.CreateInstance(type) as CAMode;
            }
            caMode.TBContext = TBContext;
            if (caMode.ShowDialog() == DialogResult.OK)
            {
                string tbdwmc = TBContext.Instance.ZtbCaExternalProxy.GetCertInfo(StringTable.NativeLoader.DecryptString(2082), null).CertUnitName;
                if (TBContext.ProjectFileInfo.CurrentProject != null)
                {
                    // The certificate name only replaces an empty unit or the placeholder prompt,
                    // so a unit the user already has is kept; with no current project nothing is
                    // written.
                    if (string.IsNullOrEmpty(TBContext.TBDW) || TBContext.TBDW == "点击此处进行单位认证(请先选择证书)")
                    {
                        TBContext.TBDW = tbdwmc;
                    }
                }
            }
        }

        #endregion


    }
}
