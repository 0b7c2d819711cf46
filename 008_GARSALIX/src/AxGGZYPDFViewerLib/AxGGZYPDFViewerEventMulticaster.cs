/*
 * Forwards each callback of the _DGGZYPDFViewerEvents interface to a matching Raise method on the
 * owning AxGGZYPDFViewer wrapper. Every callback here takes no arguments, so each builds a fresh
 * empty EventArgs and passes the parent, not this object, as the sender. The only state is the
 * parent reference set by the constructor; a null parent would make every callback throw.
 */
using System;
using System.Windows.Forms;
using System.Web;
using System.Security.Cryptography;

namespace AxGGZYPDFViewerLib
{
	/// <summary>
	/// ClassInterfaceType.None stops COM from generating a class interface, so COM callers reach
	/// this object only through the interfaces it implements.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxGGZYPDFViewerEventMulticaster : GGZYPDFViewerLib._DGGZYPDFViewerEvents
	{

		private AxGGZYPDFViewer parent;
		public AxGGZYPDFViewerEventMulticaster(AxGGZYPDFViewer parent)
		{
			
			this.parent = parent;
		}
		
		public virtual void OnGGZYPdfViewerLoad()
		{
			System.EventArgs e = new System.EventArgs();
			// The parent is passed as sender so handlers see the wrapper control rather than this
			// forwarding object.
			parent.RaiseOnOnGGZYPdfViewerLoad(parent, e);
		}
		
		public virtual void OnGGZYPdfOpened()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnOnGGZYPdfOpened(parent, e);
		}
		
		public virtual void OnGGZYPdfSignComplete()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnOnGGZYPdfSignComplete(parent, e);
		}
		
		public virtual void AfterControlReady()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterControlReady(parent, e);
		}
		
		public virtual void AfterOpenFile()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterOpenFile(parent, e);
		}
		
		public virtual void AfterCloseFile()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterCloseFile(parent, e);
		}
		
		public virtual void AfterSignPDF()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterSignPDF(parent, e);
		}
		
		public virtual void AfterDelSignature()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterDelSignature(parent, e);
		}
		
		public virtual void AfterAddComment()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterAddComment(parent, e);
		}
		
		public virtual void AfterDelComment()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterDelComment(parent, e);
		}
		
		public virtual void AfterUpdateCommentInfo()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAfterUpdateCommentInfo(parent, e);
		}
	}
}
