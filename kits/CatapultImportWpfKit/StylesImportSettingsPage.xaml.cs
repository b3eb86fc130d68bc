namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>View of StylesImportSettingsPageViewModel: the style groups and their mapping.</summary>
	public partial class StylesImportSettingsPage
	{
		public StylesImportSettingsPage()
		{
			InitializeComponent();
		}
	}
}
