using System.Windows.Controls;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>
	/// A page of an import wizard, bound to the wizard's importer. Validation errors of its controls are
	/// kept by control name in Errors, which decides the wizard's CanFinish.
	/// </summary>
	public abstract class ImportWizardPageViewModel<T> : WizardPageViewModel where T : ImporterViewModel
	{
		protected ImportWizardPageViewModel(WizardViewModel parentWizard, PageType type, string name, string title)
			: base(parentWizard, type, name, title)
		{
		}

		public T Importer => (ParentWizard as ImportWizardViewModel)?.Importer as T;

		/// <summary>A control's validation changed: e null clears every error, else the sender's name is added or removed.</summary>
		public virtual void OnValidationChanged(object sender, ValidationErrorEventArgs e)
		{
			string controlName = (sender as Control)?.Name ?? sender as string;
			if (e == null)
			{
				Errors.Clear();
			}
			else if (!string.IsNullOrEmpty(controlName))
			{
				if (e.Action == ValidationErrorEventAction.Added)
				{
					Errors.Add(controlName);
				}
				else
				{
					Errors.Remove(controlName);
				}
			}
			ParentWizard.ExecutePropertyChanged("CanFinish");
		}

		/// <summary>Named form without event arguments; "ClearErrors" clears every error.</summary>
		public void OnValidationChanged(string controlName)
		{
			OnValidationChanged(controlName, null);
		}
	}

	/// <summary>The page that maps the source styles to stylesheet styles (Importer.StyleGroups).</summary>
	public class StylesImportSettingsPageViewModel : ImportWizardPageViewModel<ImporterViewModel>
	{
		public StylesImportSettingsPageViewModel(WizardViewModel parentWizard, PageType type, string name, string title)
			: base(parentWizard, type, name, title)
		{
		}

		/// <summary>The importer's styles importer, for the column headers.</summary>
		public StylesImporter StylesImporter => (Importer as IStylesImporterProvider)?.StylesImporter as StylesImporter;
	}
}
