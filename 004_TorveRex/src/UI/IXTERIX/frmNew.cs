/*
 * Customizes the base new-file form so the unit name can only come from a login dialog, and file
 * creation is refused until that name is filled in.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.global;
using LorroLin;
using AlvorioWinLib.Common;
using System;
using System.Windows.Forms;

namespace TorveRex.UI.IXTERIX
{
    [TBUI("M_NewFile", true)]
    internal class frmNew : LorroLin.frmNew
    {
        protected override void frmNew_Load(object sender, EventArgs e)
        {
            base.frmNew_Load(sender, e);
            // Disabled so the name can only be filled by btnReadCA_Click; btnNew_Click then
            // rejects an empty or whitespace-only value.
            txtDWName.Enabled = false;
        }
        protected override void btnNew_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtDWName.Text.Trim()))
            {
                MsgBox.ShowInformation("请点击'读取单位名称'按钮获取投标单位名称!");
                return;
            }
            // Set before the base click runs, so the base creation sees COM mode.
            BasicDB.Instance.CAModeType = BasicDB.EpCAModeType.COM;
            base.btnNew_Click(sender, e);
            //记录狗号，以便读取CA时用到
            TBContext.ProjectFileInfo.SaveProjectExInfor("DanWeiGuid", TBContext.DogNum);
        }

        protected override void btnReadCA_Click(object sender, EventArgs e)
        {
            InputHYLoginID frmInputView = new InputHYLoginID();
            frmInputView.TBContext = this.TBContext;
            if (frmInputView.ShowDialog(this) == DialogResult.OK)
            {
                // Only an OK result copies the dialog's TBDW value; cancelling leaves the name
                // unchanged.
                txtDWName.Text = frmInputView.TBDW;
                frmInputView.Close();
            }
        }
    }
}
