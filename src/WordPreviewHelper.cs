/*
 * Renders a sample of one Word style into a browser control for the import dialog. Both methods
 * look the style up through the dialog's importer, which must be an MsWordImporter, and branch on
 * the result: an empty name, multiple style definitions, or a single CSS ruleset. The character
 * preview writes its page to the dialog's temporary .htm file and navigates there. The paragraph
 * preview builds its HTML in memory and assigns it to DocumentText.
 */
using System.IO;
using System.Text;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;
using TELTATRO.AppKit;
using TELTATRO.CatapultMsWordImportKit;


namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public static class WordPreviewHelper
    {
        public static void UpdateCharacterWordPreview(IWordImportDialog dlg, CustomWebBrowser web, string name)
        {
            // Created on the first call and kept on the dialog, so later character previews
            // overwrite the same file.
            if (dlg.TempUrl == null)
            {
                dlg.TempUrl = Url.GenerateTemporary("htm");
            }

            if (string.IsNullOrEmpty(name))
            {
                FileSystem.Shared.WriteToDisk(Dialog.GetEmptyPreviewStream(), dlg.TempUrl);
                web.Navigate(dlg.TempUrl.ToFileSystemPath());
                return;
            }

            // The cast throws InvalidCastException when the importer is not an MsWordImporter.
            MsWordImporter wordImporter = (MsWordImporter)dlg.Importer;
            object cssStylesForWordStyle = wordImporter.GetCssStylesForWordStyle(name);
            // Results other than these two types, including null, write nothing, so the browser
            // keeps its previous page.
            if (cssStylesForWordStyle is MultiplePropertyValue)
            {
                FileSystem.Shared.WriteToDisk(Dialog.GetPreviewStream(S.Get(128, "(multiple style definitions)")), dlg.TempUrl);
                web.Navigate(dlg.TempUrl.ToFileSystemPath());
                return;
            }

            if (cssStylesForWordStyle is CssRulesetItem)
            {
                // A null class formats as an empty string, giving class="" in the span.
                string cssClassName = null;
                string elem = "span";
                string sampleText = WizardStrings.SampleText;
                string style = (cssStylesForWordStyle as CssRulesetItem).ToBodyString();
                using (MemoryStream ms = new MemoryStream())
                {
                    // The writer is never disposed, because disposing it would also close ms,
                    // which is still read after the flush.
                    StreamWriter sw = new StreamWriter(ms, Encoding.Unicode);
                    sw.WriteLine("<html>");
                    sw.WriteLine("<body>");
                    sw.WriteLine(string.Format("<{0} class=\"{1}\" style=\"{3}\">{2}</{0}>", elem, cssClassName, sampleText, style));
                    sw.WriteLine("</body>");
                    sw.WriteLine("</html>");
                    sw.Flush();
                    ms.Position = 0;
                    FileSystem.Shared.WriteToDisk(ms, dlg.TempUrl);
                    web.Navigate(dlg.TempUrl.ToFileSystemPath());
                }
            }
        }

        public static void UpdateParagraphWordPreview(IWordImportDialog dlg, CustomWebBrowser web, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                // No temporary file is used here: the empty and multiple-definition cases assign
                // prepared text directly.
                web.DocumentText = Dialog.NoSelectionText;
                return;
            }
            MsWordImporter wordImporter = (MsWordImporter)dlg.Importer;
            object cssStylesForWordStyle = wordImporter.GetCssStylesForWordStyle(name);
            if (cssStylesForWordStyle is MultiplePropertyValue)
            {
                web.DocumentText = Dialog.MultipleStyleDefinitionsText;
                return;
            }

            if (cssStylesForWordStyle is CssRulesetItem)
            {
                string elem = "p";
                string style = (cssStylesForWordStyle as CssRulesetItem).ToBodyString();
                MemoryStream ms = new MemoryStream();
                StreamWriter sw = new StreamWriter(ms, Encoding.Unicode);
                sw.WriteLine("<html>");
                sw.WriteLine("<body>");
                sw.WriteLine(string.Format("<{0} href='javascript:' style=\"{2}\">{1}</{0}>", elem, WizardStrings.SampleText, style));
                sw.WriteLine("</body>");
                sw.WriteLine("</html>");
                sw.Flush();
                ms.Position = 0;
                // Read back with the same Unicode encoding it was written in.
                web.DocumentText = new StreamReader(ms, Encoding.Unicode).ReadToEnd();
            }

            // Only a null result shows the no-selection text; any other unhandled type leaves the
            // current content.
            if (cssStylesForWordStyle == null)
            {
                web.DocumentText = Dialog.NoSelectionText;
            }
        }
    }
}
