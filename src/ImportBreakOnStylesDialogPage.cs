/*
 * Lets the user pick which paragraph styles of the imported Word document go into a "'New Topic'
 * Styles" list, with a preview of the selected style. On each activation, LoadStyles fills the
 * left grid from the import document's used paragraph styles, and UpdateWordPreview renders the
 * style selected there. The Add and Remove buttons, and double clicks routed through
 * OnControlClicked, rebuild the right grid and then call RunOperation on it. GetSyncName maps that
 * grid to the "TopicStyles" attribute. OnDialogInit must run once before use, because it builds
 * the columns that Add and Remove read and the browser that the preview draws into.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultImportUserInterfaceKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public class ImportBreakOnStylesDialogPage : Dialog
    {
        /// <summary>
        /// Created in OnDialogInit rather than InitializeComponent and hosted inside the
        /// mWordPreview group box, so it stays null until that method has run.
        /// </summary>
        private CustomWebBrowser mWordBrowser;
        private System.ComponentModel.IContainer components;
        private CustomDataGridView mUsedStyles;
        private CustomDataGridView mTopicStyles;
        private System.Windows.Forms.GroupBox mWordPreview;
        private System.Windows.Forms.Button mAdd;
        private System.Windows.Forms.Button mRemove;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel mRightPanel;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel1;

        public ImportBreakOnStylesDialogPage()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The splitter between the used-styles grid and the right panel is added only when a
            // shared application instance exists; otherwise the designer layout is left as is.
            if (TELTATRO.AppKit.Application.Shared != null)
            {
                WrapInVerticalSplitter(mUsedStyles, mRightPanel);
            }
		}

        public override void InitLocalizedStrings()
        {
            base.InitLocalizedStrings();
            this.Text = S.Get(61, "New Topic Styles");
            mWordPreview.Text = S.Get(60, "Preview");
        }

        public override TELTATRO.AppKit.DialogPropertyPath GetSyncName(Control c)
        {
            // Only the topic-styles grid is mapped to a property path, the "TopicStyles"
            // attribute; every other control falls through to the base mapping.
            if (c == mTopicStyles)
            {
                return new TELTATRO.AppKit.DialogPropertyPath("attribute", "TopicStyles");
            }

            return base.GetSyncName(c);
        }

        protected override bool OnControlClicked(Control c)
        {
            // Returning true marks the click as handled here; unmatched controls go to the base
            // handler.
            if (c == mAdd)
            {
                Add();
                return true;
            }
            else if (c == mRemove)
            {
                Remove();
                return true;
            }

            return base.OnControlClicked(c);
        }

        protected override void OnDialogActivated(EventArgs e)
        {
            base.OnDialogActivated(e);

            // Outside a wizard these steps are skipped; inside one, the next page name is built by
            // string.Format, giving "OptionsMS Word".
            if (this.WizardDialog != null)
            {
                this.WizardDialog.ParentWizard.WizardSubheading = S.Get(57, "'New Topic' Styles...");
                this.WizardDialog.ParentWizard.SetNextPage(string.Format("Options{0}", "MS Word"));
            }

            // Styles are reloaded on every activation, and the preview is refreshed after it
            // because it reads the selection of the freshly filled grid.
            LoadStyles();
            UpdateWordPreview();
        }

        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);

            // Keeps init to a single run: after the first call the topic grid has a column, so a
            // later call returns before adding duplicate columns, handlers and a second browser.
            if (mTopicStyles.Columns.Count > 0)
            {
                return;
            }

            SetControlProperty(mTopicStyles, "valueList", true);
            SetControlProperty(mTopicStyles, "delimiter", "|");
            SetControlProperty(mTopicStyles, "valueColumn", "rowTag");

            mUsedStyles.AllowUserToDeleteRows = false;
            mUsedStyles.AllowUserToResizeColumns = false;
            mUsedStyles.AllowUserToAddRows = false;
            mUsedStyles.AllowUserToResizeRows = false;
            mUsedStyles.MultiSelect = true;
            mUsedStyles.RowHeadersVisible = false;
            mUsedStyles.BackgroundColor = System.Drawing.Color.White;
            // Setting the grid color to the background color hides the cell lines; the topic grid
            // does the same below.
            mUsedStyles.GridColor = mUsedStyles.BackgroundColor;
            mUsedStyles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            mUsedStyles.CellDoubleClick += new DataGridViewCellEventHandler(mUsedStyles_CellDoubleClick);

            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = "Style";
            col.HeaderText = S.Get(58, "Used Word Styles");
            col.ReadOnly = true;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            mUsedStyles.Columns.Add(col);

            mTopicStyles.AllowUserToDeleteRows = false;
            mTopicStyles.AllowUserToResizeColumns = false;
            mTopicStyles.AllowUserToAddRows = false;
            mTopicStyles.AllowUserToResizeRows = false;
            mTopicStyles.MultiSelect = true;
            mTopicStyles.RowHeadersVisible = false;
            mTopicStyles.BackgroundColor = System.Drawing.Color.White;
            mTopicStyles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            mTopicStyles.GridColor = mTopicStyles.BackgroundColor;
            mTopicStyles.CellDoubleClick += new DataGridViewCellEventHandler(mTopicStyles_CellDoubleClick);

            col = new DataGridViewTextBoxColumn();
            col.Name = "Style";
            col.HeaderText = S.Get(59, "'New Topic' Styles");
            col.ReadOnly = true;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            mTopicStyles.Columns.Add(col);

            // Each button takes image 0 of a list loaded from a bitmap resource.
            mAdd.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/MoveRight.bmp", UrlParseOptions.Plain, UriKind.RelativeOrAbsolute));
            mAdd.ImageIndex = 0;

            mRemove.ImageList = ExternalImageManager.Shared.GetImageList(new Url("resources:Images/MoveLeft.bmp", UrlParseOptions.Plain, UriKind.RelativeOrAbsolute));
            mRemove.ImageIndex = 0;

            mWordBrowser = new CustomWebBrowser();
            mWordBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            mWordBrowser.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mWordBrowser.AutoSize = true;
            mWordBrowser.MinimumSize = new System.Drawing.Size(0, 100);
            mWordPreview.Controls.Add(mWordBrowser);

        }

        private void mUsedStyles_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 means the column header was double-clicked, which is ignored; row
            // double clicks take the same path as pressing the button.
            if (e.RowIndex >= 0)
            {
                OnControlClicked(mAdd);
            }
        }

        private void mTopicStyles_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                OnControlClicked(mRemove);
            }
        }

        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
        }

        protected override void OnSelectedIndexChanged(Control c)
        {
            base.OnSelectedIndexChanged(c);
            // Only selection changes in the used-styles grid drive the preview.
            if (c == mUsedStyles)
            {
                UpdateWordPreview();
            }
        }

        protected override void OnSetPath(PropertyPath path, object val)
        {
            base.OnSetPath(path, val);
        }

        protected override void OnUpdateUI(Control c)
        {
            base.OnUpdateUI(c);

            // Each button is enabled only while its source grid has at least one selected row.
            mAdd.Enabled = mUsedStyles.SelectedRows.Count > 0;
            mRemove.Enabled = mTopicStyles.SelectedRows.Count > 0;
        }

        protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
        {
            if (this.WizardDialog != null)
            {
                if (this.WizardDialog.IsGoingBack)
                {
                    base.OnValidateInput(e);
                    return;
                }
                else
                {
                    if (this.WizardDialog.InClosing)
                    {
                        // We did not return from FinishWizard due to a cancel.
                        // Ignore any input validation. We assume the parent
                        // dialog shall take care of the input validation.

                        return;
                    }
                }
            }

            base.OnValidateInput(e);
        }

        protected void Add()
        {
            // Merges every selected left row into the current topic list, sorts it, replaces the
            // grid contents, then reselects all the styles just chosen, including any that were
            // already present.
            StringList topicStyles = GetList(mTopicStyles);
            StringList addedStyles = new StringList();

            foreach (DataGridViewRow row in mUsedStyles.SelectedRows)
            {
                string style = row.Cells["Style"].Value as string;
                addedStyles.Add(style);
                topicStyles.AddUnique(style);
            }

            topicStyles.Sort();
            AddList(mTopicStyles, topicStyles, true);
            SetSelectedListItems(mTopicStyles, addedStyles);

            // Trigger set path.
            if (RootDialog.AcceptPropertyBag != null)
            {
                RunOperation(mTopicStyles);
            }
        }

        protected void LoadStyles()
        {
            // Clearing first means a skipped or failed load leaves the grid empty rather than
            // showing stale styles.
            ClearList(mUsedStyles);

            try
            {
                if (!PreviewMode)
                {
                    // The wizard dialog is used when present, otherwise the root dialog; if the
                    // chosen one is not an IWordImportDialog, the cast throws and the catch below
                    // leaves the grid empty.
                    IWordImportDialog myDlg = this.WizardDialog == null ? (IWordImportDialog)RootDialog : (IWordImportDialog)this.WizardDialog;
                    if (myDlg.ImportDocument != null)
                    {
                        // The cast needs UsedParagraphStyles to hold a List<string>; any other
                        // type throws and is swallowed below.
                        List<string> usedStyles = (List<string>)myDlg.ImportDocument.UsedParagraphStyles;

                        usedStyles.Sort();

                        foreach (string style in usedStyles)
                        {
                            // string.Contains is ordinal and case-sensitive, so "List Paragraph"
                            // is skipped but a style named "list body" would be kept.
                            if (!style.Contains("List"))
                            {
                                AddRow(mUsedStyles, style);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected void Remove()
        {
            // Removal rebuilds the list from the unselected rows, keeping their order: for rows A,
            // B, C with B selected, the grid becomes A, C.
            StringList keptStyles = new StringList();

            foreach (DataGridViewRow row in mTopicStyles.Rows)
            {
                if (!row.Selected)
                {
                    string style = row.Cells["Style"].Value as string;
                    keptStyles.Add(style);
                }
            }

            // This runs unconditionally, unlike in Add.
            AddList(mTopicStyles, keptStyles, true);

            // Trigger set path.

            RunOperation(mTopicStyles);
        }

        protected void UpdateWordPreview()
        {
            if (!PreviewMode)
            {
                // Same dialog choice as in LoadStyles, but there is no try block here, so a
                // failing cast propagates to the caller.
                IWordImportDialog myDlg = this.WizardDialog == null ? (IWordImportDialog)RootDialog : (IWordImportDialog)this.WizardDialog;
                if (mUsedStyles.SelectedRows.Count == 0)
                {
                    // With nothing selected, a null style is passed; with several rows selected,
                    // only the first entry of SelectedRows is previewed.
                    WordPreviewHelper.UpdateParagraphWordPreview(myDlg, mWordBrowser, null);
                }
                else
                {
                    string style = mUsedStyles.SelectedRows[0].Cells[0].Value as string;

                    WordPreviewHelper.UpdateParagraphWordPreview(myDlg, mWordBrowser, style);
                }

            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
            this.mUsedStyles = new TELTATRO.AppKit.CustomDataGridView();
            this.mTopicStyles = new TELTATRO.AppKit.CustomDataGridView();
            this.mWordPreview = new System.Windows.Forms.GroupBox();
            this.mAdd = new System.Windows.Forms.Button();
            this.mRemove = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mRightPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.mUsedStyles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTopicStyles)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.mRightPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mUsedStyles
            // 
            this.mUsedStyles.AllowUserToAddRows = false;
            this.mUsedStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mUsedStyles.AutoCommitCheckBoxes = false;
            this.mUsedStyles.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mUsedStyles.AutoSaveSettings = true;
            this.mUsedStyles.AutoSelectOnRightClick = true;
            this.mUsedStyles.BackgroundColor = System.Drawing.Color.White;
            this.mUsedStyles.BorderColor = System.Drawing.Color.DarkGray;
            this.mUsedStyles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mUsedStyles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mUsedStyles.DisplayRowIndeces = false;
            this.mUsedStyles.HandleClipboardCommands = true;
            this.mUsedStyles.InLoadValue = 0;
            this.mUsedStyles.KeySearchColumnIndex = 0;
            this.mUsedStyles.Language = null;
            this.mUsedStyles.ListValueColumn = null;
            this.mUsedStyles.Location = new System.Drawing.Point(3, 3);
            this.mUsedStyles.Name = "mUsedStyles";
            this.mUsedStyles.RemoveRowsOnDelete = false;
            this.mUsedStyles.RemoveSelectedRowsOnDelete = false;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Far;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            this.mUsedStyles.RowIndexFormat = stringFormat1;
            this.mUsedStyles.RowIndexFormatRightMargin = 5;
            this.mUsedStyles.SaveColumnOrder = true;
            this.mUsedStyles.SaveUniqueColumnOrder = true;
            this.mUsedStyles.ShowColumnHeaderContextMenu = false;
            this.mUsedStyles.Size = new System.Drawing.Size(256, 240);
            this.mUsedStyles.SupportsFind = false;
            this.mUsedStyles.SupportsReplace = false;
            this.mUsedStyles.SyncXml = false;
            this.mUsedStyles.SyncXmlChild = "Node";
            this.mUsedStyles.SyncXmlFromChildValues = false;
            this.mUsedStyles.SyncXmlRoot = "Root";
            this.mUsedStyles.TabIndex = 0;
            this.mUsedStyles.UpdateSelectedCheckBoxesInBulk = false;
            this.mUsedStyles.WithinInit = false;
            // 
            // mTopicStyles
            // 
            this.mTopicStyles.AllowUserToAddRows = false;
            this.mTopicStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTopicStyles.AutoCommitCheckBoxes = false;
            this.mTopicStyles.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTopicStyles.AutoSaveSettings = true;
            this.mTopicStyles.AutoSelectOnRightClick = true;
            this.mTopicStyles.BackgroundColor = System.Drawing.Color.White;
            this.mTopicStyles.BorderColor = System.Drawing.Color.DarkGray;
            this.mTopicStyles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mTopicStyles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTopicStyles.DisplayRowIndeces = false;
            this.mTopicStyles.HandleClipboardCommands = true;
            this.mTopicStyles.InLoadValue = 0;
            this.mTopicStyles.KeySearchColumnIndex = 0;
            this.mTopicStyles.Language = null;
            this.mTopicStyles.ListValueColumn = null;
            this.mTopicStyles.Location = new System.Drawing.Point(46, 3);
            this.mTopicStyles.Name = "mTopicStyles";
            this.mTopicStyles.RemoveRowsOnDelete = false;
            this.mTopicStyles.RemoveSelectedRowsOnDelete = false;
            stringFormat2.Alignment = System.Drawing.StringAlignment.Far;
            stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
            stringFormat2.Trimming = System.Drawing.StringTrimming.Character;
            this.mTopicStyles.RowIndexFormat = stringFormat2;
            this.mTopicStyles.RowIndexFormatRightMargin = 5;
            this.mTopicStyles.SaveColumnOrder = true;
            this.mTopicStyles.SaveUniqueColumnOrder = true;
            this.mTopicStyles.ShowColumnHeaderContextMenu = false;
            this.mTopicStyles.Size = new System.Drawing.Size(249, 234);
            this.mTopicStyles.SupportsFind = false;
            this.mTopicStyles.SupportsReplace = false;
            this.mTopicStyles.SyncXml = false;
            this.mTopicStyles.SyncXmlChild = "Node";
            this.mTopicStyles.SyncXmlFromChildValues = false;
            this.mTopicStyles.SyncXmlRoot = "Root";
            this.mTopicStyles.TabIndex = 2;
            this.mTopicStyles.UpdateSelectedCheckBoxesInBulk = false;
            this.mTopicStyles.WithinInit = false;
            // 
            // mWordPreview
            // 
            this.mWordPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mWordPreview.AutoSize = true;
            this.mWordPreview.Location = new System.Drawing.Point(3, 255);
            this.mWordPreview.Name = "mWordPreview";
            this.mWordPreview.Size = new System.Drawing.Size(563, 19);
            this.mWordPreview.TabIndex = 2;
            this.mWordPreview.TabStop = false;
            this.mWordPreview.Text = "Preview";
            // 
            // mAdd
            // 
            this.mAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mAdd.Location = new System.Drawing.Point(3, 91);
            this.mAdd.Name = "mAdd";
            this.mAdd.Size = new System.Drawing.Size(31, 23);
            this.mAdd.TabIndex = 0;
            this.mAdd.UseVisualStyleBackColor = true;
            // 
            // mRemove
            // 
            this.mRemove.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mRemove.Location = new System.Drawing.Point(3, 120);
            this.mRemove.Name = "mRemove";
            this.mRemove.Size = new System.Drawing.Size(31, 23);
            this.mRemove.TabIndex = 1;
            this.mRemove.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.mRemove, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.mAdd, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(37, 234);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // mRightPanel
            // 
            this.mRightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mRightPanel.ColumnCount = 2;
            this.mRightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.mRightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRightPanel.Controls.Add(this.mTopicStyles, 1, 0);
            this.mRightPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.mRightPanel.Location = new System.Drawing.Point(262, 3);
            this.mRightPanel.Name = "mRightPanel";
            this.mRightPanel.RowCount = 1;
            this.mRightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mRightPanel.Size = new System.Drawing.Size(298, 240);
            this.mRightPanel.TabIndex = 4;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.mWordPreview, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(569, 277);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mUsedStyles);
            this.panel1.Controls.Add(this.mRightPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 246);
            this.panel1.TabIndex = 6;
            // 
            // ImportBreakOnStylesDialogPage
            // 
            this.ClientSize = new System.Drawing.Size(569, 277);
            this.Controls.Add(this.tableLayoutPanel2);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(404, 280);
            this.Name = "ImportBreakOnStylesDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "New Topic Styles";
            ((System.ComponentModel.ISupportInitialize)(this.mUsedStyles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTopicStyles)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.mRightPanel.ResumeLayout(false);
            this.mRightPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
