using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultImportWpfKit;
using System;
using TELTATRO.CoreKit;
using System.Windows.Controls;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// Advanced-options page. It tracks which threshold or stylesheet controls currently fail
    /// validation, and that decides CanFinish.
    /// </summary>
    public class AdvancedImportSettingsPageViewModel : ImportWizardPageViewModel<WordImporterViewModel>
    {
        public AdvancedImportSettingsPageViewModel(WizardViewModel parentWizard, PageType type, string name, string title) : base(parentWizard, type, name, title) { }

        /// <summary>
        /// Handles handling errors in the Wizard
        /// </summary>
        public override void OnValidationChanged(object sender, ValidationErrorEventArgs e)
        {
            // The sender may be a control or a plain string name. Anything else gives null and the
            // event is ignored.
            string controlName = (sender as Control)?.Name ?? sender as string; // the empty object might not always be a control (we might want to report via id, but we don't currently)
            if (!string.IsNullOrEmpty(controlName))
            {
                // A null event args means every item is valid, so all errors are cleared.
                if((e == null)) //clear errors is all items are valid
                {
                    Errors.Clear();
                }
                // Errors from a threshold control only count while its option is enabled.
                // FileNameLength always counts.
                if ((controlName == "SplitLongTopicsThresholds" && Importer.ImportDocument.UseMaxCharLimit) || // either only checking the one that's enabled;
                    (controlName == "AvoidEmptyTopicsThresholds" && Importer.ImportDocument.UseMinCharLimit) || //  or responding to one always valid
                    controlName == "FileNameLength" || // This one always counts
                    (controlName == "TableStyleSheets" && Importer.ImportDocument.TableStyles == TableStyleOption.CssStylesheetOnly)) // also only checking when it's enabled
                {
                    if (e?.Action == ValidationErrorEventAction.Added) // a validation error was raised
                    {
                        Errors.Add(controlName);
                    }
                    if (e?.Action == ValidationErrorEventAction.Removed) // a validation error was cleared
                    {
                        Errors.Remove(controlName);
                    }
                }
                
                // Raised for every named sender, even an ignored one, so the Finish button
                // re-checks each time.
                ParentWizard.ExecutePropertyChanged("CanFinish");
            }
        }
    }
}
