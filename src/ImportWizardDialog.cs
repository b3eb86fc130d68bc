/*
 * Drives a seven-page wizard that imports Word documents, keeping every option in a property bag
 * that the pages read and write by "attribute_" keys. The constructor fills the bag from a
 * defaulted settings object, and assigning ImportDocument pushes a loaded object's settings back
 * into the bag and reloads the pages. ScanSourceFiles converts the chosen files to XML in a fresh
 * temp folder through an ImporterController and hands the XML list to the importer.
 * WriteImportDocument later copies the bag back into the settings object and saves it beside the
 * target. SetImporterSettings then passes that object, the stylesheet and, for existing projects,
 * the scanned files to the controller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultMsWordImportKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
	public class ImportWizardDialog : ImportWizardDialogBase, IWordImportDialog
	{
		/// <summary>
		/// Starts as a settings object with no project, so the constructor can read its defaults
		/// before any document is assigned.
		/// </summary>
		private CatapultImportWordFile mImportDocument = new CatapultImportWordFile((CatapultProject)null);
		private MsWordImporter mImporter;

		/// <summary>
		/// Setting replaces the whole settings object and at once refreshes the property bag and
		/// pages from it; getting returns the current object, which WriteImportDocument updates in
		/// place.
		/// </summary>
		public CatapultImportWordFile ImportDocument
		{
			set {
				mImportDocument = value;
				LoadImportDocument();
			}
			get {
				return mImportDocument;
			}

		}

		public IImporter Importer
		{
			get {
				return mImporter;
			}
		}

		/// <summary>
		/// newProject forces the new-project flow, and with no open project the wizard uses that
		/// flow anyway. Page keys registered here are the same strings GetNextPage and SelectPage
		/// use, so renaming a key means changing every place it appears.
		/// </summary>
		public ImportWizardDialog(bool newProject = false)
		{
			HelpSystemCSHID = "Import_Microsoft_Word_Wizard";
			bool useNewProject = (newProject || CurrentProject == null);

            ImportEnterProjectInfoDialogPage enterProjectInfo = new ImportEnterProjectInfoDialogPage("MS Word");
            enterProjectInfo.ForNewProject = useNewProject;
            enterProjectInfo.ProjectUrl = CurrentProject?.SourceUrl;
            ForNewProject = useNewProject;
            AddPage(enterProjectInfo, "ProjectInfoMS Word");
            AddPage(new ImportSelectSourceFilesDialogPage("MS Word"), "SourceFilesMS Word");
            AddPage(new ImportBreakOnStylesDialogPage(), "BreakOnStylesMS Word");
            AddPage(new ImportOptionsDialogPage(), "OptionsMS Word");
            AddPage(new ImportSelectStylesDialogPage(), "SelectStylesheetMS Word");
            AddPage(new ImportMapStylesDialogPage(true), "MapStylesParaMS Word");
            AddPage(new ImportMapStylesDialogPage(false), "MapStylesCharMS Word");

			WizardHeading = S.Get(73, "Import Microsoft Word Documents...");
			WizardSubheading = "";
			Text = S.Get(74, "Import Microsoft Word Wizard");
            ImportType = "MS Word";
            // SetDefaults must run before the bag is filled, because every value below is read
            // from the settings object.
            mImportDocument.SetDefaults();
            PropertyBag = new PropertyBag(DialogPropertyPath.Delimiter);
			PropertyBag["attribute_ConvertInlineFormatting"]		= mImportDocument.ConvertInlineFormatting;
			PropertyBag["attribute_PreserveSourceStyles"]		    = mImportDocument.PreserveSourceStyles;
			PropertyBag["attribute_KeepSourceLinks"]			    = mImportDocument.KeepSourceLinks;
			PropertyBag["attribute_AddContinuedLinks"]		        = mImportDocument.AddContinuedLinks;
			PropertyBag["attribute_AddContinuedFromLinks"]		    = mImportDocument.AddContinuedFromLinks;
			PropertyBag["attribute_ContinuedLinkFormat"]		    = mImportDocument.ContinuedLinkFormat;
			PropertyBag["attribute_ContinuedFromLinkFormat"]	    = mImportDocument.ContinuedFromLinkFormat;
			PropertyBag["attribute_UseMinCharLimit"]			    = mImportDocument.UseMinCharLimit;
			PropertyBag["attribute_UseMaxCharLimit"]			    = mImportDocument.UseMaxCharLimit;
			PropertyBag["attribute_MinCharLimit"]				    = mImportDocument.MinCharLimit;
			PropertyBag["attribute_MaxCharLimit"]				    = mImportDocument.MaxCharLimit;
            PropertyBag["attribute_AutoSync"]                       = mImportDocument.AutoSync;
            PropertyBag["attribute_AutoFitTables"]                  = mImportDocument.AutoFitTables;
            PropertyBag["attribute_FilenameLength"]                 = mImportDocument.FilenameLength;
            PropertyBag["attribute_GeneratePageLayouts"]            = mImportDocument.GeneratePageLayouts;
            PropertyBag["attribute_UseFirstHeadingAsTopicTitle"]    = mImportDocument.UseFirstHeadingAsTopicTitle;
			PropertyBag["attribute_UseHeaderRows"]					= mImportDocument.UseHeaderRows;
			PropertyBag["attribute_ConvertEquations"]				= mImportDocument.ConvertEquations;
            // AcceptPropertyBag refers to the same bag instance, so writes through either name are
            // seen by both.
            AcceptPropertyBag                                       = PropertyBag;
            mImporter                                               = new MsWordImporter();

			InitializeComponent();	// Microsoft initialization code
		}

		
		/// <summary>
		/// A startup file with the import-settings extension is put in the bag as a document to
		/// load, while a doc, docx or rtf file becomes the only source file. Dropped files instead
		/// fill the source list, joined by '|', and the wizard jumps straight to the source-files
		/// page.
		/// </summary>
		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);

			if (StartupUrl != null)
			{
				if (StartupUrl.HasExtensionIn(CatapultImportWordFile.ExtensionList))
				{
					PropertyBag["attribute_ImportDocument"] = StartupUrl.ToFileSystemPath();
				}
				else if (StartupUrl.HasExtensionIn("doc;docx;rtf"))
				{
					PropertyBag["attribute_SourceFiles"] = StartupUrl.ToFileSystemPath();
				}
			}
			else if (DroppedUrls != null)
			{
                ((ImportEnterProjectInfoDialogPage)FindPage($"ProjectInfo{ImportType}")).ProjectUrl = CurrentProject.SourceUrl;
			    PropertyBag["attribute_SourceFiles"] = DroppedUrls.ToString("|");
                SelectPage("SourceFilesMS Word");
            }
		}

        /// <summary>
        /// Gives the base wizard the controller type that SetImporterSettings later casts back.
        /// </summary>
        public override IImporterController CreateImporterController(Control refc)
        {
            return new ImporterController(refc);
        }

        /// <summary>
        /// When a stylesheet is set, it is copied into Resources/Stylesheets under the working
        /// project's content folder, and the copy, not the original, becomes the primary CSS.
        /// </summary>
        protected override void CheckStylesheets()
        {
            if (!mImportDocument.Stylesheet.IsEmpty)
            {
                var styleFolder = mWorkingProject.ContentFolder.AddFolder("Resources").AddFolder("Stylesheets");
                var newCss = styleFolder.AddFile(mImportDocument.Stylesheet.Name);
                FileSystem.Shared.CopyFile(mImportDocument.Stylesheet, newCss);
                PrimaryCss = newCss;
            }
        }

        /// <summary>
        /// The controller must be an ImporterController, or the cast throws. Base settings are
        /// applied first, then the settings object. For an existing project the controller also
        /// gets a MsWordImport subfolder of the project temp folder, the XML files from
        /// ScanSourceFiles, and the output and source lists recorded in the settings object. Every
        /// path returns true.
        /// </summary>
        protected override bool SetImporterSettings(IImporterController importer, string targetName, string targetFolder, bool isNewProject)
        {
            var mwImporter = (ImporterController)importer;
            base.SetImporterSettings(mwImporter, targetName, targetFolder, isNewProject);
            mwImporter.ImportDocument = mImportDocument;
            if (mImportDocument.Stylesheet != null)
            {
                mwImporter.PrimaryCss = mImportDocument.Stylesheet;
            }
            if (!isNewProject)
            {
                mwImporter.TempFolder = mWorkingProject.TempFolder.AddFolder("MsWordImport");
                mwImporter.XmlFiles = mSourceFiles;
                mwImporter.OutputFiles = mImportDocument.GeneratedFiles;
                mwImporter.SourceFiles = mImportDocument.Files;
            }
            return true;
        }

        /// <summary>
        /// Writes a subset of the settings into the property bag, encoding topic styles and source
        /// files as '|'-separated strings, then has the pages reload from it. AutoSync,
        /// AutoFitTables and ConvertEquations are not written here, so the bag keeps whatever
        /// values it already held for them.
        /// </summary>
        protected void LoadImportDocument()
		{
			PropertyBag["attribute_Stylesheet"]				= mImportDocument.Stylesheet;
			PropertyBag["attribute_TopicStyles"]			= mImportDocument.NewTopicStyles.Save("|");
			PropertyBag["attribute_SourceFiles"]			= mImportDocument.Files.ToString("|");
			PropertyBag["attribute_KeepSourceLinks"]		= mImportDocument.KeepSourceLinks;
			PropertyBag["attribute_PreserveSourceStyles"]	= mImportDocument.PreserveSourceStyles;
			PropertyBag["attribute_ConvertInlineFormatting"]	= mImportDocument.ConvertInlineFormatting;
			PropertyBag["attribute_AddContinuedLinks"]		= mImportDocument.AddContinuedLinks;
			PropertyBag["attribute_AddContinuedFromLinks"]	= mImportDocument.AddContinuedFromLinks;

			PropertyBag["attribute_ContinuedLinkFormat"]	= mImportDocument.ContinuedLinkFormat;
			PropertyBag["attribute_ContinuedFromLinkFormat"] = mImportDocument.ContinuedFromLinkFormat;

			PropertyBag["attribute_UseMaxCharLimit"]		= mImportDocument.UseMaxCharLimit;
			PropertyBag["attribute_UseMinCharLimit"]		= mImportDocument.UseMinCharLimit;
			PropertyBag["attribute_MaxCharLimit"]			= mImportDocument.MaxCharLimit;
			PropertyBag["attribute_MinCharLimit"]			= mImportDocument.MinCharLimit;
			PropertyBag["attribute_FilenameLength"]			= mImportDocument.FilenameLength;

			PropertyBag["attribute_GeneratePageLayouts"]	= mImportDocument.GeneratePageLayouts;
            PropertyBag["attribute_UseFirstHeadingAsTopicTitle"] = mImportDocument.UseFirstHeadingAsTopicTitle;
			PropertyBag["attribute_UseHeaderRows"]			= mImportDocument.UseHeaderRows;
            ReloadFromPropertyBag(PropertyBag);
		}

		/// <summary>
		/// Deletes any XML files left by an earlier scan that still exist, so a rescan starts
		/// fresh, then reads the '|'-separated source list from the root dialog's bag. With no
		/// files it reports an error and returns false. Otherwise a new temp directory and
		/// controller do the conversion. On success the XML list is stored for SetImporterSettings
		/// and given to the importer; on failure the Finish button is disabled.
		/// </summary>
		public override bool ScanSourceFiles()
		{
			if (mSourceFiles != null)
			{
				foreach (Url url in mSourceFiles)
				{
					if (url.DoesFileExist())
					{
						FileSystem.Shared.TryDeleteFile(url);
					}
				}
			}

			UrlList sourcefiles = new UrlList(RootDialog.PropertyBag.GetString("attribute_SourceFiles"), '|');

			if (sourcefiles.Count == 0)
			{
				UA.ReportException(S.Get(110, "Microsoft Word documents have not been selected for import."));
				return false;
			}

			TempFolder = Url.GenerateTemporaryDirectory("MsWordImport");

			ImporterController controller = new ImporterController(ParentWizard);
			controller.TempFolder = TempFolder;
			controller.SourceFiles = sourcefiles;
			// The settings object records the same source list the controller scans, so both work
			// on the same files.
			ImportDocument.Files = sourcefiles;
			controller.ImportDocument = ImportDocument;

			bool success = controller.ScanSourceFiles();

			if (success)
			{
				mSourceFiles = controller.XmlFiles;
				mImporter.SourceUrls = controller.XmlFiles;
				return success;
			}

			FinishButton.Enabled = false;
			return success;
		}

		/// <summary>
		/// Copies every option from the property bag into the settings object, with these fallback
		/// values passed to the readers: 5000 and 1000 for the maximum and minimum character
		/// limits, 24 for filename length, true for first heading as topic title and for equation
		/// conversion, and false for the other switches.
		/// </summary>
		protected override void WriteImportDocument(string targetFolder)
		{
			mImportDocument.Stylesheet				= new Url(PropertyBag.GetString("attribute_Stylesheet"));
			mImportDocument.KeepSourceLinks			= PropertyBag.GetBoolean("attribute_KeepSourceLinks", false);
			mImportDocument.PreserveSourceStyles	= PropertyBag.GetBoolean("attribute_PreserveSourceStyles", false);
			mImportDocument.ConvertInlineFormatting	= PropertyBag.GetBoolean("attribute_ConvertInlineFormatting", false);
			mImportDocument.AddContinuedLinks		= PropertyBag.GetBoolean("attribute_AddContinuedLinks", false);
			mImportDocument.AddContinuedFromLinks	= PropertyBag.GetBoolean("attribute_AddContinuedFromLinks", false);

			mImportDocument.ContinuedLinkFormat		= PropertyBag.GetString("attribute_ContinuedLinkFormat");
			mImportDocument.ContinuedFromLinkFormat	= PropertyBag.GetString("attribute_ContinuedFromLinkFormat");

			mImportDocument.MaxCharLimit			= Value.GetIntValue(PropertyBag.GetString("attribute_MaxCharLimit"), 5000);
			mImportDocument.MinCharLimit			= Value.GetIntValue(PropertyBag.GetString("attribute_MinCharLimit"), 1000);
			mImportDocument.UseMaxCharLimit			= PropertyBag.GetBoolean("attribute_UseMaxCharLimit", false);
			mImportDocument.UseMinCharLimit			= PropertyBag.GetBoolean("attribute_UseMinCharLimit", false);

			mImportDocument.AutoSync				= PropertyBag.GetBoolean("attribute_AutoSync", false);
            mImportDocument.AutoFitTables           = PropertyBag.GetBoolean("attribute_AutoFitTables", false);
			mImportDocument.GeneratePageLayouts		= PropertyBag.GetBoolean("attribute_GeneratePageLayouts", false);
            mImportDocument.UseFirstHeadingAsTopicTitle = PropertyBag.GetBoolean("attribute_UseFirstHeadingAsTopicTitle", true);
			mImportDocument.UseHeaderRows			= PropertyBag.GetBoolean("attribute_UseHeaderRows", false);
			mImportDocument.ConvertEquations		= PropertyBag.GetBoolean("attribute_ConvertEquations", true);

			mImportDocument.FilenameLength			= Value.GetIntValue(PropertyBag.GetString("attribute_FilenameLength"), 24);
			ValueStringList newTopicStyles			= new ValueStringList(PropertyBag.GetString("attribute_TopicStyles"), '|');

			mImportDocument.NewTopicStyles			= newTopicStyles;

			UrlList sourcefiles						= new UrlList(PropertyBag.GetString("attribute_SourceFiles"), '|');
			mImportDocument.Files					= sourcefiles;

			// The settings file is saved only when there is at least one source. It takes the
			// first source's name with the import-settings extension, so Guide.docx gives Guide
			// with that extension, and GenerateUniqueSavePath places it in targetFolder.
			if (sourcefiles.Count > 0)
			{
				Url importFileUrl = sourcefiles[0].Clone();
				importFileUrl.Extension = CatapultImportWordFile.Extension;
				IUrl targetFile = GenerateUniqueSavePath(importFileUrl, targetFolder);
				mImportDocument.Save(targetFile);
			}
		}

        /// <summary>
        /// Fixed page order matching the keys added in the constructor. The last page and any
        /// unknown key both return null, which ends the sequence.
        /// </summary>
        public override string GetNextPage(string currentPage)
        {
            switch (currentPage)
            {
                case "ProjectInfoMS Word": return "SourceFilesMS Word";                
                case "SourceFilesMS Word": return "BreakOnStylesMS Word";
                case "BreakOnStylesMS Word": return "OptionsMS Word";
                case "OptionsMS Word": return "SelectStylesheetMS Word";
                case "SelectStylesheetMS Word": return "MapStylesParaMS Word";
                case "MapStylesParaMS Word": return "MapStylesCharMS Word";
                case "MapStylesCharMS Word": return null;
                default: return null;
            }
        }

        /// <summary>
        /// Loads the Word wrapper, honoring the Office/DontUseWord registry flag. It fails with a
        /// message when the wrapper cannot be loaded or the minimum WordML version is not
        /// installed. On success the wrapper is quit with false right away, because only
        /// availability is checked here.
        /// </summary>
        public override bool CheckRequiredProgramInstalled()
        {
			IMsWordWrapper wordWrapper = AppComponentLoader.TryLoadMsWordWrapper(Registry.Shared.GetBool("Office/DontUseWord", false));

			if (wordWrapper == null || !wordWrapper.IsMinimumWordMLVersionInstalled(this))
            {
				UA.Format(S.Get(30, "Microsoft Word is not installed. To import/export Word documents without Microsoft Word installed, open the Options dialog and on the General tab click \"Import/Export Word Files Without MS Office.\""));
                UA.ReportException();
                return false;
            }
            wordWrapper.Quit(false);
            return true;
        }

        protected override void OnBeforeGoBack(EventArgs e)
        {
            base.OnBeforeGoBack(e);
        }

        /// <summary>
        /// Lets the importer clean up before the base cancel handling runs.
        /// </summary>
        protected override void OnCancelDialog(CancelEventArgs e)
        {
            if (mImporter != null)
            {
                mImporter.CleanUp();
            }
            base.OnCancelDialog(e);
        }

        
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // ImportWizardDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            ClientSize = new System.Drawing.Size(1172, 1000);
            MinimumSize = new System.Drawing.Size(1162, 1000);
            Name = "ImportWizardDialog";
            RegistryKey = "TELTATRO.CatapultMsWordImportUserInterfaceKit.ImportWizardDialogBase_163816322";
            ResumeLayout(false);
        }

        #region IWordImportDialog Members

        /// <summary>
        /// These explicit interface members forward to the base class implementations.
        /// </summary>
        IUrl IWordImportDialog.TempUrl
        {
            get
            {
                return base.TempUrl;
            }
            set
            {
                base.TempUrl = value;
            }
        }

        UrlList IWordImportDialog.CollectStylesheets()
        {
            return base.CollectStylesheets();
        }

        #endregion
    }
}
