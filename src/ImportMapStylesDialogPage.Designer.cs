namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    using System.Drawing;
    using System.Windows.Forms;

    using TELTATRO.AppKit;

    partial class ImportMapStylesDialogPage
    {
        private System.ComponentModel.IContainer components;
        private CustomDataGridView mTable;
        private CustomDataGridView mTargetTable;
        private GroupBox mWordPreview;
        private GroupBox mPreview;
        private Button mMap;
        private Button mUnmap;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel mRightPanel;
        private TableLayoutPanel mLeftPanel;
        private SplitContainer splitContainer1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            StringFormat tableRowIndexFormat = new StringFormat();
            StringFormat targetTableRowIndexFormat = new StringFormat();
            this.mTable = new CustomDataGridView();
            this.mTargetTable = new CustomDataGridView();
            this.mWordPreview = new GroupBox();
            this.mPreview = new GroupBox();
            this.mMap = new Button();
            this.mUnmap = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.mRightPanel = new TableLayoutPanel();
            this.mLeftPanel = new TableLayoutPanel();
            this.splitContainer1 = new SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.mTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTargetTable)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.mRightPanel.SuspendLayout();
            this.mLeftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTable
            // 
            this.mTable.AllowUserToAddRows = false;
            this.mTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mTable.AutoCommitCheckBoxes = false;
            this.mTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTable.AutoSaveSettings = true;
            this.mTable.AutoSelectOnRightClick = true;
            this.mTable.BackgroundColor = Color.White;
            this.mTable.BorderColor = Color.DarkGray;
            this.mTable.BorderStyle = BorderStyle.Fixed3D;
            this.mTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTable.DisplayRowIndeces = false;
            this.mTable.HandleClipboardCommands = true;
            this.mTable.InLoadValue = 0;
            this.mTable.KeySearchColumnIndex = 0;
            this.mTable.Language = null;
            this.mTable.ListValueColumn = null;
            this.mTable.Location = new Point(3, 3);
            this.mTable.Name = "mTable";
            this.mTable.RemoveRowsOnDelete = false;
            this.mTable.RemoveSelectedRowsOnDelete = false;
            tableRowIndexFormat.Alignment = StringAlignment.Far;
            tableRowIndexFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            tableRowIndexFormat.LineAlignment = StringAlignment.Center;
            tableRowIndexFormat.Trimming = StringTrimming.Character;
            this.mTable.RowIndexFormat = tableRowIndexFormat;
            this.mTable.RowIndexFormatRightMargin = 5;
            this.mTable.SaveColumnOrder = true;
            this.mTable.SaveUniqueColumnOrder = true;
            this.mTable.ShowColumnHeaderContextMenu = false;
            this.mTable.Size = new Size(232, 213);
            this.mTable.SupportsFind = false;
            this.mTable.SupportsReplace = false;
            this.mTable.SyncXml = false;
            this.mTable.SyncXmlChild = "Node";
            this.mTable.SyncXmlFromChildValues = false;
            this.mTable.SyncXmlRoot = "Root";
            this.mTable.TabIndex = 0;
            this.mTable.UpdateSelectedCheckBoxesInBulk = false;
            this.mTable.WithinInit = false;
            // 
            // mTargetTable
            // 
            this.mTargetTable.AllowUserToAddRows = false;
            this.mTargetTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mTargetTable.AutoCommitCheckBoxes = false;
            this.mTargetTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mTargetTable.AutoSaveSettings = true;
            this.mTargetTable.AutoSelectOnRightClick = true;
            this.mTargetTable.BackgroundColor = Color.White;
            this.mTargetTable.BorderColor = Color.DarkGray;
            this.mTargetTable.BorderStyle = BorderStyle.Fixed3D;
            this.mTargetTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mTargetTable.DisplayRowIndeces = false;
            this.mTargetTable.HandleClipboardCommands = true;
            this.mTargetTable.InLoadValue = 0;
            this.mTargetTable.KeySearchColumnIndex = 0;
            this.mTargetTable.Language = null;
            this.mTargetTable.ListValueColumn = null;
            this.mTargetTable.Location = new Point(102, 3);
            this.mTargetTable.Name = "mTargetTable";
            this.mTargetTable.RemoveRowsOnDelete = false;
            this.mTargetTable.RemoveSelectedRowsOnDelete = false;
            targetTableRowIndexFormat.Alignment = StringAlignment.Far;
            targetTableRowIndexFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            targetTableRowIndexFormat.LineAlignment = StringAlignment.Center;
            targetTableRowIndexFormat.Trimming = StringTrimming.Character;
            this.mTargetTable.RowIndexFormat = targetTableRowIndexFormat;
            this.mTargetTable.RowIndexFormatRightMargin = 5;
            this.mTargetTable.SaveColumnOrder = true;
            this.mTargetTable.SaveUniqueColumnOrder = true;
            this.mTargetTable.ShowColumnHeaderContextMenu = false;
            this.mTargetTable.Size = new Size(222, 213);
            this.mTargetTable.SupportsFind = false;
            this.mTargetTable.SupportsReplace = false;
            this.mTargetTable.SyncXml = false;
            this.mTargetTable.SyncXmlChild = "Node";
            this.mTargetTable.SyncXmlFromChildValues = false;
            this.mTargetTable.SyncXmlRoot = "Root";
            this.mTargetTable.TabIndex = 2;
            this.mTargetTable.UpdateSelectedCheckBoxesInBulk = false;
            this.mTargetTable.WithinInit = false;
            // 
            // mWordPreview
            // 
            this.mWordPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mWordPreview.AutoSize = true;
            this.mWordPreview.Location = new Point(3, 222);
            this.mWordPreview.MinimumSize = new Size(0, 60);
            this.mWordPreview.Name = "mWordPreview";
            this.mWordPreview.Size = new Size(232, 60);
            this.mWordPreview.TabIndex = 1;
            this.mWordPreview.TabStop = false;
            this.mWordPreview.Text = "Preview";
            // 
            // mPreview
            // 
            this.mPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mPreview.AutoSize = true;
            this.mPreview.Location = new Point(102, 222);
            this.mPreview.MinimumSize = new Size(0, 60);
            this.mPreview.Name = "mPreview";
            this.mPreview.Size = new Size(222, 60);
            this.mPreview.TabIndex = 3;
            this.mPreview.TabStop = false;
            this.mPreview.Text = "Preview";
            // 
            // mMap
            // 
            this.mMap.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mMap.Location = new Point(3, 81);
            this.mMap.Name = "mMap";
            this.mMap.Size = new Size(87, 22);
            this.mMap.TabIndex = 0;
            this.mMap.Text = "Map";
            // 
            // mUnmap
            // 
            this.mUnmap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mUnmap.AutoSize = true;
            this.mUnmap.Location = new Point(3, 109);
            this.mUnmap.Name = "mUnmap";
            this.mUnmap.Size = new Size(87, 23);
            this.mUnmap.TabIndex = 1;
            this.mUnmap.Text = "Unmap";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.mMap, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mUnmap, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(93, 213);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // mRightPanel
            // 
            this.mRightPanel.ColumnCount = 2;
            this.mRightPanel.ColumnStyles.Add(new ColumnStyle());
            this.mRightPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mRightPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.mRightPanel.Controls.Add(this.mPreview, 1, 1);
            this.mRightPanel.Controls.Add(this.mTargetTable, 1, 0);
            this.mRightPanel.Dock = DockStyle.Fill;
            this.mRightPanel.Location = new Point(0, 0);
            this.mRightPanel.Name = "mRightPanel";
            this.mRightPanel.RowCount = 2;
            this.mRightPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mRightPanel.RowStyles.Add(new RowStyle());
            this.mRightPanel.Size = new Size(327, 285);
            this.mRightPanel.TabIndex = 5;
            // 
            // mLeftPanel
            // 
            this.mLeftPanel.ColumnCount = 1;
            this.mLeftPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.mLeftPanel.Controls.Add(this.mWordPreview, 0, 1);
            this.mLeftPanel.Controls.Add(this.mTable, 0, 0);
            this.mLeftPanel.Dock = DockStyle.Fill;
            this.mLeftPanel.Location = new Point(0, 0);
            this.mLeftPanel.MinimumSize = new Size(224, 0);
            this.mLeftPanel.Name = "mLeftPanel";
            this.mLeftPanel.RowCount = 2;
            this.mLeftPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.mLeftPanel.RowStyles.Add(new RowStyle());
            this.mLeftPanel.Size = new Size(238, 285);
            this.mLeftPanel.TabIndex = 6;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.mLeftPanel);
            this.splitContainer1.Panel1MinSize = 224;
            this.splitContainer1.Panel2.Controls.Add(this.mRightPanel);
            this.splitContainer1.Size = new Size(569, 285);
            this.splitContainer1.SplitterDistance = 238;
            this.splitContainer1.TabIndex = 7;
            // 
            // ImportMapStylesDialogPage
            // 
            this.ClientSize = new Size(569, 285);
            this.Controls.Add(this.splitContainer1);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(546, 280);
            this.Name = "ImportMapStylesDialogPage";
            this.RightToLeft = RightToLeft.No;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Paragraph Style Mapping";
            ((System.ComponentModel.ISupportInitialize)(this.mTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTargetTable)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.mRightPanel.ResumeLayout(false);
            this.mRightPanel.PerformLayout();
            this.mLeftPanel.ResumeLayout(false);
            this.mLeftPanel.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
