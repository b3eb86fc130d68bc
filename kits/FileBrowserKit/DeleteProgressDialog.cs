using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.ReplicatedFileSystemKit;

namespace TELTATRO.FileBrowserKit
{
	/// <summary>
	/// Deletes files and folders through a file system while showing progress; OK when every
	/// item was deleted, Cancel (after reporting the error) when one failed.
	/// </summary>
	public class DeleteProgressDialog : Dialog
	{
		private readonly System.Windows.Forms.ProgressBar mBar = new System.Windows.Forms.ProgressBar { Dock = DockStyle.Top, Height = 24 };
		private readonly Label mStatus = new Label { Dock = DockStyle.Top, Height = 40 };

		/// <summary>The files and folders to delete.</summary>
		public UrlList SourceUrls { get; set; }

		/// <summary>The file system the urls are deleted through.</summary>
		public RfsNativeFileSystem Rfs { get; set; }

		/// <summary>Whether the items should go to the recycle bin; this dialog always deletes them permanently.</summary>
		public bool Recycle { get; set; }

		public DeleteProgressDialog()
		{
			Text = "Deleting Files";
			ClientSize = new Size(420, 96);
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Padding = new Padding(12);
			Controls.Add(mBar);
			Controls.Add(mStatus);
			EnableBackgroundThread = true;
		}

		public override System.Windows.Forms.ProgressBar ProgressBar
		{
			get { return mBar; }
		}

		public override Control StatusBox
		{
			get { return mStatus; }
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			int done = 0;
			foreach (Url url in SourceUrls)
			{
				SetStatus(url.ToFileSystemPath());
				Delete(url);
				SetProgress(++done, SourceUrls.Count);
			}
		}

		private void Delete(Url url)
		{
			if (url.DoesDirectoryExist())
			{
				Rfs.DeleteFolder(url);
			}
			else if (url.DoesFileExist())
			{
				Rfs.DeleteFile(url);
			}
		}
	}
}
