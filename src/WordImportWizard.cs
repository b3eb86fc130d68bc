/*
 * Adapts a Word import view model to the host dialog's wizard interface. The constructor builds
 * the view model, subscribes to its property changes and wraps one WPF view in a single hosted
 * page, whose name is also returned as the first page. Finishing runs the import and closes the
 * host form only when the import reports success, and a CanFinish change on the view model is
 * relayed as CanFinishChanged.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using TELTATRO.AppKit;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.FileBrowserKit;
using TELTATRO.CatapultImportWpfKit;
using CatapultImportViewModel = TELTATRO.CatapultImportWpfKit.ImporterViewModel;
using TELTATRO.WpfKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
	/// The Import Wizard for Adding/importing Microsoft Word documents
	/// </summary>
	public class WordImportWizard : IWizard
	{
		/// <summary>
		/// The wizard dialog that hosts this wizard.
		/// </summary>
		public WizardDialog ParentWizard { get; set; }
		
		/// <summary>
		/// Property, get only, for the different pages in the wizard.
		/// </summary>
		public IList<Dialog> Pages { get; private set; }

		private WordImportWizardViewModel _viewModel;
	    public bool CanFinish => _viewModel.CanFinish;

	    public event EventHandler CanFinishChanged;
        
		/// <summary>
		/// Public constructor
		/// </summary>
		public WordImportWizard(IImportFile importFile, PropertyBag propertyBag, bool openedFromEditor, bool isInNewProjectWizard = false)
		{
			_viewModel = new WordImportWizardViewModel(importFile, propertyBag, openedFromEditor, isInNewProjectWizard:isInNewProjectWizard);
		    // Without this subscription, CanFinishChanged would never be raised.
		    _viewModel.PropertyChanged += WizardViewModel_PropertyChanged;


			// The page takes the same name that GetFirstPage returns, so the host can find it as
			// the first page.
			var importDialog = new ElementHostDialog(new WordImportWizardView(_viewModel)){Name = WordImportWizardView.DefaultName};

			Pages = new List<Dialog>();
			Pages.Add(importDialog);
		}

		public string GetFirstPage()
		{
			return WordImportWizardView.DefaultName;
		}

		public async Task RunFinishAsync(Control control)
		{
			// A false result, or a missing view model, leaves the dialog open.
			bool doneImport = _viewModel != null ? await _viewModel.DoImportAsync() : false;

			if (doneImport)
			{
				(ParentWizard as Form)?.Close();
			}
		}

		public void RunCancel()
		{
		}

		public void UpdateUI(Control control)
		{
			
		}

		public void CleanUp()
		{
			_viewModel?.CleanUp();

		}

	    private void WizardViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
	        if (e.PropertyName == "CanFinish")
	        {
	            CanFinishChanged?.Invoke(this, new EventArgs());
	        }
	    }
	}
}
