/*
 * Forwards calls on a COM event interface to a wrapper: each callback becomes an event object,
 * plain EventArgs for the one without arguments, which goes to the wrapper's raise method with the
 * wrapper as sender.
 */
namespace AxCryptoKitYTSCtrlLib
{
    public class _DCppActivexSecondEvents_CallJsFunEvent
    {

        public string strFirst;
        public _DCppActivexSecondEvents_CallJsFunEvent(string strFirst)
        {
            this.strFirst = strFirst;
        }


    }


    /// <summary>
    /// With no class interface generated, COM reaches this sink only through the event interface it
    /// implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxCryptoKitYTSCtrlEventMulticaster : CryptoKitYTSCtrlLib._DCppActivexSecondEvents
    {

        private AxCryptoKitYTSCtrl parent;

        public AxCryptoKitYTSCtrlEventMulticaster(AxCryptoKitYTSCtrl parent)
        {
            this.parent = parent;
        }

        public virtual void CallJsFun(string strFirst)
        {
            _DCppActivexSecondEvents_CallJsFunEvent e = new _DCppActivexSecondEvents_CallJsFunEvent(strFirst);
            this.parent.RaiseOnCallJsFun(this.parent, e);
        }

        public virtual void UseJsFun()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnUseJsFun(this.parent, e);
        }
    }
}
