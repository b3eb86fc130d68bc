using System;
using System.Linq;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultImportWpfKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// Wraps the Word importer controller so the wizard can set its properties and run it. It also
    /// keeps a checksum snapshot of the last scanned source files, so an unchanged file set is not
    /// scanned twice.
    /// </summary>
    public class WordImporterControllerWrapper : ImporterControllerWrapper
    {
        #region Fields
        /// <summary>
        /// Checksums of the file list from the last scan. Null until the first scan, so the first
        /// call always scans.
        /// </summary>
        private FileChecksumCache _sourceFilesCache;
        #endregion

        #region Properties

        /// <summary>
        /// Your (c#) Word Import document for viewing/editing in UX or during import.
        /// </summary>
        public CatapultImportWordFile ImportDocument => ImportFile as CatapultImportWordFile;

        /// <summary>
        /// Your Word Importer for actually performing operations.
        /// </summary>
        public ImporterController WordImporterController => ImporterController as ImporterController;

        /// <summary>
        /// Where to put your temporary work area.
        /// </summary>
        public override Url TempFolder { get; set; } = Url.GenerateTemporaryDirectory("MsWordImport");
            
       #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Wrapper to allow invoking the importer and dynamically setting properties
        /// </summary>
        public WordImporterControllerWrapper(PropertyBag propertyBag, ExecContext execContext, CatapultImportWordFile importDocument, bool isNewProject = true) :
            base(propertyBag, execContext, importDocument, isNewProject)
        { }

        #endregion

        #region Interface
        
        /// <summary>
        /// Builds the concrete Word controller and hands it the caller's exec context.
        /// </summary>
        protected override IImporterController CreateImporterController(ExecContext execContext)
        {
            var importer = new ImporterController(null);
            importer.ExecContext = execContext;
            return importer;
        }

        /// <summary>
        /// Saves the import document beside the target, named after the first source file but with
        /// the Word import extension. If there are no source files, nothing is written.
        /// </summary>
        protected override void WriteImportDocument(string targetFolder)
        {
            // There can only be one import document, so just use the first file
            if (ImportFile.Files.Count > 0)
            {
                // The clone is changed instead of the source entry, so the extension swap never
                // alters the document's own file list.
                var importFileUrl = ImportFile.Files[0].Clone();
                importFileUrl.Extension = CatapultImportWordFile.Extension;
                var targetPath = GenerateUniqueSavePath(importFileUrl, targetFolder);
                ImportFile.Save(targetPath);
            }
        }
                                
        public override bool ScanSourceFiles()
        {
            return ScanSourceFiles(ImportDocument.Files);
        }

        /// <summary>
        /// Scans the given files into intermediate XML. Returns true without rescanning when their
        /// checksums match the last scan.
        /// </summary>
        public override bool ScanSourceFiles(IUrlList files)
        {
            FileChecksumCache checksums = new FileChecksumCache(files);
            // The null-conditional with the ?? false fallback makes a missing cache count as
            // "changed".
            if (_sourceFilesCache?.Equals(checksums) ?? false) // these are the same
            {
                return true;
            }
            // The cache is overwritten before the scan runs and cleared when the scan fails, so a
            // failed scan of the same files runs again on the next call.
            _sourceFilesCache = checksums; // probably don't want to store all sorts of temp dirs, so check before overwriting our stored copy

            //cleanup what might by in our folder from the last run
            if (this.SourceFiles != null)
            {
                // Deletes the previous scan's output files first, so they don't pile up in the
                // temp folder.
                foreach (var file in this.SourceFiles)
                {
                    if (file.DoesFileExist())
                        FileSystem.Shared.TryDeleteFile(file);
                }
            }
            
            // RunWithoutUI is forced on for the scan, and the finally block restores the caller's
            // value even if the scan throws.
            var prevVal = WordImporterController.RunWithoutUI;
            try
            {
                WordImporterController.RunWithoutUI = true;
                WordImporterController.TempFolder = TempFolder;
                WordImporterController.SourceFiles = files;
                WordImporterController.ImportDocument = ImportDocument;
                if (WordImporterController.ScanSourceFiles())
                {
                    // Only a successful scan replaces SourceFiles. On failure the old list stays,
                    // but the old files have already been deleted.
                    this.SourceFiles = WordImporterController.XmlFiles;
                    return true;
                }
                else
                {
                    _sourceFilesCache = null;
                    return false;
                }
            }
            finally
            {
                WordImporterController.RunWithoutUI = prevVal;
            }
        }

        /// <summary>
        /// Sets up the controller for an import run. For an existing project it also reuses the
        /// earlier scan output instead of rescanning.
        /// </summary>
        protected override bool SetImporterSettings(IImporterController importer, PropertyBag propertyBag, string targetName, string targetFolder, bool isNewProject)
        {
            var wordImporter = (ImporterController)importer;
            base.SetImporterSettings(wordImporter, propertyBag, targetName, targetFolder, isNewProject);
            
            // Add extra settings for Word Import Documents
            wordImporter.ImportDocument = ImportDocument;
            if (ImportDocument.Stylesheet != null)
            {
                wordImporter.PrimaryCss = ImportDocument.Stylesheet;
            }
            if (!isNewProject)
            {
                // Existing projects work inside the project's own temp folder rather than the
                // wrapper's generated one.
                wordImporter.TempFolder = WorkingProject.TempFolder.AddFolder("MsWordImport");
                // The "as" cast yields null if SourceFiles is not a UrlList.
                wordImporter.XmlFiles = this.SourceFiles as UrlList;
                wordImporter.OutputFiles = ImportDocument.GeneratedFiles;
                wordImporter.SourceFiles = ImportDocument.Files;
            }
            return true; 
        }

        protected override void CheckStylesheets()
        {
            // If the "Create New Stylesheet" setting is true, take the stylesheet and import it to Resources\Stylesheets folder
            if (ImportDocument.CreateNewStylesheet)
            {
                // The "== false" check skips both a null stylesheet and an empty one.
                if (ImportDocument.Stylesheet?.IsEmpty == false)
                {
                    // Copies the stylesheet into Resources\Stylesheets under the project content
                    // folder, then points the controller at the copy so the import references the
                    // project file.
                    var newUrl = WorkingProject.ContentFolder.AddFolder("Resources").AddFolder("Stylesheets").AddFile(ImportDocument.Stylesheet.Name);
                    FileSystem.Shared.CopyFile(ImportDocument.Stylesheet, newUrl);
                    ImporterController.PrimaryCss = newUrl;
                }
            }

        }
            
        public override void CleanUp()
        {
            if (ImporterController != null)
            {
                ImporterController.CleanUp();
            }
        }
        #endregion
    }
}
