/*
 * Sets the main form's title from the basic database's AreaAliasName: "铁塔" selects one fixed
 * title, any other value selects the other, and the method always returns true.
 */
using System.Windows.Forms;

namespace TorveRex.Bizlogic.dradarix
{
    public class TBContext : global::TorveRex.Bizlogic.@global.TBContext
    {
        public override bool ChageFormBasicInfo(Form mainForm, StatusStrip statusBar)
        {
            if (global::TorveRex.Bizlogic.@global.TBContext.Instance.BasicDB.AreaAliasName == "铁塔")
            {
                mainForm.Text = "铁塔投标文件制作工具";
                return true;
            }
            mainForm.Text = "比德投标文件制作工具";
            return true;
        }
    }
}
