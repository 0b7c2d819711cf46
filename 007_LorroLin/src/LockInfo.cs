/*
 * Shows information read from a hardware lock. On load the form asks Sense5 whether a lock can be
 * read; if not, it shows the message panel and stops. Otherwise a background thread reads the
 * company name and then the validity value, each with its own fallback text for empty or failing
 * results. It hands each value to SetlblText, which moves to the UI thread before setting the
 * label and its tooltip. Sense5 wraps one external proxy call per query and turns a non-empty
 * error string into an exception.
 */
using Alvorio.CtlSkin;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;

namespace LorroLin
{
    public partial class LockInfo : TorveRex.BaseForm  
    {
        /// <summary>
        /// Signature used to re-enter SetlblText on the UI thread through Invoke.
        /// </summary>
        public delegate void SetTxtDelegate(Label lbl, string txt);

        public LockInfo()
        {
            InitializeComponent();
        }

        private void LockInfo_Load(object sender, EventArgs e)
        {
            bool findLock = false;
            string strDogNum = "";
            try
            {
                // An exception from the lookup is only logged. findLock then stays false, and the
                // message panel is shown.
                findLock = Sense5.GetDogsInfo(ref strDogNum, TBContext.GetSense5Module());
            }
            catch (Exception ex)
            {
                Golobal.Log.Info("读取加密锁出错：" + ex.ToString());

            }
            if (!findLock)
            {
                this.panMsg.Visible = true;
                return;
            }
            // Reading is moved off the UI thread. IsBackground lets the process exit without
            // waiting for this thread.
            Thread t = new Thread(GetLockInfo);
            t.IsBackground = true;
            t.Start();
            return;
        }

        private void GetLockInfo()
        {
            string compname;
            string yxq;
            try
            {
                compname = new Sense5().GetCompanyName(TBContext.GetSense5Module());
                if (string.IsNullOrEmpty(compname))
                {
                    compname = "(未知企业名称)";
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Info(ex.ToString());
                compname = "(获取出错)";
            }
            // Each value is shown as soon as it is read, so a slow second query does not hold back
            // the first.
            SetlblText(this.lblCompanyName, compname);
            try
            {
                yxq = new Sense5().GetProductYXQ(TBContext.GetSense5Module());
                if (string.IsNullOrEmpty(yxq))
                {
                    yxq = "(未知)";
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Info(ex.ToString());
                yxq = "(获取出错)";
            }
            SetlblText(this.lblYXQ, yxq);
        }

        public void SetlblText(Label lbl, string txt)
        {
            try
            {
                // When called from the worker thread this is true, so the method invokes itself on
                // the UI thread, where the else branch runs.
                if (this.InvokeRequired)
                {
                    SetTxtDelegate stdCallBack = new SetTxtDelegate(SetlblText);
                    this.Invoke(stdCallBack, new Object[] { lbl, txt });
                }
                else
                {
                    lbl.Text = txt;
                    this.toolTip.SetToolTip(lbl, txt);
                }
            }
            catch
            {
            }
        }

    }



    public class Sense5 
    {

        /// <summary>
        /// Returns false only for a null module. A proxy error string becomes an exception;
        /// otherwise the lock number is copied out through strDogNum and true is returned.
        /// </summary>
        public static  bool GetDogsInfo(ref string strDogNum, Dictionary<string, string> module)
        {
            if (module == null)
            {
                return false;
            }
            TorveRex.Bizlogic.Common.ZtbAllOneExternalProxy ExternalProxy = new TorveRex.Bizlogic.Common.ZtbAllOneExternalProxy();
            AllOneInfo info = ExternalProxy.GetDogsInfo(module, "GetDogsInfoCshid");
            if (!string.IsNullOrEmpty(info.ErrorInfo))
            {
                throw new Exception(info.ErrorInfo);
            }
            strDogNum = info.DogNum;
            return true; 
        }

        public string GetProductYXQ(Dictionary<string, string> module)
        {
            if (module == null)
            {
                throw new Exception("传递参数为空！");
            }
            TorveRex.Bizlogic.Common.ZtbAllOneExternalProxy ExternalProxy = new TorveRex.Bizlogic.Common.ZtbAllOneExternalProxy();
            AllOneInfo info = ExternalProxy.GetDogsInfo(module, "GetDogProductYXQ");
            if (!string.IsNullOrEmpty(info.ErrorInfo))
            {
                throw new Exception(info.ErrorInfo);
            }
            return info.ProductYXQ;
        }

        public string GetCompanyName(Dictionary<string, string> module)
        {
            if (module == null)
            {
                throw new Exception("传递参数为空！");
            }
            TorveRex.Bizlogic.Common.ZtbAllOneExternalProxy ExternalProxy = new TorveRex.Bizlogic.Common.ZtbAllOneExternalProxy();
            AllOneInfo info = ExternalProxy.GetDogsInfo(module, "GetDogComName");
            if (!string.IsNullOrEmpty(info.ErrorInfo))
            {
                throw new Exception(info.ErrorInfo);
            }
            return info.CompanyName;
        }
    }
}
