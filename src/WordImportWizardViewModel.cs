using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultImportWpfKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    /// <summary>
    /// Word Wizard View Model
    /// </summary>
    public class WordImportWizardViewModel : ImportWizardViewModel
    {
        /// <summary>
        /// Wizard view model for Word import. It fixes the help ID and the page order.
        /// </summary>
        public override string Header => WordWizardStrings.ImportMSWordDocuments;

        
        /// <summary>
        /// The WizardCSHID string must match the topic ID used by the help.
        /// </summary>
        public WordImportWizardViewModel(IImportFile importFile, PropertyBag propertyBag, bool openedFromEditor, bool isNewProject = true, bool isInNewProjectWizard = false)
            : base(importFile, propertyBag, openedFromEditor, isNewProject, isInNewProjectWizard)
        {
            // This component is referred to by the help so this line must be changed if the help changes
            WizardCSHID = "Import_Microsoft_Word_Wizard";
        }

        /// <summary>
        /// The importer must exist before any page is built, because the pages read it from this
        /// wizard.
        /// </summary>
        protected override void InitWizard(IImportFile importFile, PropertyBag propertyBag, bool openedFromEditor, bool isNewProject = true, bool isInNewProjectWizard = false)
        {
            // Initialize the importer
            // NEEDS to be initialized first so that the other pages can find it
            Importer = new WordImporterViewModel(importFile, propertyBag, openedFromEditor, isNewProject, isInNewProjectWizard);

            // Add the pages
            Wizard.Pages.Add(new GeneralImportSettingsPageViewModel(this, PageType.Exterior, "General", S.Get(169, "General")));
            
            // Pages appear in the order they are added: General, Styles, then Advanced Options.
            Wizard.Pages.Add(new StylesImportSettingsPageViewModel(this, PageType.Interior, "Styles", S.Get(170, "Styles")));

            Wizard.Pages.Add(new AdvancedImportSettingsPageViewModel(this, PageType.Interior, "AdvancedOptions", S.Get(171, "Advanced Options")));//Advanced Options


        }
    }
}
