using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A wizard: shows one named page at a time with Back, Next, Finish and Cancel, either running its
	/// own pages (AddPage) or hosting the pages of an IWizard.
	/// </summary>
	public class WizardDialog : Dialog
	{
		private readonly List<KeyValuePair<string, Dialog>> mPages = new List<KeyValuePair<string, Dialog>>();
		private readonly Stack<string> mHistory = new Stack<string>();
		private readonly Label mHeading = new Label { AutoSize = true, Font = new Font(SystemFonts.DialogFont, FontStyle.Bold), Padding = new Padding(8, 8, 8, 2) };
		private readonly Label mSubheading = new Label { AutoSize = true, Padding = new Padding(16, 2, 8, 8) };
		private readonly Panel mPageHost = new Panel { Dock = DockStyle.Fill };
		private readonly Button mBack = new Button { Text = "< Back", AutoSize = true };
		private readonly Button mNext = new Button { Text = "Next >", AutoSize = true };
		private readonly Button mFinish = new Button { Text = "Finish", AutoSize = true };
		private readonly Button mCancel = new Button { Text = "Cancel", AutoSize = true };
		private readonly IWizard mWizard;
		private string mCurrentName;
		private Dialog mCurrentPage;
		private string mNextPage;
		private bool mNextPageSet;
		private bool mFinishing;
		private string mFinishAction;

		public WizardDialog()
		{
			FlowLayoutPanel header = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, BackColor = SystemColors.Window };
			header.Controls.Add(mHeading);
			header.Controls.Add(mSubheading);
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
			buttons.Controls.AddRange(new Control[] { mCancel, mFinish, mNext, mBack });
			Controls.Add(mPageHost);
			Controls.Add(buttons);
			Controls.Add(header);
			CancelButton = mCancel;
			ClientSize = new Size(600, 450);
		}

		/// <summary>A wizard dialog hosting the pages of an IWizard.</summary>
		public WizardDialog(IWizard wizard)
			: this()
		{
			mWizard = wizard;
			wizard.ParentWizard = this;
			foreach (Dialog page in wizard.Pages)
			{
				AddPage(page, page.Name);
			}
			wizard.CanFinishChanged += delegate { mFinish.Enabled = wizard.CanFinish; };
		}

		#region Properties

		/// <summary>The wizard owning header and navigation: the outer one when nested, else this.</summary>
		public WizardDialog ParentWizard
		{
			get { return WizardDialog != null ? WizardDialog.ParentWizard : this; }
		}

		public IWizard Wizard
		{
			get { return mWizard; }
		}

		public string WizardHeading
		{
			get { return mHeading.Text; }
			set { mHeading.Text = value; }
		}

		public string WizardSubheading
		{
			get { return mSubheading.Text; }
			set { mSubheading.Text = value; }
		}

		/// <summary>Caption of the Finish button (e.g. "Import"); null gives "Finish".</summary>
		public string FinishAction
		{
			get { return mFinishAction; }
			set
			{
				mFinishAction = value;
				mFinish.Text = string.IsNullOrEmpty(value) ? "Finish" : value;
			}
		}

		public Button FinishButton
		{
			get { return mFinish; }
		}

		/// <summary>True while Back is processed.</summary>
		public bool IsGoingBack { get; private set; }

		/// <summary>True while Finish is processed.</summary>
		public bool InClosing { get; private set; }

		internal override IEnumerable<Dialog> ChildDialogs
		{
			get { return mPages.Select(p => p.Value); }
		}

		#endregion

		#region Pages

		public void AddPage(Dialog page, string name)
		{
			page.mHost = this;
			page.TopLevel = false;
			page.FormBorderStyle = FormBorderStyle.None;
			page.SizeGripStyle = SizeGripStyle.Hide;
			page.Visible = false;
			Size size = page.Size;
			page.MinimumSize = Size.Empty;
			page.Dock = DockStyle.Fill;
			mPageHost.Controls.Add(page);
			mPages.Add(new KeyValuePair<string, Dialog>(name, page));
			// The wizard grows to fit its largest page.
			Size chrome = ClientSize - mPageHost.Size;
			ClientSize = new Size(Math.Max(ClientSize.Width, size.Width + chrome.Width), Math.Max(ClientSize.Height, size.Height + chrome.Height));
		}

		public Dialog FindPage(string name)
		{
			return mPages.FirstOrDefault(p => p.Key == name).Value;
		}

		/// <summary>Makes the named page current: initialized the first time, then activated.</summary>
		public void SelectPage(string name)
		{
			Dialog page = FindPage(name);
			if (page == null)
			{
				return;
			}
			if (mCurrentPage != null && mCurrentPage != page)
			{
				mCurrentPage.Visible = false;
			}
			mCurrentName = name;
			mCurrentPage = page;
			mNextPageSet = false;
			page.InitDialog();
			page.Visible = true;
			page.BringToFront();
			page.ActivatePage();
			mFinish.Enabled = mWizard == null || mWizard.CanFinish;
			UpdateButtons();
		}

		/// <summary>The target of Next for the current page ("shared by all pages"); null makes it the last page.</summary>
		public void SetNextPage(string pageName)
		{
			mNextPage = pageName;
			mNextPageSet = true;
			UpdateButtons();
		}

		/// <summary>The page after currentPage: the SetNextPage target, else the next one added.</summary>
		public virtual string GetNextPage(string currentPage)
		{
			if (mNextPageSet)
			{
				return mNextPage;
			}
			int index = mPages.FindIndex(p => p.Key == currentPage);
			return index >= 0 && index + 1 < mPages.Count ? mPages[index + 1].Key : null;
		}

		private void UpdateButtons()
		{
			mBack.Enabled = mHistory.Count > 0;
			string next = mCurrentName == null ? null : GetNextPage(mCurrentName);
			mNext.Enabled = next != null && FindPage(next) != null;
		}

		public override IResponder GetFirstResponder()
		{
			return (IResponder)mCurrentPage ?? this;
		}

		#endregion

		#region Navigation

		protected virtual void OnBeforeGoBack(EventArgs e)
		{
		}

		/// <summary>Called when Finish is pressed after validation; true closes the wizard with OK.</summary>
		protected virtual bool OnFinish()
		{
			return true;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Shows the first page unless OnDialogInit chose one (e.g. to skip the first page).
			if (mCurrentPage == null && mPages.Count > 0)
			{
				SelectPage(mWizard != null ? mWizard.GetFirstPage() : mPages[0].Key);
			}
		}

		protected override bool OnControlClicked(Control c)
		{
			if (c == mNext)
			{
				GoNext();
			}
			else if (c == mBack)
			{
				GoBack();
			}
			else if (c == mFinish)
			{
				GoFinish();
			}
			else if (c == mCancel)
			{
				CloseDialog(DialogResult.Cancel);
			}
			else
			{
				return base.OnControlClicked(c);
			}
			return true;
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
			UpdateButtons();
			if (mWizard != null)
			{
				mWizard.UpdateUI(c);
			}
		}

		private void GoNext()
		{
			CancelEventArgs e = new CancelEventArgs();
			mCurrentPage.ValidatePage(e);
			string next = e.Cancel ? null : GetNextPage(mCurrentName);
			if (next != null && FindPage(next) != null)
			{
				mHistory.Push(mCurrentName);
				SelectPage(next);
			}
		}

		private void GoBack()
		{
			IsGoingBack = true;
			CancelEventArgs e = new CancelEventArgs();
			try
			{
				OnBeforeGoBack(EventArgs.Empty);
				mCurrentPage.ValidatePage(e);
			}
			finally
			{
				IsGoingBack = false;
			}
			if (!e.Cancel && mHistory.Count > 0)
			{
				SelectPage(mHistory.Pop());
			}
		}

		private async void GoFinish()
		{
			InClosing = true;
			try
			{
				CancelEventArgs e = new CancelEventArgs();
				mCurrentPage?.ValidatePage(e);
				if (e.Cancel)
				{
					return;
				}
				// The pages skip their checks while closing: accept every page's values here.
				if (AcceptPropertyBag != null)
				{
					foreach (Dialog page in ChildDialogs.Where(p => p.mInitialized))
					{
						page.SaveToPropertyBag(AcceptPropertyBag);
					}
				}
				if (mWizard != null)
				{
					// The hosted wizard closes this dialog itself when its finish succeeds.
					mFinishing = true;
					mFinish.Enabled = false;
					try
					{
						await mWizard.RunFinishAsync(this);
					}
					finally
					{
						mFinishing = false;
						if (!IsDisposed)
						{
							mFinish.Enabled = mWizard.CanFinish;
						}
					}
				}
				else if (OnFinish())
				{
					CloseDialog(DialogResult.OK);
				}
			}
			finally
			{
				InClosing = false;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (mFinishing)
			{
				DialogResult = DialogResult.OK;
			}
			base.OnFormClosing(e);
			if (!e.Cancel && DialogResult != DialogResult.OK && mWizard != null)
			{
				mWizard.RunCancel();
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (mWizard != null)
			{
				mWizard.CleanUp();
			}
			base.OnFormClosed(e);
		}

		#endregion
	}
}
