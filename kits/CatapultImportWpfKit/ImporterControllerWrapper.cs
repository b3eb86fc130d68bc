using System.Threading.Tasks;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>
	/// Drives an import controller for the WPF wizards: scans the sources, and on Finish sets the
	/// target, copies the stylesheet, writes the import file and runs the import without dialogs.
	/// </summary>
	public abstract class ImporterControllerWrapper
	{
		private CatapultProject _currentProject;

		protected ImporterControllerWrapper(PropertyBag propertyBag, ExecContext execContext, IImportFile importFile, bool isNewProject)
		{
			PropertyBag = propertyBag;
			ExecContext = execContext;
			ImportFile = importFile;
			IsNewProject = isNewProject;
			ImporterController = CreateImporterController(execContext);
		}

		public PropertyBag PropertyBag { get; }
		public ExecContext ExecContext { get; }
		public IImportFile ImportFile { get; }
		public bool IsNewProject { get; }
		public IImporterController ImporterController { get; protected set; }

		/// <summary>Work area for the converted source files.</summary>
		public virtual Url TempFolder { get; set; }

		/// <summary>The converted files of the last scan.</summary>
		protected IUrlList SourceFiles { get; set; }

		/// <summary>The project the import writes, known once the target is set.</summary>
		protected CatapultProject WorkingProject { get; private set; }

		protected abstract IImporterController CreateImporterController(ExecContext execContext);

		protected abstract void WriteImportDocument(string targetFolder);

		public virtual bool ScanSourceFiles()
		{
			return ScanSourceFiles(ImportFile.Files);
		}

		public abstract bool ScanSourceFiles(IUrlList files);

		/// <summary>
		/// Runs the import into a new project (attribute_ProjectFolder/attribute_ProjectName of the
		/// property bag) or, when this is no new project and one is open, into currentProject.
		/// </summary>
		public async Task<bool> ImportAsync(CatapultProject currentProject)
		{
			bool isNewProject = IsNewProject || currentProject == null;
			_currentProject = currentProject;
			if (!BaseImportController.TryGetTarget(PropertyBag, currentProject, isNewProject, out string targetName, out string targetFolder))
			{
				return false;
			}
			if (!SetImporterSettings(ImporterController, PropertyBag, targetName, targetFolder, isNewProject))
			{
				return false;
			}
			CheckStylesheets();
			WriteImportDocument(targetFolder);
			return await ImporterController.ImportAsync();
		}

		/// <summary>Sets the controller's target (new project targetFolder/targetName, or the working project) and turns its dialogs off.</summary>
		protected virtual bool SetImporterSettings(IImporterController importer, PropertyBag propertyBag, string targetName, string targetFolder, bool isNewProject)
		{
			var controller = (BaseImportController)importer;
			controller.RunWithoutUI = true;
			controller.SetTarget(_currentProject, targetName, targetFolder, isNewProject);
			controller.TempFolder = TempFolder;
			WorkingProject = controller.Project;
			return true;
		}

		/// <summary>Brings the chosen stylesheet into the working project.</summary>
		protected abstract void CheckStylesheets();

		/// <summary>folder/file.Name, numbered (Name2.ext, Name3.ext, ...) while that file exists.</summary>
		protected IUrl GenerateUniqueSavePath(IUrl file, string targetFolder)
		{
			return BaseImportController.GenerateUniqueSavePath(file, targetFolder);
		}

		public virtual void CleanUp()
		{
			ImporterController?.CleanUp();
		}
	}
}
