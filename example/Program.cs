using System;
using TELTATRO.CoreKit;
using TELTATRO.CatapultMsWordImportUserInterfaceKit;

namespace WordImportExample
{
	/// <summary>
	/// The host's part: creates the application, opens the Word import wizard for a new project and
	/// runs it. A file named on the command line becomes the wizard's start file: a .docx, .doc or
	/// .rtf is its source file; a .flimp is read only by ImportSelectImportFileDialogPage, which
	/// today's wizard leaves out (see README).
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			System.Windows.Forms.Application.EnableVisualStyles();
			new TELTATRO.AppKit.Application();
			using (ImportWizardDialog wizard = new ImportWizardDialog(true))
			{
				if (args.Length > 0)
					wizard.StartupUrl = new Url(System.IO.Path.GetFullPath(args[0]));
				wizard.Run();
			}
		}
	}
}
