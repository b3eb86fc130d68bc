using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>Base of the wizard view models: its pages and change notification.</summary>
	public class WizardViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Heading shown above the pages.</summary>
		public virtual string Header => string.Empty;

		public WizardModel Wizard { get; } = new WizardModel();

		public void ExecutePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>The pages of a wizard, in the order they are shown.</summary>
	public class WizardModel
	{
		public ObservableCollection<WizardPageViewModel> Pages { get; } = new ObservableCollection<WizardPageViewModel>();
	}

	/// <summary>A wizard page: its name, title, kind, owner and the names of its controls that fail validation.</summary>
	public abstract class WizardPageViewModel
	{
		protected WizardPageViewModel(WizardViewModel parentWizard, PageType type, string name, string title)
		{
			ParentWizard = parentWizard;
			PageType = type;
			Name = name;
			Title = title;
		}

		public WizardViewModel ParentWizard { get; }
		public PageType PageType { get; }
		public string Name { get; }
		public string Title { get; }

		/// <summary>A set: adding a name twice keeps one entry, so one Remove clears it.</summary>
		public ICollection<string> Errors { get; } = new HashSet<string>();
	}
}
