using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// The web browser control of the dialogs (previews). Where the platform has no browser engine
	/// (Mono) the previews are computed but not drawn.
	/// </summary>
	public class CustomWebBrowser : WebBrowser
	{
		public CustomWebBrowser()
		{
			IsWebBrowserContextMenuEnabled = false;
			AllowWebBrowserDrop = false;
		}

		/// <summary>The border the dialogs ask for; the native browser draws its own frame.</summary>
		public BorderStyle BorderStyle { get; set; }
	}
}
