/*
 * Gives callers the two Contd cross-reference format commands as static Command properties. Each
 * getter resolves its instance through Singleton.FromType with the concrete command type, so no
 * command object is built here.
 */
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using System.Windows.Forms;
using TELTATRO.CssKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
	/// <summary>Commands specific to the regular format import wizard</summary>
	public static class WordImportCommands
	{
		public static Command EditContXrefFormat
		{
			get { return Singleton.FromType<EditContdXrefFormatCommand>(); }
		}

		public static Command EditContFromXrefFormat
		{
			get { return Singleton.FromType<EditContdFromXrefFormatCommand>(); }
		}
	}
}
