/*
 * Carries a page rendering failure to event handlers. The page number, error value and message are
 * set at construction. Handlers can set Cancel, which starts false.
 */
using System;

namespace GARSALIX.Components.PDFRender4NET
{
	public class PageRenderingErrorEventArgs : EventArgs
	{
		private bool czt;
		private int czu;
		private Exceptions.PDFPageRenderingError czv;
		private string czw;
		public bool Cancel
		{
			get
			{
				return this.czt;
			}
			set
			{
				this.czt = value;
			}
		}
		public int PageNumber
		{
			get
			{
				return this.czu;
			}
			// Only code in the same assembly can change the page number after construction.
			internal set
			{
				this.czu = value;
			}
		}
		/// <summary>
		/// The error value and the message have getters only, so they are fixed by the constructor.
		/// </summary>
		public Exceptions.PDFPageRenderingError PageRenderingError
		{
			get
			{
				return this.czv;
			}
		}
		public string ErrorMessage
		{
			get
			{
				return this.czw;
			}
		}
		public PageRenderingErrorEventArgs(int pageNumber, Exceptions.PDFPageRenderingError pageRenderingError, string errorMessage)
		{
			this.czu = pageNumber;
			this.czv = pageRenderingError;
			this.czt = false;
			this.czw = errorMessage;
		}
	}
}
