/*
 * Relays events from a COM PDF control to the wrapping AxAZTWebPDF control.
 * AxAZTWebPDFEventMulticaster implements the _DAZTWebPDFEvents sink, and each callback wraps its
 * string argument in the matching event class below and passes it to the parent's Raise method,
 * with the parent as sender.
 */
namespace AxAZTWebPDFLib {
  public class _DAZTWebPDFEvents_SignFinishEvent {
    /// <summary>
    /// Holds the callback's string as it was passed in, without parsing it.
    /// </summary>
    public string bSucceed;
    
    public _DAZTWebPDFEvents_SignFinishEvent(string bSucceed) {
      this.bSucceed = bSucceed;
    }
  }
  
  public class _DAZTWebPDFEvents_DeleteSignFinishEvent {
    public string bSucceed;
    
    public _DAZTWebPDFEvents_DeleteSignFinishEvent(string bSucceed) {
      this.bSucceed = bSucceed;
    }
  }
  
  public class _DAZTWebPDFEvents_OpenPDFEvent {
    public string bSucceed;
    
    public _DAZTWebPDFEvents_OpenPDFEvent(string bSucceed) {
      this.bSucceed = bSucceed;
    }
  }
  
  /// <summary>
  /// ClassInterfaceType.None stops COM from generating a class interface, so only the implemented
  /// event interface is exposed.
  /// </summary>
  [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public class AxAZTWebPDFEventMulticaster : AZTWebPDFLib._DAZTWebPDFEvents {
    /// <summary>
    /// This wrapper receives all three relayed events; it is set once in the constructor.
    /// </summary>
    private AxAZTWebPDF parent;
    
    public AxAZTWebPDFEventMulticaster(AxAZTWebPDF parent) {
      this.parent = parent;
    }
    
    public virtual void SignFinish(string bSucceed) {
      _DAZTWebPDFEvents_SignFinishEvent e = new _DAZTWebPDFEvents_SignFinishEvent(bSucceed);
      this.parent.RaiseOnSignFinish(this.parent, e);
    }
    
    public virtual void DeleteSignFinish(string bSucceed) {
      _DAZTWebPDFEvents_DeleteSignFinishEvent e = new _DAZTWebPDFEvents_DeleteSignFinishEvent(bSucceed);
      this.parent.RaiseOnDeleteSignFinish(this.parent, e);
    }
    
    public virtual void OpenPDF(string bSucceed) {
      _DAZTWebPDFEvents_OpenPDFEvent e = new _DAZTWebPDFEvents_OpenPDFEvent(bSucceed);
      this.parent.RaiseOnOpenPDF(this.parent, e);
    }
  }
}
