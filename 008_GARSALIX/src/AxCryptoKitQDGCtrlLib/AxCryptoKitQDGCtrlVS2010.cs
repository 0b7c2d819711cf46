/*
 * Relays callbacks from a COM control's event interface to a parent wrapper: each callback packs
 * its arguments into an event object and passes it, with the parent as sender, to the parent's
 * matching raise method.
 */
namespace AxCryptoKitQDGCtrlLib
{
    public class _DCppActivexSecondEvents_CallJsFunEvent
    {

        public string strFirst;
        public _DCppActivexSecondEvents_CallJsFunEvent(string strFirst)
        {
            this.strFirst = strFirst;
        }


    }


    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxCryptoKitQDGCtrlEventMulticaster : CryptoKitQDGCtrlLib._DCppActivexSecondEvents
    {

        /// <summary>
        /// Set only by the constructor; every callback dereferences it, so a null parent throws on
        /// the first event.
        /// </summary>
        private AxCryptoKitQDGCtrl parent;

        public AxCryptoKitQDGCtrlEventMulticaster(AxCryptoKitQDGCtrl parent)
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
