using System.Windows;
using System.Windows.Input;
using TELTATRO.AppKit;

namespace TELTATRO.WpfKit
{
	/// <summary>
	/// A WPF window at the top of the responder chain: its command buttons route FinishCommand and
	/// CancelCommand to its responder methods, and CleanUp runs when it closes.
	/// </summary>
	public class WpfDialog : Window, IResponder
	{
		public WpfDialog()
		{
			Closed += (s, e) => CleanUp();
		}

		/// <summary>Help topic of the dialog.</summary>
		public string HelpSystemCSHID { get; set; }

		public virtual bool OnCommand(CommandContext cc)
		{
			return false;
		}

		public IResponder GetNextResponder()
		{
			return null;
		}

		public IResponder GetFirstResponder()
		{
			return this;
		}

		/// <summary>Asks every command button to run its update pass again.</summary>
		public void UpdateUI()
		{
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>Runs once, when the window has closed.</summary>
		protected virtual void CleanUp()
		{
		}
	}
}
