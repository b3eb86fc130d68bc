/*
 * Hosts the import wizard as a dialog bound to an ImportWizardViewModel. It starts the importer
 * once, when the window first loads. Cancel is handled synchronously and Finish through the async
 * responder path, where the window closes only after the import succeeds. On cleanup the view
 * model is cleaned up too.
 */
using System.Threading.Tasks;
using System.Windows;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.WpfKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// Interaction logic for WordImportWizardWindow.xaml
    /// </summary>
    public partial class WordImportWizardWindow : WpfDialog, IResponderAsync
    {
        private ImportWizardViewModel _viewModel;
        private bool _isViewModelInitialized;

        public WordImportWizardWindow(ImportWizardViewModel viewModel)
        {
            _viewModel = viewModel;
            // DataContext is set before InitializeComponent, so XAML bindings find the view model
            // as soon as they are created.
            DataContext = _viewModel;

            if (!_viewModel.OpenedFromEditor)
            {
                // When the wizard is opened from the editor, the title is left unchanged.
                Title = S.Get(234, "Import Microsoft Word Wizard");
            }

            HelpSystemCSHID = _viewModel.WizardCSHID;
            Loaded += WordImportWizardWindow_Loaded;
            InitializeComponent();
        }

        private async void WordImportWizardWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isViewModelInitialized)
            {
                // The flag is set before the await, so a second Loaded during initialization
                // cannot start InitAsync again.
                _isViewModelInitialized = true;
                await _viewModel.Importer.InitAsync();
            }
        }

        #region Responder Methods

        public override bool OnCommand(CommandContext cc)
        {
            if (cc.Command is CatapultImportWpfKit.CancelCommand)
            {
                return OnCancelCommand(cc);
            }

            return false;
        }

        public async Task<bool> OnFinishCommandAsync(CommandContext cc)
        {
            // If the import returns false, the window stays open; the command is still reported as
            // handled.
            if (base.DataContext is ImportWizardViewModel viewModel && await viewModel.DoImportAsync())
            {
                Close();
            }

            return true;
        }

        public bool OnUpdateFinishCommand(CommandContext cc)
        {
            // Finish needs all three: the view model allows finishing, an importer exists, and no
            // scan is in progress.
            if (base.DataContext is ImportWizardViewModel viewModel && viewModel.CanFinish && viewModel.Importer != null && !viewModel.Importer.IsScanning)
            {
                cc.Enabled = true;
            }
            else
            {
                cc.Enabled = false;
            }

            return true;
        }

        public bool OnCancelCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = true;
                return true;
            }
            Close();

            return true;
        }

        protected override void CleanUp()
        {
            // The base cleanup runs first, then the view model releases its own resources.
            base.CleanUp();
            if (_viewModel != null)
            {
                _viewModel.CleanUp();
            }
        }

        /// <summary>
        /// Finish is enabled through this update path and carried out by OnCommandAsync; the
        /// synchronous OnCommand never sees it.
        /// </summary>
        public bool OnUpdateCommand(CommandContext cc)
        {
            if (cc.Command is FinishCommand) 
            {
                return OnUpdateFinishCommand(cc);
            }
            return false;
        }

        public async Task<bool> OnCommandAsync(CommandContext cc)
        {
            if (cc.Command is FinishCommand)
            {
                return await OnFinishCommandAsync(cc);
            }
            return false;
        }
        #endregion
    }
}
