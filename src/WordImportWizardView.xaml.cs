using System.Windows;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// Interaction logic for WordImportWizardView.xaml
    /// </summary>
    public partial class WordImportWizardView
    {
        /// <summary>
        /// Name of the wizard's only page, used both for the dialog name and by GetFirstPage.
        /// </summary>
        public static string DefaultName => "WordImportWizardView";

        #region Constructor
        /// <summary>
        /// Creates an instance of the view.
        /// </summary>
        public WordImportWizardView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// constructs an instance of the view with a given DataContext
        /// </summary>
        public WordImportWizardView(object dataContext) : this()
        {
            DataContext = dataContext;
        }
        #endregion
    }

}
