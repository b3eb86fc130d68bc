using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A wizard whose pages a WizardDialog hosts: the dialog shows Pages (by Name) from GetFirstPage,
	/// enables Finish from CanFinish, and calls RunFinishAsync, RunCancel and CleanUp.
	/// </summary>
	public interface IWizard
	{
		WizardDialog ParentWizard { get; set; }

		IList<Dialog> Pages { get; }

		bool CanFinish { get; }

		event EventHandler CanFinishChanged;

		string GetFirstPage();

		Task RunFinishAsync(Control control);

		void RunCancel();

		void UpdateUI(Control control);

		void CleanUp();
	}
}
