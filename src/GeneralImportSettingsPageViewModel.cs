/*
 * Declares the wizard's general settings page, which adds no behavior of its own and only passes
 * the wizard, page type, name and title to its base page class.
 */
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public class GeneralImportSettingsPageViewModel : ImportWizardPageViewModel<WordImporterViewModel>
    {
        public GeneralImportSettingsPageViewModel(WizardViewModel parentWizard, PageType type, string name, string title) : base(parentWizard, type, name, title) {

        }
    }
}
