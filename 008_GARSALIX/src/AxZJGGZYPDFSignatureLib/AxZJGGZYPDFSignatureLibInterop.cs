/*
 * Forwards COM events from the PDF plug-in control to .NET events on its ActiveX wrapper. The
 * multicaster implements the control's event interface. Each callback builds an argument object
 * and passes it, with the wrapper as sender, to the wrapper's matching Raise method. The argument
 * is a plain EventArgs, or a class that carries the callback's string. Every callback uses the one
 * parent wrapper given at construction.
 */
namespace AxZJGGZYPDFSignatureLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Argument holder for the after-add-comment callback, keeping the control's string unchanged
    /// in bstrVal.
    /// </summary>
    public class _IZJGGZYPDFPlugInCtrlEvents_Ep_AfterAddCommentEvent
    {
        public string bstrVal;

        public _IZJGGZYPDFPlugInCtrlEvents_Ep_AfterAddCommentEvent(string bstrVal)
        {
            this.bstrVal = bstrVal;
        }
    }

    /// <summary>
    /// Same shape as the add-comment holder, used when a comment is deleted.
    /// </summary>
    public class _IZJGGZYPDFPlugInCtrlEvents_Ep_AfterDelCommentEvent
    {
        public string bstrVal;

        public _IZJGGZYPDFPlugInCtrlEvents_Ep_AfterDelCommentEvent(string bstrVal)
        {
            this.bstrVal = bstrVal;
        }
    }

    /// <summary>
    /// ClassInterfaceType.None stops COM from getting a generated class interface, so the object is
    /// reached only through the event interface it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxZJGGZYPDFPlugInCtrlEventMulticaster : ZJGGZYPDFSignatureLib._IZJGGZYPDFPlugInCtrlEvents
    {
        /// <summary>
        /// Every callback dereferences this, so a null parent makes each callback throw a
        /// NullReferenceException.
        /// </summary>
        private AxZJGGZYPDFSignatureLib.AxZJGGZYPDFPlugInCtrl parent;

        public AxZJGGZYPDFPlugInCtrlEventMulticaster(AxZJGGZYPDFSignatureLib.AxZJGGZYPDFPlugInCtrl parent)
        {
            this.parent = parent;
        }

        public virtual void Ep_AfterControlReady()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnEp_AfterControlReady(this.parent, e);
        }

        public virtual void Ep_AfterDelSignature()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnEp_AfterDelSignatureEvent(this.parent, e);
        }

        public virtual void Ep_AfterSignPDF()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnEp_AfterSignPDFEvent(this.parent, e);
        }

        public virtual void Ep_AfterAddComment(string bstrVal)
        {
            // Handlers read the comment string from the bstrVal field of this object.
            AxZJGGZYPDFSignatureLib._IZJGGZYPDFPlugInCtrlEvents_Ep_AfterAddCommentEvent e = new AxZJGGZYPDFSignatureLib._IZJGGZYPDFPlugInCtrlEvents_Ep_AfterAddCommentEvent(bstrVal);
            this.parent.RaiseOnEp_AfterAddCommentEvent(this.parent, e);
        }

        public virtual void Ep_AfterDelComment(string bstrVal)
        {
            AxZJGGZYPDFSignatureLib._IZJGGZYPDFPlugInCtrlEvents_Ep_AfterDelCommentEvent e = new AxZJGGZYPDFSignatureLib._IZJGGZYPDFPlugInCtrlEvents_Ep_AfterDelCommentEvent(bstrVal);
            this.parent.RaiseOnEp_AfterDelCommentEvent(this.parent, e);
        }

        public virtual void Ep_AfterUpload()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnEp_AfterUpload(this.parent, e);
        }
    }
}
