/*
 * Code-behind for the advanced import settings page: it keeps the view model's error-key list in
 * step with the validation state of the threshold and stylesheet inputs, and it handles three
 * commands that edit the importer's document settings. Each option handler works out its error key
 * first, then raises "CanFinish" on the parent wizard so the Finish command is checked again.
 * Commands come in two passes: in the update pass each handler only enables the command, and in
 * the execute pass it opens a dialog and writes the result back to Importer.ImportDocument. Every
 * path first checks that the view model and importer exist.
 */
using TELTATRO.AppKit;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.CoreKit;
using TELTATRO.WpfKit;
using System.Windows;
using System.Windows.Controls;
using TELTATRO.XmlFormatUserInterfaceKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// Interaction logic for AdvancedImportSettingsPage.xaml
    /// </summary>
    public partial class AdvancedImportSettingsPage : UserControl, IResponder
    {
        /// <summary>
        /// The "as" cast gives null when DataContext is unset or of another type, so every handler
        /// checks ViewModel or Importer before use.
        /// </summary>
        private AdvancedImportSettingsPageViewModel ViewModel => DataContext as AdvancedImportSettingsPageViewModel;
        private WordImporterViewModel Importer => ViewModel?.Importer;

        public AdvancedImportSettingsPage()
        {
            InitializeComponent();
            // Unsubscribing before subscribing keeps at most one This_Loaded registration on this
            // instance.
            Loaded -= This_Loaded;
            Loaded += This_Loaded;
        }

        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the page re-enters the visual tree, so the
            // "ClearErrors" signal is sent on every load, not just the first.
            ViewModel?.OnValidationChanged("ClearErrors");
        }

        #region IResponder

        public IResponder GetNextResponder() => CommandRouter.FindNextResponder(this);
        public IResponder GetFirstResponder() => this;
        /// <summary>
        /// Nothing on this page needs refreshing, so UpdateUI does nothing.
        /// </summary>
        public void UpdateUI() { }

        public bool OnCommand(CommandContext cc)
        {
            if (cc.Command is EditContdXrefFormatCommand)
            {
                return OnEditContdXrefFormatCommand(cc);
            }
            else if (cc.Command is EditContdFromXrefFormatCommand)
            {
                return OnEditContdFromXrefFormatCommand(cc);
            }
            else if (cc.Command is SelectStylesheetCommand)
            {
                return OnSelectStyleSheetCommand(cc);
            }

            // Any other command type gets false, which reports it as not handled here.
            return false;
        }

        public bool OnEditContdXrefFormatCommand(CommandContext cc)
        {
            // While the command state is being updated, the handler only enables the command and
            // does not open the dialog.
            if (cc.InUpdate)
            {
                cc.Enabled = true;
                return true;
            }

            if (Importer != null)
            {
                // The result is always assigned back; after Cancel the dialog helper returns the
                // current value, so the property gets its own value again.
                Importer.ImportDocument.ContinuedLinkFormat = RunEditFormatDialog(Importer.ImportDocument.ContinuedLinkFormat);
            }

            // Returns true even when Importer is null, so the command still counts as handled.
            return true;
        }

        public bool OnEditContdFromXrefFormatCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = true;
                return true;
            }

            if (Importer != null)
            {
                Importer.ImportDocument.ContinuedFromLinkFormat = RunEditFormatDialog(Importer.ImportDocument.ContinuedFromLinkFormat);
            }

            return true;
        }

        /// <summary>
        /// Seeds the dialog with the current format and returns the edited text only on OK; for any
        /// other result the input comes back unchanged, e.g. "X" plus Cancel gives "X". The using
        /// block disposes the dialog on both paths.
        /// </summary>
        private string RunEditFormatDialog(string defaultFormat = null)
        {
            using (EditFormatDialog editFormatDialog = new EditFormatDialog())
            {
                editFormatDialog.XmlFormat = defaultFormat;
                if (editFormatDialog.Run() == System.Windows.Forms.DialogResult.OK)
                {
                    return editFormatDialog.XmlFormat;
                }
            }

            return defaultFormat;
        }

        public bool OnSelectStyleSheetCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = true;
                return true;
            }

            #region Stylesheet selection

            if (Importer != null)
            {
                IUrl oldStyleSheet = Importer.ImportDocument.TableStyleSheet;
                // A new Url is built only when the user confirms a selection that is not equal to
                // the existing stylesheet, so picking the same file leaves the property untouched.
                if (FileDialogHelper.SelectStyleSheet(out var result) && !object.Equals(result, oldStyleSheet))
                {
                    Importer.ImportDocument.TableStyleSheet = new Url(result);
                }
            }

            #endregion

            return true;
        }
        #endregion

        private void Save_Error(object sender, ValidationErrorEventArgs e)
        {
            // Validation errors raised by bound inputs are passed on to the view model with their
            // sender.
            ViewModel?.OnValidationChanged(sender, e);
        }

        private void AvoidEmptyTopicsOption(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                #region Error Checking
                // An indeterminate (null) checkbox leaves the error list as it is.
                if (AvoidEmptyTopics.IsChecked != null)
                {
                    string errorKey = "AvoidEmptyTopicsThresholds";

                    if ((bool)AvoidEmptyTopics.IsChecked) //box is checked
                    {
                        // Checking the box with no current errors adds nothing and leaves any
                        // earlier entry in place.
                        if (Validation.GetErrors(AvoidEmptyTopicsThresholds)?.Count > 0) //There are some errors.
                        {
                            ViewModel.Errors.Add(errorKey);
                        }
                    }
                    else //box is unchecked
                    {
                        ViewModel.Errors.Remove(errorKey);
                    }
                }
                #endregion

                // Raised on every path so the wizard checks again whether Finish may be enabled.
                ViewModel.ParentWizard.ExecutePropertyChanged("CanFinish");
            }
        }

        private void SplitLongTopicsOption(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                #region Error Checking
                if (SplitLongTopics.IsChecked != null)
                {
                    // Follows the same rules as AvoidEmptyTopicsOption, keyed to the
                    // split-long-topics threshold input.
                    string errorKey = "SplitLongTopicsThresholds";

                    if ((bool)SplitLongTopics.IsChecked) //box is checked
                    {
                        if (Validation.GetErrors(SplitLongTopicsThresholds)?.Count > 0) //There are some errors.
                        {
                            ViewModel.Errors.Add(errorKey);
                        }
                    }
                    else //box is unchecked
                    {
                        ViewModel.Errors.Remove(errorKey);
                    }
                }
                #endregion

                ViewModel.ParentWizard.ExecutePropertyChanged("CanFinish");
            }
        }

        private void TableStyles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                #region Error Checking
                string errorKey = "TableStyleSheets";

                // The key is removed first and added back only when it still applies, so any other
                // selection clears it.
                ViewModel.Errors.Remove(errorKey);

                // A null SelectedValue yields a null string, the parse fails, and the key stays
                // removed.
                if (System.Enum.TryParse(TableStyleOptions?.SelectedValue?.ToString(), out CatapultProjectKit.TableStyleOption selectedStyleSheetOption))
                {
                    if (selectedStyleSheetOption == CatapultProjectKit.TableStyleOption.CssStylesheetOnly) //these require a project stylesheet
                    {
                        if (Validation.GetErrors(TableStyleSheets)?.Count > 0) //There are some errors.
                        {
                            ViewModel.Errors.Add(errorKey);
                        }
                    }
                }
                #endregion

                if (Importer != null)
                {
                    // Both notifications are raised only when an importer exists, even though the
                    // error list was already updated above.
                    Importer.ImportDocument.ExecutePropertyChanged("TableStyleSheet");
                    ViewModel.ParentWizard.ExecutePropertyChanged("CanFinish");
                }
            }
        }
    }
}
