using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>
	/// State of an import wizard: the import file, its controller wrapper, the scan, the style groups and
	/// the recent-value lists that are kept in the settings.
	/// </summary>
	public abstract class ImporterViewModel : INotifyPropertyChanged
	{
		private const int MaxRecentItems = 10;
		private readonly ObservableCollection<StyleGroup> _styleGroups = new ObservableCollection<StyleGroup>();
		private bool _isScanning;

		/// <summary>Sets the inputs, creates the controller wrapper, then reads the defaults. It does not scan.</summary>
		protected ImporterViewModel(IImportFile importFile, PropertyBag propertyBag, bool openedFromEditor, bool isNewProject, bool isInNewProjectWizard)
		{
			ImportFile = importFile;
			PropertyBag = propertyBag;
			OpenedFromEditor = openedFromEditor;
			ImportAsNewProject = isNewProject;
			ExecContext = new ExecContext();
			CurrentProject = ImportWizardDialogBase.HostProject;
			CreateImporterControllerWrapper(isNewProject);
			InitializeDefaultValues();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public abstract DocumentType DocumentType { get; }
		public IImportFile ImportFile { get; }
		public PropertyBag PropertyBag { get; }
		public ExecContext ExecContext { get; }
		public bool OpenedFromEditor { get; }
		public bool ImportAsNewProject { get; }

		/// <summary>The project open in the host; null when none is open.</summary>
		public CatapultProject CurrentProject { get; }

		public ImporterControllerWrapper ImporterControllerWrapper { get; protected set; }

		/// <summary>Filter of the source-file dialog.</summary>
		public virtual string FileFilter => "All Files (*.*)|*.*";

		/// <summary>Header of the source-file list.</summary>
		public string FileTypeHeader { get; set; }

		/// <summary>Recent values offered in the combo boxes.</summary>
		public StringList Stylesheets { get; } = new StringList();
		public StringList ImportFolders { get; } = new StringList();

		/// <summary>The style groups of the last scan; shared with the styles importer when there is one.</summary>
		public ObservableCollection<StyleGroup> StyleGroups => (this as IStylesImporterProvider)?.StylesImporter?.StyleGroups ?? _styleGroups;

		public IOperationManager OperationManager { get; set; }

		public bool IsScanning
		{
			get { return _isScanning; }
			private set
			{
				_isScanning = value;
				OnPropertyChanged(nameof(IsScanning));
			}
		}

		public virtual Task InitAsync()
		{
			return ScanSourceFilesAsync();
		}

		/// <summary>Scans the source files and rebuilds the style groups; IsScanning is true meanwhile.</summary>
		public async Task ScanSourceFilesAsync()
		{
			IsScanning = true;
			try
			{
				await ProcessFilesAsync();
			}
			finally
			{
				IsScanning = false;
			}
		}

		protected abstract Task ProcessFilesAsync();

		protected abstract void CreateImporterControllerWrapper(bool importAsNewProject = true);

		/// <summary>Fills the recent lists that every import type has.</summary>
		protected virtual void InitializeDefaultValues()
		{
			ImportFolders.AddRange(GetControl("ImportFolders"));
		}

		/// <summary>Imports through the controller wrapper, into a new project or the open one.</summary>
		public virtual Task<bool> DoImportAsync()
		{
			return ImporterControllerWrapper.ImportAsync(CurrentProject);
		}

		public virtual void Save()
		{
			SaveToRegistry();
		}

		/// <summary>Saves the recent lists; the kit itself keeps no values beyond those InsertRecentAtStartOfList stores.</summary>
		protected virtual void SaveToRegistry()
		{
		}

		/// <summary>The recent values saved for a control of this import type.</summary>
		protected StringList GetControl(string controlName)
		{
			var list = new StringList();
			string saved = Registry.GetString(RegistryKey(controlName), null);
			if (!string.IsNullOrEmpty(saved))
			{
				list.AddRange(saved.Split('|').Where(s => s.Length > 0));
			}
			return list;
		}

		/// <summary>Moves value to the front of list (at most ten entries) and saves the list for the control.</summary>
		protected void InsertRecentAtStartOfList(StringList list, string controlName, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			list.Remove(value);
			list.Insert(0, value);
			if (list.Count > MaxRecentItems)
			{
				list.RemoveRange(MaxRecentItems, list.Count - MaxRecentItems);
			}
			Registry.Set(RegistryKey(controlName), string.Join("|", list));
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private string RegistryKey(string controlName) => "Import/" + DocumentType + "/" + controlName;
	}
}
