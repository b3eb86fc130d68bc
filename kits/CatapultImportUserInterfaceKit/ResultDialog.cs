using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>
	/// Shows the files an import generated before they go into the project: OK accepts them,
	/// Cancel discards the import.
	/// </summary>
	public class ResultDialog : Dialog
	{
		private readonly ListBox mList = new ListBox { IntegralHeight = false, HorizontalScrollbar = true };
		private readonly Label mSummary;

		/// <summary>The generated files.</summary>
		public UrlTimeStampList OutUrls { get; set; }

		/// <summary>Folder the files are listed relative to (the temporary project).</summary>
		public IUrl ProjectRoot { get; set; }

		/// <summary>The controller that ran the import.</summary>
		public IImporterController ImporterController { get; set; }

		public ResultDialog()
		{
			mSummary = DialogLayout.Build(this, "Import Results", "", mList, true, true);
			Load += (sender, e) => FillList();
		}

		private void FillList()
		{
			mList.Items.Clear();
			int count = 0;
			if (OutUrls != null)
			{
				foreach (UrlTimeStamp item in OutUrls)
				{
					mList.Items.Add(item.Url.ToRelative(ProjectRoot ?? new Url("")).ToFileSystemPath());
					count++;
				}
			}
			mSummary.Text = string.Format("The import generated {0} file(s). Click OK to copy them into the project, or Cancel to discard the import.", count);
		}
	}
}
