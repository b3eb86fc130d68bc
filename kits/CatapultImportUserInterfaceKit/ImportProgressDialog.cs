using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CommonInterfacesKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>
	/// Runs the importer's import on a worker thread while showing progress; closes when it ends.
	/// </summary>
	public class ImportProgressDialog : Dialog
	{
		/// <summary>The importer to run.</summary>
		public IImporter Importer { get; set; }

		public ImportProgressDialog(string importType)
		{
			Panel body = new Panel { Padding = new Padding(12) };
			body.Controls.Add(new System.Windows.Forms.ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Top, Height = 24 });
			DialogLayout.Build(this, "Import " + importType + " Documents", "Importing the " + importType + " documents. Please wait...", body, false, false);
			ClientSize = new System.Drawing.Size(420, 110);
			ControlBox = false;
			EnableBackgroundThread = true;
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			Importer.ImportAsync().Wait();
		}
	}
}
