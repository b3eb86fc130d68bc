/*
 * Converts a list of Word source files into WordML XML on a background thread while showing
 * progress, then hands the results to the controller to collect the styles used. Callers set Urls,
 * TempUrl and Controller before the task starts. Scan fills OutUrls in input order and stops at
 * the first bad document, setting Failed. When the thread ends, success closes the dialog with OK,
 * while abort or failure leaves it open with a log line and the cancel button turned into a close
 * button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
	public class SaveAsXmlProgressDialog : Dialog
	{
		private System.Windows.Forms.ProgressBar mProgress;
        private System.Windows.Forms.Button mCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label mCurrent;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Loaded when the dialog is created, honoring the Office/DontUseWord registry flag; Scan
        /// uses it for every conversion and quits it at the end.
        /// </summary>
        private IMsWordWrapper mWordWrapper = AppComponentLoader.TryLoadMsWordWrapper(Registry.Shared.GetBool("Office/DontUseWord", false));

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Filled by Scan: an XML file for each Word source, tagged with the file actually opened,
		/// and every other file passed through as is.
		/// </summary>
		private UrlList mOutUrls;
		private IUrl mTempUrl;
		private IUrlList mUrls;
		private ImporterController mController;

		public ImporterController Controller
		{
			set { mController = value; }
			get { return mController; }
		}

		public UrlList OutUrls
		{
			set { mOutUrls = value; }
			get { return mOutUrls; }
		}

		public IUrl TempUrl
		{
			set { mTempUrl = value; }
			get { return mTempUrl; }
		}

		public IUrlList Urls
		{
			set { mUrls = value; }
			get { return mUrls; }
		}

		public override ProgressBar ProgressBar
		{
			get
			{
				return mProgress;
			}
		}

		public override Control StatusBox
		{
			get
			{
				return mCurrent;
			}
		}

		/// <summary>
		/// EnableBackgroundThread makes the base dialog run the work in OnDoBackgroundThreadTask,
		/// which calls Scan.
		/// </summary>
		public SaveAsXmlProgressDialog()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			DelayVisibility = true;
			EnableBackgroundThread = true;
		}

		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();
			label1.Text = S.Get(88, "Current File:");
			mCurrent.Text = S.Get(88, "Current File:");
			Text = S.Get(90, "Scanning Source Documents");
			mCancel.Text = SharedStrings.DialogCancel;
		}

		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			MakeCancelButtonCloseButton();
			// SetProgress(0, 0) empties the bar before the outcome is reported.
			SetProgress(0, 0);

			if (Aborted)
			{
				Log("Output", S.Get(81, "Aborted."));
				EnableCancelButton(true);
			}
			else if (Failed)
			{
				Log("Output", S.Get(82, "Scanning Word documents failed."));
			}
			else
			{
				CloseDialog(DialogResult.OK);
			}
		}

		protected override bool OnControlClicked(Control c)
		{
			return base.OnControlClicked(c);
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			Scan();
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
		}

		/// <summary>
		/// With runWithoutUI, errors go to the execution log instead of message boxes. Both
		/// progress counters advance once per file, including reused and non-Word files. A Word
		/// file whose XML already exists and is newer than the source is reused without opening
		/// Word. Otherwise it is converted. A missing source, a conversion exception, no output, or
		/// a root element other than w:wordDocument each report an error, set Failed and end the
		/// loop.
		/// </summary>
		public void Scan(bool runWithoutUI = false)
		{
			SetProgress(0, mUrls.Count);
			ExecContext.SetProgress2(0, mUrls.Count);
			mOutUrls = new UrlList();

			foreach (Url url in mUrls)
			{
				IUrl sourceUrl = url;
				ExecContext.SetStatus(sourceUrl.ToUIString());
				ExecContext.LogStandard(S.Get(83, "Scanning {0}..."), sourceUrl.Name);

				if (FileSystem.Shared.IsSharePointUrl(url))
				{
					IUrl newSource = Url.GenerateTemporary(mTempUrl, "MCSP", url.Extension);
					FileSystem.Shared.CopyFile(url, newSource);
					sourceUrl = newSource;	// sharepoint docs require a local temp copy before the document can safely be
					// opened in word
				}

				if (sourceUrl.HasExtensionIn("docx;doc;rtf"))
				{
					// The XML file goes into the temporary folder with the source's name and an
					// .xml extension, for example Guide.docx becomes Guide.xml. Tag keeps the
					// source for later steps.
					Url outUrl = mTempUrl.AddFile(sourceUrl.Name).ToUrl();
					outUrl.Extension = "xml";
					outUrl.Tag = sourceUrl;
					mOutUrls.Add(outUrl);

					// For example, if Guide.xml was written after Guide.docx last changed,
					// conversion is skipped, and continue avoids the second progress increment
					// below.
					if (outUrl.DoesFileExist() && outUrl.GetLastWriteTime() > sourceUrl.GetLastWriteTime())
					{
						IncProgress(1);
						ExecContext.IncProgress2(1);
						continue;
					}
					else
					{
						if (!sourceUrl.DoesFileExist())
						{
							string mes = string.Format(S.Get(51, "Missing MS Word document.\n\n{0}"), sourceUrl.ToFileSystemPath());

							if (runWithoutUI) {
								ExecContext.LogException(mes);
							} else {
								UA.ReportException(mes);
							}
							Failed = true;
							break;
						}
						try
						{
							mWordWrapper.SaveAsXml(sourceUrl, outUrl);
						}
						catch (System.Exception)
						{
							string mes = string.Format(S.Get(84, "Error converting the following document:\n{0}\n\nThe document can not be imported to Flare unless Microsoft Word can save the file in XML format."), sourceUrl.ToFileSystemPath());

							if (runWithoutUI) {
								ExecContext.LogException(mes);
							} else {
								UA.ReportException(mes);
							}
							Failed = true;
							// A partial output is deleted so that a later scan does not reuse it
							// as up to date.
							if (outUrl.DoesFileExist())
							{
								FileSystem.Shared.DeleteFile(outUrl);
							}
							break;
						}

						if (!outUrl.DoesFileExist())
						{
							string mes = string.Format(S.Get(85, "Not a valid MS Word document.\n\n{0}"), sourceUrl.ToFileSystemPath());

							if (runWithoutUI) {
								ExecContext.LogException(mes);
							} else {
								UA.ReportException(mes);
							}
							Failed = true;
							break;
						}

						XmlDocument doc = new XmlDocument();
						// With a null XmlResolver the load does not fetch external resources named
						// in the file.
						doc.XmlResolver = null;
						doc.Load(outUrl.ToFileSystemPath());

						if (doc.DocumentElement.Name != "w:wordDocument")
						{
							string mes = string.Format(S.Get(85, "Not a valid MS Word document.\n\n{0}"), sourceUrl.ToFileSystemPath());

							if (runWithoutUI) {
								ExecContext.LogException(mes);
							} else {
								UA.ReportException(mes);
							}
							Failed = true;
							// The invalid output is deleted so that a later scan does not reuse it
							// as up to date.
							FileSystem.Shared.DeleteFile(outUrl);
							break;
						}

						// Checked after each converted file, so an abort takes effect between
						// documents; reused files skip this check.
						ExecContext.ThrowOnAborted();
					}
				}
				else
				{
					mOutUrls.Add(sourceUrl.ToUrl());
				}
				IncProgress(1);
				ExecContext.IncProgress2(1);
			}

			// Runs whether the loop ends normally or by break. Style collection below runs only if
			// no file failed.
			mWordWrapper.Quit(false);
			SetProgress(-1, -1);

			if (!Failed)
			{
				string status = S.Get(106, "Collecting Word styles. This may take several minutes...");
				ExecContext.SetStatus(status);
				ExecContext.LogStandard(status);
				mController.CollectUsedData(mOutUrls);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mProgress = new System.Windows.Forms.ProgressBar();
            this.mCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.mCurrent = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mProgress
            // 
            this.mProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mProgress.Location = new System.Drawing.Point(13, 13);
            this.mProgress.Name = "mProgress";
            this.mProgress.Size = new System.Drawing.Size(502, 11);
            this.mProgress.TabIndex = 7;
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(436, 54);
            this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(79, 23);
            this.mCancel.TabIndex = 9;
            this.mCancel.Text = "Cancel";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Current File:";
            // 
            // mCurrent
            // 
            this.mCurrent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mCurrent.Location = new System.Drawing.Point(72, 3);
            this.mCurrent.Margin = new System.Windows.Forms.Padding(3);
            this.mCurrent.Name = "mCurrent";
            this.mCurrent.Size = new System.Drawing.Size(433, 13);
            this.mCurrent.TabIndex = 11;
            this.mCurrent.Text = "Current File:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mCurrent, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 27);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(508, 19);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.mProgress, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.mCancel, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Padding = new System.Windows.Forms.Padding(10);
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(528, 88);
            this.tableLayoutPanel2.TabIndex = 13;
            // 
            // SaveAsXmlProgressDialog
            // 
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(528, 88);
            this.Controls.Add(this.tableLayoutPanel2);
            this.MinimumSize = new System.Drawing.Size(536, 122);
            this.Name = "SaveAsXmlProgressDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Scanning Source Documents";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
	}
}
