using TELTATRO.AppKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>Cancels an import wizard.</summary>
	public class CancelCommand : Command
	{
		public override string MenuTitle => WizardStrings.Cancel;
	}

	/// <summary>Runs the import and closes the wizard.</summary>
	public class FinishCommand : Command
	{
		public override string MenuTitle => WizardStrings.Finish;
	}

	/// <summary>Browses for a stylesheet file.</summary>
	public class SelectStylesheetCommand : Command
	{
		public override string MenuTitle => WizardStrings.SelectStylesheet;
	}
}
