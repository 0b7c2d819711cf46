/*
 * Represents a PDF action that opens a web address stored under "/URI" in the action dictionary;
 * executing it hands the address to Process.Start only when it parses as an absolute http or https
 * URI.
 */
using System.Diagnostics;
using System.Windows.Forms;
using GARSALIX.Components.PDFEngine.PDFObjects;
namespace GARSALIX.Components.PDFView4NET.Actions
{
	public class PDFUriAction : PDFAction
	{
		public PDFUriAction()
		{
			GetDictionary()["/S"] = new PdfName("/URI");
			actionType = PDFActionType.Uri;
		}
		public PDFUriAction(string uri) : this()
		{
			URI = uri;
		}
		internal PDFUriAction(PdfDictionary dictionary) : base(dictionary)
		{
			actionType = PDFActionType.Uri;
		}
		public string URI
		{
			get
			{
				// A missing entry yields an empty string, so ExecuteAction never sees null.
				return GetDictionary().GetString("/URI", "");
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("URI", "URI property of a PDFUriAction cannot be null");
				}
				GetDictionary().SetString("/URI", value);
			}
		}
		protected override void ExecuteAction(PDFDocument document, PDFPageView pageView)
		{
			string uri = URI;
			System.Uri target;
			// Anything else, such as "httpx:a" or a relative path, is ignored without error.
			if (uri.Length > 0 && uri.StartsWith("http")
				&& System.Uri.TryCreate(uri, System.UriKind.Absolute, out target)
				&& (target.Scheme == System.Uri.UriSchemeHttp || target.Scheme == System.Uri.UriSchemeHttps))
			{
				Process.Start(target.AbsoluteUri);
			}
		}
	}
}
