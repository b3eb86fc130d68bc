using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.CommonInterfacesKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>
	/// View model of an import wizard. The constructor lets the derived class build the importer and the
	/// pages (InitWizard); Finish is possible when no page has errors and no scan is running.
	/// </summary>
	public abstract class ImportWizardViewModel : WizardViewModel
	{
		private ImporterViewModel _importer;

		protected ImportWizardViewModel(IImportFile importFile, PropertyBag propertyBag, bool openedFromEditor, bool isNewProject, bool isInNewProjectWizard)
		{
			OpenedFromEditor = openedFromEditor;
			InitWizard(importFile, propertyBag, openedFromEditor, isNewProject, isInNewProjectWizard);
		}

		public bool OpenedFromEditor { get; }

		/// <summary>Help topic of the wizard.</summary>
		public string WizardCSHID { get; protected set; }

		public ImporterViewModel Importer
		{
			get { return _importer; }
			protected set
			{
				if (_importer != null)
				{
					_importer.PropertyChanged -= Importer_PropertyChanged;
				}
				_importer = value;
				if (_importer != null)
				{
					_importer.PropertyChanged += Importer_PropertyChanged;
				}
			}
		}

		public bool CanFinish => Importer != null && !Importer.IsScanning && Wizard.Pages.All(p => p.Errors.Count == 0);

		protected abstract void InitWizard(IImportFile importFile, PropertyBag propertyBag, bool openedFromEditor, bool isNewProject = true, bool isInNewProjectWizard = false);

		/// <summary>Runs the import; true when it succeeded and the wizard may close.</summary>
		public virtual async Task<bool> DoImportAsync()
		{
			return CanFinish && await Importer.DoImportAsync();
		}

		/// <summary>Keeps the recent values and removes the temporary files when the wizard closes.</summary>
		public void CleanUp()
		{
			Importer?.Save();
			Importer?.ImporterControllerWrapper?.CleanUp();
		}

		private void Importer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ImporterViewModel.IsScanning))
			{
				ExecutePropertyChanged(nameof(CanFinish));
			}
		}
	}
}
