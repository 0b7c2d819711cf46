/*
 * Opens a fixed-name PDF from a folder named after the context's area, under the application's
 * startup directory, in a help viewer form with its two prompt labels hidden.
 */
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic;
using System.Windows.Forms;
using TorveRex.PlugIn;
using Alvorio.Data.Adapter;

namespace TorveRex.UI.DORRIRIA
{
    [TBUI("M_Question", true)]
    public class Document : IRunner
    {
        private TBContext m_TBContext;
        public TBContext TBContext
        {
            get { return m_TBContext; }
            set { m_TBContext = value; }
        }

        public void RunModule(params object[] parameters)
        {
            // The path is built from TBContext.Area, so TBContext must be set before RunModule
            // runs. For example, Area "A1" gives StartupPath\A1\ followed by the file name.
            string FilePath = Application.StartupPath + "\\" + TBContext.Area + "\\操作说明.pdf";
            frmViewHelpPDF oPDF = new frmViewHelpPDF();
            oPDF.FilePath = FilePath;
            oPDF.IsCopyNew = false;
            oPDF.TBContext = this.TBContext;
            oPDF.Text = "操作指南";
            oPDF.lblPrompt.Visible = false;
            oPDF.lblCAhelp.Visible = false;

            // Show is modeless, so RunModule returns at once without waiting for the viewer to
            // close.
            oPDF.Show();
        }
    }
}
