/*
 * Wraps an OpenFileDialog so callers can set the starting folder, filter and multi-select, call
 * Run, and then read the chosen files. Each property passes straight through to the wrapped
 * dialog, and Dispose releases it.
 */
using System;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.FileBrowserKit
{
	/// <summary>
	/// A file picker for opening files: wraps the WinForms OpenFileDialog.
	/// </summary>
	public class FileExplorerFileDialog : IDisposable
	{
		private readonly OpenFileDialog mDialog = new OpenFileDialog { CheckFileExists = true };

		public string InitialDirectory
		{
			get { return mDialog.InitialDirectory; }
			set { mDialog.InitialDirectory = value; }
		}

		public string Filter
		{
			get { return mDialog.Filter; }
			set { mDialog.Filter = value; }
		}

		public bool MultiSelect
		{
			get { return mDialog.Multiselect; }
			set { mDialog.Multiselect = value; }
		}

		/// <summary>The first chosen file.</summary>
		public string FileName
		{
			get { return mDialog.FileName; }
		}

		/// <summary>Every chosen file.</summary>
		public UrlList SelectedUrls
		{
			get
			{
				UrlList urls = new UrlList();
				// A new list is built on each read, with one Url per path the dialog returned, in
				// the dialog's order.
				foreach (string file in mDialog.FileNames)
				{
					urls.Add(new Url(file));
				}
				return urls;
			}
		}

		public DialogResult Run(IWin32Window owner)
		{
			return mDialog.ShowDialog(owner);
		}

		public void Dispose()
		{
			mDialog.Dispose();
		}
	}
}
