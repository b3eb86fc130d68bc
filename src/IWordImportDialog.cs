/*
 * Declares what the Word import wizard pages need from their root dialog: import document,
 * importer, temporary location, source scanning and stylesheet collection.
 */
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit {
	public interface IWordImportDialog {
		CatapultImportWordFile ImportDocument { get; set; }
		IImporter Importer { get; }
		IUrl TempUrl { get; set; }

		bool ScanSourceFiles();
		UrlList CollectStylesheets();
	}
}
