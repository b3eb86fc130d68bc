using System.IO;
using System.Threading.Tasks;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>
	/// State shared by the import controllers: the target project, the temporary and real target
	/// folders, the import document and the outputs of the last import.
	/// </summary>
	public abstract class BaseImportController : IImporterController
	{
		protected bool mRunWithoutUI;
		protected bool mShowSourceControlDialogs = true;
		protected bool mNewProject;
		protected CatapultProject mProject;
		protected IUrl mTempTargetFolder;
		protected IUrl mRealTargetFolder;
		protected IUrl mNewProjectFileUrl;
		protected IUrl mTempFolder;
		protected CatapultImportFile mImportDocument;
		protected UrlTimeStampList mOutputFiles;
		private IUrl mPrimaryCss;

		/// <summary>The project imported into; for a new project it lies in the temporary target folder.</summary>
		public CatapultProject Project
		{
			get { return mProject; }
		}

		/// <summary>True for a re-import into an existing project whose earlier outputs are replaced.</summary>
		public bool DeleteOld
		{
			get { return !mNewProject && mOutputFiles != null && mOutputFiles.Count > 0; }
		}

		public CatapultImportFile ImportDocument
		{
			get { return mImportDocument; }
			set { mImportDocument = value; }
		}

		public ExecContext ExecContext { get; set; } = new ExecContext();

		/// <summary>Folder for the converted source files.</summary>
		public IUrl TempFolder
		{
			get { return mTempFolder; }
			set { mTempFolder = value; }
		}

		public IUrlList SourceFiles { get; set; }

		/// <summary>Outputs of the earlier import, with their time stamps.</summary>
		public UrlTimeStampList OutputFiles
		{
			get { return mOutputFiles; }
			set { mOutputFiles = value; }
		}

		/// <summary>The imported project's primary stylesheet; a new project takes it as its master stylesheet.</summary>
		public IUrl PrimaryCss
		{
			get { return mPrimaryCss; }
			set
			{
				mPrimaryCss = value;
				if (mNewProject && mProject != null)
				{
					mProject.MasterStylesheet = value;
					mProject.Save();
				}
			}
		}

		/// <summary>No dialogs: no confirmation, progress or result windows, no source-control prompts.</summary>
		public bool RunWithoutUI
		{
			get { return mRunWithoutUI; }
			set
			{
				mRunWithoutUI = value;
				mShowSourceControlDialogs = !value;
			}
		}

		/// <summary>
		/// The import target: for a new project the name and folder from the project page's bag
		/// entries, else the open project's name and the folder that holds it. False, reported,
		/// when a new project has no name or folder.
		/// </summary>
		public static bool TryGetTarget(PropertyBag bag, CatapultProject currentProject, bool isNewProject, out string targetName, out string targetFolder)
		{
			if (!isNewProject)
			{
				targetName = Path.GetFileNameWithoutExtension(currentProject.SourceUrl.Name);
				targetFolder = Path.GetDirectoryName(currentProject.BaseUrl.ToFileSystemPath().TrimEnd('/', '\\'));
				return true;
			}
			targetName = (bag?.GetString("attribute_ProjectName") ?? "").Trim();
			targetFolder = (bag?.GetString("attribute_ProjectFolder") ?? "").Trim();
			if (targetName.Length == 0 || targetFolder.Length == 0)
			{
				UA.ReportException("Please enter a project name and folder.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets the import target. New project: a project file named targetName is saved in a fresh
		/// temporary target folder, whose contents the import copies to targetFolder/targetName.
		/// Otherwise the import goes into currentProject.
		/// </summary>
		public void SetTarget(CatapultProject currentProject, string targetName, string targetFolder, bool isNewProject)
		{
			mNewProject = isNewProject;
			mTempTargetFolder = Url.GenerateTemporaryDirectory("ImportTarget");
			mShowSourceControlDialogs = !mRunWithoutUI;
			if (!isNewProject)
			{
				mProject = currentProject;
				mRealTargetFolder = currentProject.BaseUrl;
				mNewProjectFileUrl = currentProject.SourceUrl;
				return;
			}
			mRealTargetFolder = new Url(targetFolder).AddFolder(targetName);
			mProject = new CatapultProject();
			mProject.SourceUrl = mTempTargetFolder.AddFile(targetName + "." + CatapultProject.Extension);
			mNewProjectFileUrl = mRealTargetFolder.AddFile(mProject.SourceUrl.Name);
			mProject.Save();
		}

		/// <summary>folder/file.Name, numbered (Name2.ext, Name3.ext, ...) while that file exists.</summary>
		public static IUrl GenerateUniqueSavePath(IUrl file, string folder)
		{
			string name = file.Name;
			IUrl folderUrl = new Url(folder);
			IUrl result = folderUrl.AddFile(name);
			for (int i = 2; result.DoesFileExist(); i++)
			{
				result = folderUrl.AddFile(Path.GetFileNameWithoutExtension(name) + i + Path.GetExtension(name));
			}
			return result;
		}

		public abstract Task<bool> ImportAsync();

		public abstract void CleanUp();
	}
}
