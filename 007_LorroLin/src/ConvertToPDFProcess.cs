/*
 * Runs a PDF export of a form as a module. RunModule uses the form assigned to ConvertForm, or the
 * context's current form when none was assigned. It opens a percent progress bar, calls the form's
 * ConvertToPDF and reports success or the error in a message box. The finally block closes the
 * progress bar, even after the early return in the catch.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.@global;
using System;

namespace LorroLin
{
    public class ConvertToPDFProcess :  IRunner 
    {
        private TBContext m_TBContext = null;
        public ConvertToPDFProcess()
        {
        }
        #region IRunner 成员

        public TBContext TBContext
        {
            get { return m_TBContext; }
            set { m_TBContext = value; }
        }

        private TorveRex.BaseForm m_ConvertForm = null;
        public TorveRex.BaseForm ConvertForm
        {
            get {
                if (m_ConvertForm == null)
                {
                    // Falls back to the context's current form when none was assigned, so
                    // TBContext must be set before this getter is read.
                    return this.TBContext.CurrentBaseForm;
                }
                return m_ConvertForm; 
            }
            set { m_ConvertForm = value; }
        }


        
        public void RunModule(params object[] parameters)
        {
            if (this.ConvertForm != null)
            {
                try
                {
                    //生成pdf
                    TBContext.FireInitProcessBar("正在生成PDF...", 0, 100, ProcessEventArgs.SowType.Percent, false);
                    this.ConvertForm.ConvertToPDF();
                    MsgBoxA.ShowInformation("生成PDF文件成功！");
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error("生成PDF出错",ex);
                    string err = ex.Message;
                    if (ex.InnerException != null)
                    {
                        // When an inner exception exists, its message replaces the outer one in
                        // the text shown to the user.
                        err = ex.InnerException.Message;
                    }
                    MsgBoxA.ShowError("生成PDF出错" + err);
                    return;
                }
                finally
                {
                    TBContext.FireProcessEnd();
                }
            }
        }

        #endregion
    }
}
