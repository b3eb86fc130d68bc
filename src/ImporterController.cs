/*
 * Runs an MS Word import into a Catapult project in stages: optional confirmation of which earlier
 * outputs to delete, conversion of the source documents to XML, and generation of the project
 * files into a temporary folder. The results are then copied into the real target folder and the
 * import file is saved. ImportAsync drives the sequence and calls ConfirmDeleteOld,
 * ScanSourceFiles, DeleteFiles, CopyFolder and DeleteFolder in that order. Most steps either show
 * a dialog parented to the owner window or, when mRunWithoutUI is set, run directly and report
 * through ExecContext. The fields carry state between these steps, such as the XML files, the
 * files to delete and the files that must not be overwritten.
 */
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultMsWordImportKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.FileBrowserKit;
using TELTATRO.ReplicatedFileSystemKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Application = TELTATRO.AppKit.Application;


namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
	public class ImporterController : BaseImportController
	{
		#region Implementation

		/// <summary>
		/// Empty project whose source file sits in the temporary target folder; it is created anew
		/// on each ImportAsync call and handed to the importer.
		/// </summary>
		private CatapultProject		mTemporaryProject;
		/// <summary>
		/// Intermediate XML files produced from the source documents; when it is still null at
		/// import time, ImportAsync scans the sources to fill it.
		/// </summary>
		private UrlList				mXmlFiles;
		/// <summary>
		/// Earlier outputs that ConfirmDeleteOld chose for deletion; the copy action deletes them
		/// before copying, and it stays null when DeleteOld is off.
		/// </summary>
		private UrlList				mDeleteFiles;
		/// <summary>
		/// Project-relative paths of existing content and TOC files not slated for deletion, passed
		/// to the importer as files it must not overwrite.
		/// </summary>
		private StringList			mNonOverwritableFiles;
		private MsWordImporter		mMsWordImporter;
		/// <summary>
		/// Separate importer used only by CollectUsedData to read style usage, so it is independent
		/// of the per-import mMsWordImporter.
		/// </summary>
		private MsWordImporter		mStyleImporter = new MsWordImporter();
		private IWin32Window		mOwner;
		/// <summary>
		/// Existing changed outputs found by ConfirmDeleteOld; ImportAsync adds them to the
		/// importer's ChangedPageLayoutFiles.
		/// </summary>
		private UrlTimeStampList	mChangedPageLayouts = new UrlTimeStampList();
		#endregion


		#region Properties

		public UrlList XmlFiles
		{
			set { mXmlFiles = value; }
			get { return mXmlFiles; }
		}


		public CatapultProject CatapultProject
		{
			// Casts the base Project, so it throws InvalidCastException if that project is not a
			// CatapultProject.
			get { return (CatapultProject)Project; }
		}


		public MsWordImporter Importer
		{
			// Null until ImportAsync has created the importer for the current run.
			get { return mMsWordImporter; }
		}


		public MsWordImporter StyleImporter
		{
			get { return mStyleImporter; }
		}

		#endregion


		#region Constructors

		/// <summary>
		/// The owner may be null; it is only used as the parent for the dialogs this class shows.
		/// </summary>
		public ImporterController(IWin32Window owner = null)
		{
			mOwner = owner;
		}

		#endregion


		#region Implementation of IImporterController

		public override async Task<bool> ImportAsync()
		{
			// Stays null when the copy step succeeds; any failure inside the action sets it to
			// false. The temporary folder is removed in both cases.
			bool? returnVal = null;
			
			if (!mRunWithoutUI)
			{
				if (!ConfirmDeleteOld())
				{
					return false;
				}
			}
			if (mXmlFiles == null)
			{
				ExecContext.LogStandard(S._("Scanning source files..."));
				if (!ScanSourceFiles())
				{
					return false;
				}
			}
			// Maps the project file from the temporary tree to the real one, e.g. T/sub/P.ext
			// relative to T gives sub/P.ext, which becomes R/sub/P.ext under the real folder R.
			mNewProjectFileUrl = mProject.SourceUrl.ToRelative(mTempTargetFolder).ToAbsolute(mRealTargetFolder);
			mTemporaryProject = new CatapultProject();
			mTemporaryProject.SourceUrl = mTempTargetFolder.AddFile("temporary." + CatapultProject.Extension);
			mMsWordImporter = new MsWordImporter();
			mMsWordImporter.Project = mProject;
			mMsWordImporter.TemporaryProject = mTemporaryProject;
			mMsWordImporter.ImportDocument = (CatapultImportWordFile)mImportDocument;
			mMsWordImporter.SourceUrls = mXmlFiles;
			// Old outputs are not deleted when DeleteOld is off, and the importer is then told
			// this is a new-project import.
			mMsWordImporter.NewProjectImport = !DeleteOld;
			mMsWordImporter.NonOverwritableFiles = mNonOverwritableFiles;
			mMsWordImporter.ChangedPageLayoutFiles.AddRange(mChangedPageLayouts);
			ExecContext.LogStandard(S._("Importing source files..."));
			if (mRunWithoutUI)
			{
				await mMsWordImporter.ImportAsync();
			}
			else
			{
				using (ImportProgressDialog dlg = new ImportProgressDialog("MS Word"))
				{
					dlg.Importer = mMsWordImporter;
					dlg.Run(mOwner);
				}
			}
			// A failed import discards everything generated so far and leaves the real folder
			// untouched.
			if (mMsWordImporter.Failed)
			{
				ExecContext.LogStandard(S._("Deleting temporary files..."));
				DeleteFolder(mTempTargetFolder);
				return false;
			}
			mOutputFiles = new UrlTimeStampList(mMsWordImporter.OutputUrls);
			if (!mRunWithoutUI)
			{
				using (ResultDialog dlg = new ResultDialog())
				{
					dlg.OutUrls = mOutputFiles;
					dlg.ProjectRoot = mTempTargetFolder;
					dlg.ImporterController = this;

					// Cancelling the result review also throws away the temporary output.
					if (dlg.Run(mOwner) == DialogResult.Cancel)
					{
						DeleteFolder(mTempTargetFolder);
						return false;
					}
				}
			}

			Action	action = () =>
			{
				UrlList urlList = new UrlList();
				if (mOutputFiles != null)
				{
					UrlList outUrlList = mOutputFiles.ToUrlList();
					// Rewrites temporary paths to their real destinations, so check-out and the
					// read-only test apply to the files about to be overwritten.
					outUrlList.ReplacePrefix(mTempTargetFolder, mRealTargetFolder);
					urlList.AddRange(outUrlList);
				}
				if (mDeleteFiles != null)
				{
					urlList.AddRange(mDeleteFiles);
				}
				urlList.AddUnique(mImportDocument.SourceUrl.ToUrl());
				if (mProject.SourceControlProvider != null)
				{
					if (!mProject.SourceControlProvider.CheckOut(urlList, mShowSourceControlDialogs, true, ExecContext))
					{
						returnVal = false;
						return;
					}
				}
				else
				{
					// Without source control, a single read-only destination stops the action
					// before anything has been deleted or copied.
					foreach (Url url in urlList)
					{
						if (FileSystem.Shared.IsReadOnly(url))
						{
							returnVal = false;
							return;
						}
					}
				}
				// Deletion must come before the copy, because deleting afterwards would remove
				// freshly copied files that share a path with an old output.
				if ((mDeleteFiles != null) && (mDeleteFiles.Count > 0))
				{
					if (!DeleteFiles(mDeleteFiles))
					{
						returnVal = false;
						return;
					}
				}
				ExecContext.LogStandard(S._("Copying generated files..."));
				if (!CopyFolder(mTempTargetFolder, mRealTargetFolder))
				{
					returnVal = false;
					return;
				}
				mOutputFiles.ReplacePrefix(mTempTargetFolder, mRealTargetFolder);
				CatapultImportWordFile impWord = (CatapultImportWordFile)mImportDocument;
				impWord.GeneratedFiles = mOutputFiles;
				// The import file goes to R/<project data folder>/<import type folder>/<import
				// document name> under the real folder R.
				IUrl impUrl = mRealTargetFolder.AddFolder(CatapultProject.ProjectDataFolderName).AddFolder(CatapultImportFile.TypeFolder).AddFile(mImportDocument.SourceUrl.Name);
				ExecContext.LogStandard(S._("Saving import file {0}..."), mImportDocument.SourceUrl.Name);
				// Set before saving, because SaveImportFile uses LastImport as the file's write
				// time.
				impWord.LastImport = System.DateTime.Now;
				SaveImportFile(impWord, impUrl);
				// The intermediate XML sources are no longer needed once their output is in place,
				// so any that still exist are removed.
				if (mMsWordImporter.SourceUrls != null)
				{
					foreach (Url item in mMsWordImporter.SourceUrls)
					{
						if (item.DoesFileExist())
						{
							FileSystem.Shared.TryDeleteFile(item);
						}
					}
				}
				if (mProject.SourceControlProvider != null)
				{
					// For providers other than Subversion and Git, each new output and each
					// collected import has its watch refreshed and its item map entry re-read;
					// pending changes are then refreshed for all providers.
					if (!mProject.SourceControlProvider.IsSubversion && !mProject.SourceControlProvider.IsGit)
					{
						UrlList newPaths = new UrlList(mOutputFiles.Select(ts => ts.Url));
						newPaths.AddRange(CatapultProject.CollectImports());
						foreach (Url url in newPaths)
						{
							mProject.SourceControlProvider.RefreshWatch(url);
							mProject.SourceControlProvider.ItemMap[url] = mProject.SourceControlProvider.GetItem(url);
						}
					}
					mProject.SourceControlProvider.GetPendingChanges(mProject.SourceControlProvider.WorkingFolder, true);
				}
			};
			if (!mRunWithoutUI)
			{
				using (ThreadProgressDialog tdlg = new ThreadProgressDialog())
				{
					// The work is passed to tdlg.Invoke rather than run on the background thread.
					tdlg.BackgroundJob += (object sender, System.EventArgs e) =>
					{
						tdlg.Invoke(action);
					};
					if (tdlg.Run(null) != DialogResult.OK)
					{
						return false;
					}
				}
			}
			else
			{
				action();
			}
			// The temporary folder goes after a failure and, the copy being in the real project, after a success too.
			ExecContext.LogStandard(S._("Deleting temporary files..."));
			DeleteFolder(mTempTargetFolder);
			return returnVal ?? true;
		}

		/// <summary>
		/// Saves the import file through an open editor if there is one, so the change is picked up there;
		/// otherwise writes it directly to disk and sets its write time to the time of the import.
		/// </summary>
		private static void SaveImportFile(CatapultImportFile importFile, IUrl url)
		{
			Editor editor = Application.Shared?.PrimaryMdiEditor?.FindContainedEditor(url);
			if (editor != null)
			{
				editor.Save();
			}
			else
			{
				importFile.Save(url);
				FileSystem.Shared.SetLastWriteTime(url, importFile.LastImport);
			}
		}
		#region Auto Regions

		protected bool ConfirmDeleteOld()
		{
			if (!DeleteOld)
			{
				return true;
			}
			// Uses the outputs recorded from the earlier import; ImportAsync replaces mOutputFiles
			// only later.
			UrlList urlList = mOutputFiles.ToUrlList();
			urlList.AddUnique(CatapultProject.SourceUrl.ToUrl());
			urlList.AddUnique(mImportDocument.SourceUrl.ToUrl());
			Editor topicEditor = Application.Shared.PrimaryEditor;
			// Cancelling the check-out of the outputs, the project file and the import document
			// aborts the whole import.
			if (((topicEditor != null) && (topicEditor.TryCheckOut(urlList, CheckOutAction.EditDocuments) == DialogAllResult.Cancel)))
			{
				return false;
			}
			UrlTimeStampList changedFiles = mOutputFiles.ToChangedList();
			UrlTimeStampList confirmDeleteList = new UrlTimeStampList();
			// Only changed outputs that still exist need the user's confirmation; they are also
			// remembered as changed page layouts.
			foreach (UrlTimeStamp item in changedFiles)
			{
				if (item.Url.DoesFileExist())
				{
					confirmDeleteList.Add(item);
					mChangedPageLayouts.Add(item);
				}
			}
			// With nothing to confirm, every earlier output is deleted, together with the master
			// stylesheet when the project has one.
			if (confirmDeleteList.Count == 0)
			{
				mDeleteFiles = mOutputFiles.ToUrlList();
				Url masterStylesheetUrl = CatapultProject.GetMasterStylesheetUrl() as Url;
				if ((masterStylesheetUrl != null) && (!masterStylesheetUrl.IsEmpty))
				{
					mDeleteFiles.AddUnique(masterStylesheetUrl);
				}
			}
			else
			{
				using (ConfirmDeleteDialog dlg = new ConfirmDeleteDialog("MS Word"))
				{
					dlg.OutUrls = confirmDeleteList;
					if (dlg.Run(mOwner) == DialogResult.Cancel)
					{
						return false;
					}
					mDeleteFiles = mOutputFiles.ToUrlList();
					// Files the user ticked to keep are taken out of the delete list; the master
					// stylesheet is not added on this path.
					mDeleteFiles.RemoveEqual(dlg.FilesToKeep);
				}
			}
			// Builds one semicolon-separated pattern list covering images, topics, stylesheets,
			// TOCs, master pages and page layouts.
			string patternList = Url.ExtensionListToPatternList(CatapultProject.ImageFileExtensionList);
			patternList += ";" + CatapultTopicFile.FilePatterns;
			patternList += ";" + CatapultCssFile.FilePatterns;
			patternList += ";" + CatapultTocFile.FilePatterns;
			patternList += ";" + CatapultMasterPageFile.FilePatterns;
			patternList += ";" + CatapultPageLayoutFile.FilePatterns;
			UrlList urlsContent = FileSystem.Shared.CollectFiles(CatapultProject.ContentFolder, patternList);
			UrlList urlsTocs = FileSystem.Shared.CollectFiles(CatapultProject.TocFolder, patternList);
			urlsContent.AppendUnique(urlsTocs);
			if (mDeleteFiles != null && mDeleteFiles.Count > 0)
			{
				// Files about to be deleted may be regenerated, so they are excluded from the
				// protected set.
				urlsContent.RemoveEqual(mDeleteFiles);
			}
			urlsContent.MakeRelative(CatapultProject.BaseUrl);
			mNonOverwritableFiles = urlsContent.ToStringList();
			return true;
		}

		/// <summary>
		/// Converts the source documents to XML in the temporary folder, a new one when none was given (Finish before the scan page).
		/// </summary>
		public bool ScanSourceFiles()
		{
			using (SaveAsXmlProgressDialog dlg = new SaveAsXmlProgressDialog())
			{
				// The temporary folder is created on the first call only and reused on later
				// calls.
				dlg.TempUrl = mTempFolder ?? (mTempFolder = Url.GenerateTemporaryDirectory("MsWordImport"));
				dlg.Urls = UrlList.Duplicate(ImportDocument.Files);
				dlg.Controller = this;
				if (mRunWithoutUI)
				{
					dlg.ExecContext = ExecContext;
					// Without UI the XML list is kept even when the scan failed, while the dialog
					// path keeps it only on OK.
					dlg.Scan(mRunWithoutUI);
					mXmlFiles = dlg.OutUrls;
					return !dlg.Failed;
				}
				DialogResult res = dlg.Run(mOwner);
				if (res == DialogResult.OK)
				{
					mXmlFiles = dlg.OutUrls;
				}
				return (res == DialogResult.OK && !dlg.Failed);
			}
		}

		private bool CopyFolder(IUrl src, IUrl target)
		{
			try
			{
				// Copies every file in all subfolders, always overwriting, and creates missing
				// folders; a read-only target makes the copy throw.
				FileSystem.Shared.CopyContents(FileCopy.OverwriteAlwaysNoCompare, src, target, "*", null,
					FileTreeOperation.IncludeSubdirs, FolderCopy.CreateMissing, ReadOnlyAction.ThrowException,
					PostCopyAction.CreateTargetDir);
				return true;
			}
			catch (System.Exception ex)
			{
				// The exception is stored rather than rethrown, so callers see only false and can
				// read the cause from ExecContext.
				ExecContext.LastException = ex;
				return false;
			}
		}

		private bool DeleteFolder(IUrl folder)
		{
			// A folder that is already missing counts as a successful deletion.
			if (!folder.DoesDirectoryExist())
			{
				return true;
			}
			if (mRunWithoutUI)
			{
				FileSystem.Shared.DeleteFolder(folder);
				return true;
			}
			else
			{
				using (DeleteProgressDialog dlgDel = new DeleteProgressDialog())
				{
					dlgDel.SourceUrls = new UrlList(folder);
					dlgDel.Rfs = new RfsNativeFileSystem(folder);
					// Deletes the folder outright instead of sending it to the recycle bin.
					dlgDel.Recycle = false;
					DialogResult res = dlgDel.Run(mOwner);
					return (res == DialogResult.OK);
				}
			}
		}


		private bool DeleteFiles(UrlList files)
		{
			// A null or empty list is a successful no-op, which also keeps files[0] below from
			// being reached on an empty list.
			if (files == null || files.Count == 0)
			{
				return true;
			}
			if (mRunWithoutUI)
			{
				foreach (Url url in files)
				{
					FileSystem.Shared.DeleteFile(url);
					// Checked after each file, so an abort stops the loop by throwing and leaves
					// the remaining files in place.
					ExecContext.ThrowOnAborted();
				}
				return true;
			}
			else
			{
				using (DeleteProgressDialog dlgDel = new DeleteProgressDialog())
				{
					dlgDel.SourceUrls = files;
					// The dialog's file system is rooted at the folder of the first file in the
					// list.
					dlgDel.Rfs = new RfsNativeFileSystem(files[0].ToFolder());
					dlgDel.Recycle = false;
					DialogResult res = dlgDel.Run(mOwner);
					return (res == DialogResult.OK);
				}
			}
		}

		public void CollectUsedData(UrlList docs)
		{
			mStyleImporter.SourceUrls = docs;
			CatapultImportWordFile	impWord = (CatapultImportWordFile)mImportDocument;
			// Writes the used styles to the import document before AssureMappedParagraphStyles,
			// which receives that document.
			impWord.UsedParagraphStyles = mStyleImporter.GetUsedParagraphStyles();
			impWord.UsedCharacterStyles = mStyleImporter.GetUsedCharacterStyles();
			mStyleImporter.AssureMappedParagraphStyles(impWord);
		}

		public Url GeneratePreviewUrl(IUrl url)
		{
			// Topic and media files are previewed directly; stylesheets are copied to a fresh
			// temporary .txt file, and any other type or a null URL yields null.
			if ((url != null) && url.HasExtensionIn(CatapultTopicFile.ExtensionList))
			{
				return (Url)url;
			}
			if ((url != null) && url.HasExtensionIn(CatapultCssFile.ExtensionList))
			{
				Url	textCopy = Url.GenerateTemporary("txt");
				// Removes any existing file at the generated temporary name before copying onto
				// it.
				FileSystem.Shared.TryDeleteFile(textCopy);
				FileSystem.Shared.CopyFile(url, textCopy);
				return textCopy;
			}
			if ((url != null) && url.HasExtensionIn(CatapultProject.MediaFileExtensionList))
			{
				return (Url)url;
			}
			return null;
		}

		public override void CleanUp()
		{
			// Removes the intermediate XML files; DeleteFiles does nothing when the list is null
			// or empty.
			DeleteFiles(XmlFiles);
		}
		#endregion

		#endregion
	}
}
