using Microsoft.Win32;
using TELTATRO.CoreKit;

namespace TELTATRO.WpfKit
{
	/// <summary>File pickers used by the WPF dialogs.</summary>
	public static class FileDialogHelper
	{
		/// <summary>Asks for a .css file; false when the user cancels.</summary>
		public static bool SelectStyleSheet(out IUrl result)
		{
			var dialog = new OpenFileDialog { Filter = "CSS Stylesheets (*.css)|*.css|All Files (*.*)|*.*", CheckFileExists = true };
			result = dialog.ShowDialog() == true ? new Url(dialog.FileName) : null;
			return result != null;
		}
	}
}
