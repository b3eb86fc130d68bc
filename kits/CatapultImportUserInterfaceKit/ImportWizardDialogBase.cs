using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>
	/// Base of the import wizards: holds the project and files the import works on, and on Finish
	/// imports into a new project (ProjectFolder/ProjectName from the project page) or the open one.
	/// </summary>
	public abstract class ImportWizardDialogBase : WizardDialog
	{
		protected CatapultProject mWorkingProject;
		protected UrlList mSourceFiles;

		/// <summary>The project open in the host, handed to every wizard created afterwards; null when none is open.</summary>
		public static CatapultProject HostProject { get; set; }

		/// <summary>The project open in the host (null when none is open).</summary>
		public CatapultProject CurrentProject { get; set; } = HostProject;

		/// <summary>True: Finish creates a new project; false: it imports into CurrentProject.</summary>
		public bool ForNewProject { get; set; }

		/// <summary>Suffix of the page keys, e.g. "MS Word".</summary>
		public string ImportType { get; set; }

		/// <summary>A file the host passes at startup (an import file or a document).</summary>
		public Url StartupUrl { get; set; }

		/// <summary>Files dropped on the open project.</summary>
		public UrlList DroppedUrls { get; set; }

		/// <summary>Folder for the converted source files of a scan.</summary>
		public IUrl TempFolder { get; set; }

		/// <summary>Primary stylesheet of the imported project (the project's copy of the chosen stylesheet).</summary>
		public IUrl PrimaryCss { get; set; }

		protected ImportWizardDialogBase()
		{
			ForNewProject = CurrentProject == null;
		}

		public abstract IImporterController CreateImporterController(Control refc);

		public abstract bool ScanSourceFiles();

		public abstract bool CheckRequiredProgramInstalled();

		protected abstract void CheckStylesheets();

		protected abstract void WriteImportDocument(string targetFolder);

		/// <summary>
		/// Points the controller at its target: targetFolder/targetName for a new project, else the
		/// open project; mWorkingProject becomes the project the import writes.
		/// </summary>
		protected virtual bool SetImporterSettings(IImporterController importer, string targetName, string targetFolder, bool isNewProject)
		{
			BaseImportController controller = (BaseImportController)importer;
			controller.SetTarget(CurrentProject, targetName, targetFolder, isNewProject);
			controller.TempFolder = TempFolder;
			mWorkingProject = controller.Project;
			return true;
		}

		/// <summary>The stylesheets of the open project; empty when none is open.</summary>
		protected UrlList CollectStylesheets()
		{
			if (CurrentProject == null || !CurrentProject.ContentFolder.DoesDirectoryExist())
			{
				return new UrlList();
			}
			return FileSystem.Shared.CollectFiles(CurrentProject.ContentFolder, CatapultCssFile.FilePatterns);
		}

		/// <summary>folder/file.Name, numbered (Name2.ext, Name3.ext, ...) while that file exists.</summary>
		protected IUrl GenerateUniqueSavePath(IUrl file, string folder)
		{
			return BaseImportController.GenerateUniqueSavePath(file, folder);
		}

		/// <summary>
		/// Finish: checks the required program, configures a controller for the target, writes the
		/// import file, copies the stylesheet and runs the import. False keeps the wizard open.
		/// </summary>
		protected override bool OnFinish()
		{
			if (!CheckRequiredProgramInstalled())
			{
				return false;
			}
			bool isNewProject = ForNewProject || CurrentProject == null;
			if (!BaseImportController.TryGetTarget(PropertyBag, CurrentProject, isNewProject, out string targetName, out string targetFolder))
			{
				return false;
			}
			IImporterController controller = CreateImporterController(this);
			if (!SetImporterSettings(controller, targetName, targetFolder, isNewProject))
			{
				return false;
			}
			WriteImportDocument(targetFolder);
			CheckStylesheets();
			if (PrimaryCss != null)
			{
				controller.PrimaryCss = PrimaryCss;
			}
			Task<bool> import = controller.ImportAsync();
			// With dialogs the controller finishes synchronously; otherwise keep the UI alive.
			while (!import.IsCompleted)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(10);
			}
			return import.GetAwaiter().GetResult();
		}
	}
}
