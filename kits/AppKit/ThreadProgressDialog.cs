/*
 * A fixed-size progress window whose work is whatever handlers are attached to BackgroundJob. With
 * EnableBackgroundThread set, the base Dialog calls OnDoBackgroundThreadTask, which raises that
 * event. This class supplies the marquee bar and status label that the work reports to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// Runs BackgroundJob on a worker thread while showing a modal progress window; Run returns OK
	/// when the job ends without error or cancel.
	/// </summary>
	public class ThreadProgressDialog : Dialog
	{
		private readonly ProgressBar mProgress = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee };
		private readonly Label mStatus = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24, Text = "Please wait..." };
		private readonly Button mCancel = new Button { Text = "Cancel", Anchor = AnchorStyles.Right | AnchorStyles.Bottom, DialogResult = DialogResult.Cancel };

		public event EventHandler BackgroundJob;

		public ThreadProgressDialog()
		{
			Text = "Working";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(380, 90);
			Padding = new Padding(10);
			// The button sits 10 pixels inside the bottom-right corner of the 380x90 client area;
			// it is anchored, not docked, so it is placed by hand.
			mCancel.Location = new Point(ClientSize.Width - mCancel.Width - 10, ClientSize.Height - mCancel.Height - 10);
			Controls.Add(mCancel);
			Controls.Add(mProgress);
			Controls.Add(mStatus);
			CancelButton = mCancel;
			DelayVisibility = true;
			EnableBackgroundThread = true;
		}

		public override ProgressBar ProgressBar
		{
			get { return mProgress; }
		}

		public override Control StatusBox
		{
			get { return mStatus; }
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			// With no handler attached, the task does nothing.
			BackgroundJob?.Invoke(this, e);
		}
	}
}
