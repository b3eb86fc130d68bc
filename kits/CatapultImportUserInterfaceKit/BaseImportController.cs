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
		/// Sets the import target. New project: a project file named after realTargetFolder is saved
		/// in a fresh temporary target folder, whose contents the import copies to realTargetFolder
		/// (project is not used). Otherwise the import goes into project, rooted at realTargetFolder.
		/// </summary>
		public void SetTarget(CatapultProject project, IUrl realTargetFolder, bool isNewProject)
		{
			mNewProject = isNewProject;
			mRealTargetFolder = realTargetFolder;
			mTempTargetFolder = Url.GenerateTemporaryDirectory("ImportTarget");
			mShowSourceControlDialogs = !mRunWithoutUI;
			if (!isNewProject)
			{
				mProject = project;
				mNewProjectFileUrl = project.SourceUrl;
				return;
			}
			string name = Path.GetFileName(realTargetFolder.ToFileSystemPath().TrimEnd('/', '\\'));
			mProject = new CatapultProject();
			mProject.SourceUrl = mTempTargetFolder.AddFile(name + "." + CatapultProject.Extension);
			mNewProjectFileUrl = realTargetFolder.AddFile(mProject.SourceUrl.Name);
			mProject.Save();
		}

		public abstract Task<bool> ImportAsync();

		public abstract void CleanUp();
	}
}
