using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// The WordImportVM.  For Importing Microsoft Word Documents
    /// </summary>
    public class WordImporterViewModel : ImporterViewModel, IStylesImporterProvider
    {
        #region Member Variables
        /// <summary>
        /// Backing lists for the option properties. Each is null until first read.
        /// </summary>
        private List<InlineFormattingOption> _inlineFormattingOptions;
        private List<TableStyleOption> _tableStyleOptions;
        private List<PageBreakOption> _pageBreakOptions;
        #endregion

        #region Properties
        
        //What sort of import processing to utilize
        public override DocumentType DocumentType => DocumentType.MicrosoftWordImport;

        /// <summary>
        /// Your (c#) Word Import document for viewing/editing in UX or during import.
        /// </summary>
        public CatapultImportWordFile ImportDocument => ImportFile as CatapultImportWordFile;

        /// <summary>
        /// Your Word Importer for actually performing operations.
        /// </summary>
        public ImporterController WordImporterController => ImporterControllerWrapper?.ImporterController as ImporterController;

        /// <summary>
        /// A formatted string of supported text format for which File Open and File Save dialogs can filter.
        /// </summary>
        public override string FileFilter => S.Get(238, "Microsoft Word Documents (*.doc;*.docx;*.rtf)|*.doc;*.docx;*.rtf");

        /// <summary>
        /// Assists in importing the referenced stylesheet
        /// </summary>
        public IStylesImporter StylesImporter { get; set; }

        /// <summary>
        /// The option enum to see which Table Styles are available
        /// Lazy initialized to prevent those enums from being initialized too early.
        /// </summary>
        public List<TableStyleOption> TableStyleOptions
        {
            // Lazy so the enum values are not touched until a binding first reads the list.
            get
            {
                if (_tableStyleOptions == null)
                {
                    _tableStyleOptions = new List<TableStyleOption>()
                    {
                        TableStyleOption.ApplyOriginalTableStyle,
                        TableStyleOption.ApplyOriginalTableStyleAndCssSheet,
                        TableStyleOption.CssStylesheetOnly,
                        TableStyleOption.NoTableStyles
                    };
                }
                return _tableStyleOptions;
            }
        }

        /// <summary>
        /// Enables the ability to create a brand new stylesheet.  True by default.
        /// </summary>
        public bool EnableCreateNewStylesheet
        {
            // Only offered when the new stylesheet can link to a master stylesheet, or when the
            // project is new.
            get
            {
                if (ImportAsNewProject)
                {
                    return true; // no need to ask
                }
                if (CurrentProject != null && CurrentProject.GetMasterStylesheetUrl() != null)
                {
                    return true; // default stylesheet exists, can reference it
                }
                return false; // otherwise a new one would NOT be created, and would exist without a default stylesheet, so disable the option
            }
        }

        /// <summary>
        /// The option enum to see which Inline Formatting to use
        /// Lazy initialized to prevent those enums from being initialized too early.
        /// </summary>
        public List<InlineFormattingOption> InlineFormattingOptions
        {
            get
            {
                if (_inlineFormattingOptions == null)
                {
                    _inlineFormattingOptions = new List<InlineFormattingOption>()
                    {
                        InlineFormattingOption.PreserveOriginalFormattingWithoutStyles,
                        InlineFormattingOption.ReplaceOriginalFormattingWithStyles,
                        InlineFormattingOption.PreserveOriginalFormattingWithStyles
                    };
                }
                return _inlineFormattingOptions;
            }
        }

        /// <summary>
        /// The option enum to see which Page Break options are available
        /// Lazy initialized to prevent those enums from being initialized too early.
        /// </summary>
        public List<PageBreakOption> PageBreakOptions
        {
            get
            {
                if (_pageBreakOptions == null)
                {
                    _pageBreakOptions = new List<PageBreakOption>()
                    {
                        PageBreakOption.DoNotApplyPageBreakStyles,
                        PageBreakOption.ApplyPageBreakStyleToCombinedTopics,
                        PageBreakOption.ApplyPageBreakStyleToFirstPageOfEachTopic
                    };
                }
                return _pageBreakOptions;
            }
        }

        private const string _ctrlStylesheets = "Stylesheets";
        private const string _ctrlTableStyleSheets = "TableStyleSheets";
        private const string _ctrlAddContinuedLinksFormats = "AddContinuedLinksFormats";
        private const string _ctrlAddContinuedFromLinksFormats = "AddContinuedFromLinksFormats";
        private const string _ctrlSplitLongTopicsThresholds = "SplitLongTopicsThresholds";
        private const string _ctrlAvoidEmptyTopicsThresholds = "AvoidEmptyTopicsThresholds";

        /// <summary>
        /// These lists feed the combo-box dropdowns: saved recent values plus built-in defaults.
        /// </summary>
        public StringList TableStyleSheets { get; set; } = new StringList();

        public StringList AvoidEmptyTopicsThresholds { get; private set; } = new StringList();

        public StringList SplitLongTopicsThresholds { get; private set; } = new StringList();

        public StringList ContinuedLinksFormats { get; private set; } = new StringList();

        public StringList ContinuedFromLinksFormats { get; private set; } = new StringList();

        #endregion

        #region Constructors / Destructors / Init
        /// <summary>
        /// Subscribes to the import file's changes so the style groups are rebuilt when the
        /// stylesheet or style maps change. A file that does not raise change notifications is
        /// never watched.
        /// </summary>
        public WordImporterViewModel(IImportFile importFile, PropertyBag propertyBag, bool openedFromEditor, bool isNewProject = true, bool isInNewProjectWizard = false) : base(importFile, propertyBag, openedFromEditor, isNewProject, isInNewProjectWizard)
        {
            // The wrapper or its controller may not exist yet, so null is passed through for the
            // temp folder and style importer.
            StylesImporter = new WordStylesImporter(importFile, ImporterControllerWrapper?.TempFolder, openedFromEditor, WordImporterController?.StyleImporter);
            // Need to handle this event so can load in the Paragraph Styles/Character Styles from the ImportDocument
            var notifyingFile = importFile as INotifyPropertyChanged;
            if (notifyingFile != null)
            {
                notifyingFile.PropertyChanged += ImportFile_PropertyChanged;
            }
        }

        /// <summary>
        /// The styles come from the scan, so the scan must finish before the style pages can show
        /// anything.
        /// </summary>
        public override async Task InitAsync()
        {
            // We need to call this up front so that we can retrieve the Styles 
            await ScanSourceFilesAsync();
        }

        protected override void CreateImporterControllerWrapper(bool importAsNewProject = true)
        {
            //object from UI project
            ImporterControllerWrapper = new WordImporterControllerWrapper(PropertyBag, ExecContext, ImportDocument, importAsNewProject);
        }

        #endregion

        #region Interface

        /// <summary>
        /// This is where user imort specific control logic is put
        /// </summary>
        protected override void InitializeDefaultValues()
        {
            
            // Set before base.InitializeDefaultValues, which may read it.
            FileTypeHeader = WordWizardStrings.MSWordFiles;
            
            // base class now handles docType specific reading/writing
            base.InitializeDefaultValues();

            

            // Stylesheets
            Stylesheets.AddRange(GetControl(_ctrlStylesheets));

            //Table Stylesheets
            TableStyleSheets.AddRange(GetControl(_ctrlTableStyleSheets));

            // Links Formats
            if(!string.IsNullOrEmpty(ImportDocument?.ContinuedLinkFormat))
            {
                ContinuedLinksFormats.Add(ImportDocument.ContinuedLinkFormat);
            }
            ContinuedLinksFormats.AddUnique(GetControl(_ctrlAddContinuedLinksFormats));
            if(!string.IsNullOrEmpty(ImportDocument?.ContinuedFromLinkFormat))
            {
                ContinuedFromLinksFormats.Add(ImportDocument.ContinuedFromLinkFormat);
            }
            ContinuedFromLinksFormats.AddUnique(GetControl(_ctrlAddContinuedFromLinksFormats));

            // Avoid Empty Topics threshold
            foreach (int i in new[] { 50, 500, 1000, 2000, 3000 })
                AvoidEmptyTopicsThresholds.Add(i.ToString());
            AvoidEmptyTopicsThresholds.AddUnique(GetControl(_ctrlAvoidEmptyTopicsThresholds));

            // Split Avoid Long Topics
            foreach (int i in new[] { 1000, 2000, 3000, 4000, 5000, 10000 })
                SplitLongTopicsThresholds.Add(i.ToString());
            SplitLongTopicsThresholds.AddUnique(GetControl(_ctrlSplitLongTopicsThresholds));

        }

        /// <summary>
        /// asynchronously does a doc conversion for a given document
        /// </summary>
        public async override Task<bool> DoImportAsync()
        {
            // With no source files the import is refused and returns false.
            if (ImportFile.Files.Count == 0)
            {
                return false;
            }

            //This needs to be updated before we call DoImportAsync(), which does the Importing in the background
            UpdateImportDocument();

            //call the actual doc conversion:
            return await base.DoImportAsync();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Rescans the source files on a background thread and rebuilds the style groups, paragraph
        /// first and then character. If the scan fails, the groups stay empty.
        /// </summary>
        protected override async Task ProcessFilesAsync()
        {
            StyleGroups.Clear();
            var files = new UrlList();
            if (ImportDocument.Files.Count > 0)
            {
                // The scan works on a copy, so the document's own file list is left untouched.
                files = UrlList.Duplicate(ImportDocument.Files);
                
                if (await Task.Run(() => ImporterControllerWrapper.ScanSourceFiles(files)))
                {
                    StylesImporter.StyleGroups.Clear();
                    StyleGroups.Add(GenerateStyleGroup<ImportBlockStyle>(ImportDocument.UsedParagraphStyles, StyleCategory.Paragraph));
                    StyleGroups.Add(GenerateStyleGroup<ImportInlineStyle>(ImportDocument.UsedCharacterStyles, StyleCategory.Character));
                }
            }
        }
        
        private StyleGroup GenerateStyleGroup<T>(StringList usedStyles, StyleCategory styleCategory) where T : ImportCssStyle, new()
        {
            return StylesImporter.GenerateStyleGroup<T>(ImportDocument.Stylesheet, usedStyles, styleCategory, OperationManager);
        }

        /// <summary>
        /// Copies the wizard's style mappings into the import document. Must run before the
        /// background import reads it.
        /// </summary>
        public void UpdateImportDocument()
        {
            // Update ImportDocument with relevant state
            ImportDocument.ImportFolder = ImportAsNewProject ? null : ImportDocument.ImportFolder;
            ImportDocument.NewTopicStyles = StylesImporter.GetNewTopicStyles();
            ImportDocument.ParagraphStylesMap = StylesImporter.GetMappedStyles(StyleCategory.Paragraph) as ImportStyleMap;
            ImportDocument.CharacterStylesMap = StylesImporter.GetMappedStyles(StyleCategory.Character) as ImportStyleMap;
            // Preserve is true when either category maps to any style that is not a Flare style.
            ImportDocument.PreserveMappedStyles = !StylesImporter.IsMappedToFlareStyles(ImportDocument.CharacterStylesMap, StyleCategory.Character) ||
                                                  !StylesImporter.IsMappedToFlareStyles(ImportDocument.ParagraphStylesMap, StyleCategory.Paragraph);
        }

        #endregion

        #region Events
        /// <summary>
        /// This is an async void event handler, so a scan exception here is not seen by whoever
        /// raised the event.
        /// </summary>
        private async void ImportFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Stylesheet":
                    await ScanSourceFilesAsync();
                    break;
                case "ParagraphStylesMap":
                    RegenerateStyles(StyleCategory.Paragraph);
                    break;
                case "CharacterStylesMap":
                    RegenerateStyles(StyleCategory.Character);
                    break;
            }
        }

        /// <summary>
        /// Swaps in the rebuilt group at the old group's index so the display order stays the same.
        /// The group is appended if that category has none.
        /// </summary>
        private void RegenerateStyles(StyleCategory styleCategory)
        {
            var regeneratedStyles = styleCategory == StyleCategory.Paragraph
                ? GenerateStyleGroup<ImportBlockStyle>(ImportDocument.UsedParagraphStyles, styleCategory)
                : GenerateStyleGroup<ImportInlineStyle>(ImportDocument.UsedCharacterStyles, styleCategory);
            var styleToReplace = StyleGroups.FirstOrDefault(x => x.StyleCategory == styleCategory);

            int index = 0;
            if (styleToReplace != null)
            {
                index = StyleGroups.IndexOf(styleToReplace);
                StyleGroups.Remove(styleToReplace);
                StyleGroups.Insert(index, regeneratedStyles);
            }
            else
            {
                StyleGroups.Add(regeneratedStyles);
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Make sure data is saved if dialog is canceled.
        /// </summary>
        public override void Save()
        {
            SaveToRegistry();
        }

        /// <summary>
        /// Each value is moved to the front of its recent list and saved under its control key.
        /// That key must match the one read in InitializeDefaultValues.
        /// </summary>
        protected override void SaveToRegistry()
        {
            base.SaveToRegistry();

            // Update strings
            InsertRecentAtStartOfList(ImportFolders, "ImportFolders", ImportDocument.ImportFolder);
            

            // Stylesheets
            InsertRecentAtStartOfList(Stylesheets, _ctrlStylesheets, ImportDocument.Stylesheet?.ToFileSystemPath());

            // Table Style Sheets
            InsertRecentAtStartOfList(TableStyleSheets, _ctrlTableStyleSheets, ImportDocument.TableStyleSheet?.ToFileSystemPath());

            // Continued Links Formats
            InsertRecentAtStartOfList(ContinuedLinksFormats, _ctrlAddContinuedLinksFormats, ImportDocument.ContinuedLinkFormat);
            InsertRecentAtStartOfList(ContinuedFromLinksFormats, _ctrlAddContinuedFromLinksFormats, ImportDocument.ContinuedFromLinkFormat);

            // Avoid Empty Topics threshold
            InsertRecentAtStartOfList(AvoidEmptyTopicsThresholds, _ctrlAvoidEmptyTopicsThresholds, ImportDocument.MinCharLimit.ToString());

            // Split Long Topics Threshold
            InsertRecentAtStartOfList(SplitLongTopicsThresholds, _ctrlSplitLongTopicsThresholds, ImportDocument.MaxCharLimit.ToString());
        }

        #endregion
       
    }
}
