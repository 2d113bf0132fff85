// Stand-in for SHDocVw, the Internet Explorer automation library (InternetExplorer, InternetExplorerClass), done with
// what .NET has: Navigate2 fetches the page over HTTP(S) and Document is that page as the MSHTML stand-in's document
// (elements by id, typed values, form posts). There is no window; Quit drops the page.
using MSHTML;

namespace SHDocVw
{
	public interface InternetExplorer
	{
		object Document { get; }
		void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
		void Quit();
	}

	public class InternetExplorerClass : InternetExplorer
	{
		private HTMLDocumentClass document;

		public object Document
		{
			get { return document; }
		}

		public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			HTMLDocumentClass page = new HTMLDocumentClass();
			page.Load(URL.ToString(), null);
			document = page;
		}

		public void Quit()
		{
			document = null;
		}
	}
}
