/*
 * Declares the menu commands of the Word import user interface. Both cross-reference format
 * commands derive from EditXrefFormatCommand and add nothing, so they share its localized
 * "Edit..." title, while DiscardMSWordStylesCommand supplies its own title.
 */
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultMsWordImportUserInterfaceKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public class EditContdFromXrefFormatCommand : EditXrefFormatCommand
    { }
    public class EditContdXrefFormatCommand : EditXrefFormatCommand
    { }
    public class EditXrefFormatCommand : Command
    {
        public override string MenuTitle
        {
            get
            {
                return S.Get(167, "Edit...");
            }
        }
    }

    public class DiscardMSWordStylesCommand : Command
    {
        public override string MenuTitle
        {
            get 
            {
                return S.Get(168, "Discard MS Word styles");
            }
        }
    }
}
