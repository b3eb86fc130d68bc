/*
 * Code-behind for the general import settings page, which clears its view model's errors each time
 * the page loads and joins the command responder chain without handling any command itself.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportWpfKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// Interaction logic for GeneralImportSettingsPage.xaml
    /// </summary>
    public partial class GeneralImportSettingsPage : UserControl, IResponder
    {
        private GeneralImportSettingsPageViewModel ViewModel => DataContext as GeneralImportSettingsPageViewModel;

        public GeneralImportSettingsPage()
        {
            InitializeComponent();
            Loaded -= This_Loaded;
            Loaded += This_Loaded;
        }

        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            // Sends "ClearErrors" on every load; nothing happens when DataContext is not the
            // expected view model.
            ViewModel?.OnValidationChanged("ClearErrors");
        }

        #region IResponder

        public IResponder GetNextResponder() => CommandRouter.FindNextResponder(this);
        public IResponder GetFirstResponder() => this;
        public void UpdateUI() { }

        public bool OnCommand(CommandContext cc)
        {
            // No command is handled here, so every command counts as not handled.
            return false;
        }

        #endregion
    }
}
