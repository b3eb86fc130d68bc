/*
 * Lays out the import options as rows of a two-column table: a check box on the left and, on the
 * right, either the text box it switches on or an empty label. The file-name length row has a
 * plain label instead. Every control is named "sync_attribute_" plus its key. InitLocalizedStrings
 * sets the captions, activation sets the wizard subheading and next page, and OnUpdateUI enables
 * each value box only while its check box is ticked.
 */
using System;
using System.Windows.Forms;

using TELTATRO.AppKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit {
	/// <summary>
	/// Wizard page for the import options that no other page holds: topic size and continued links,
	/// file names, tables, page layouts, equations and re-import. Each control is synced with the
	/// property bag entry of its name, which ImportWizardDialog seeds and writes to the import file.
	/// </summary>
	public class ImportOptionsDialogPage : Dialog {
		/// <summary>
		/// Two columns: the first is sized to its content and the second takes the rest. Controls
		/// fill the cells left to right, so every row must add exactly two controls to keep the
		/// check boxes in the left column.
		/// </summary>
		private TableLayoutPanel mTable;
		private CheckBox sync_attribute_UseFirstHeadingAsTopicTitle;
		private CheckBox sync_attribute_UseMinCharLimit;
		private TextBox sync_attribute_MinCharLimit;
		private CheckBox sync_attribute_UseMaxCharLimit;
		private TextBox sync_attribute_MaxCharLimit;
		private CheckBox sync_attribute_AddContinuedLinks;
		private TextBox sync_attribute_ContinuedLinkFormat;
		private CheckBox sync_attribute_AddContinuedFromLinks;
		private TextBox sync_attribute_ContinuedFromLinkFormat;
		private Label mFilenameLengthLabel;
		private TextBox sync_attribute_FilenameLength;
		private CheckBox sync_attribute_UseHeaderRows;
		private CheckBox sync_attribute_AutoFitTables;
		private CheckBox sync_attribute_GeneratePageLayouts;
		private CheckBox sync_attribute_ConvertEquations;
		private CheckBox sync_attribute_AutoSync;

		public ImportOptionsDialogPage() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			mTable = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(12) };
			mTable.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			mTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			sync_attribute_UseFirstHeadingAsTopicTitle = AddCheckBox("UseFirstHeadingAsTopicTitle", null);
			sync_attribute_UseMinCharLimit = AddCheckBox("UseMinCharLimit", sync_attribute_MinCharLimit = NewTextBox("MinCharLimit"));
			sync_attribute_UseMaxCharLimit = AddCheckBox("UseMaxCharLimit", sync_attribute_MaxCharLimit = NewTextBox("MaxCharLimit"));
			sync_attribute_AddContinuedLinks = AddCheckBox("AddContinuedLinks", sync_attribute_ContinuedLinkFormat = NewTextBox("ContinuedLinkFormat"));
			sync_attribute_AddContinuedFromLinks = AddCheckBox("AddContinuedFromLinks", sync_attribute_ContinuedFromLinkFormat = NewTextBox("ContinuedFromLinkFormat"));
			mFilenameLengthLabel = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
			mTable.Controls.Add(mFilenameLengthLabel);
			mTable.Controls.Add(sync_attribute_FilenameLength = NewTextBox("FilenameLength"));
			sync_attribute_UseHeaderRows = AddCheckBox("UseHeaderRows", null);
			sync_attribute_AutoFitTables = AddCheckBox("AutoFitTables", null);
			sync_attribute_GeneratePageLayouts = AddCheckBox("GeneratePageLayouts", null);
			sync_attribute_ConvertEquations = AddCheckBox("ConvertEquations", null);
			sync_attribute_AutoSync = AddCheckBox("AutoSync", null);
			ClientSize = new System.Drawing.Size(502, 367);
			Controls.Add(mTable);
			Name = "ImportOptionsDialogPage";
		}

		/// <summary>
		/// The name is the key after the "sync_attribute_" prefix, the same form AddCheckBox gives
		/// check boxes.
		/// </summary>
		private TextBox NewTextBox(string key) {
			return new TextBox { Name = "sync_attribute_" + key, Dock = DockStyle.Fill };
		}

		/// <summary>
		/// Adds a row: the check box and, beside it, the value it switches on.
		/// </summary>
		private CheckBox AddCheckBox(string key, Control value) {
			CheckBox box = new CheckBox { Name = "sync_attribute_" + key, AutoSize = true };
			mTable.Controls.Add(box);
			// A null value still fills the right cell with an empty label, so the next check box
			// starts a new row.
			mTable.Controls.Add(value ?? new Label());
			return box;
		}

		public override void InitLocalizedStrings() {
			base.InitLocalizedStrings();

			sync_attribute_UseFirstHeadingAsTopicTitle.Text = WordWizardStrings.AutoSetTopicTitle;
			sync_attribute_UseMinCharLimit.Text = WordWizardStrings.AvoidEmptyTopicsThreshold;
			sync_attribute_UseMaxCharLimit.Text = WordWizardStrings.SplitLongTopicsThreshold;
			sync_attribute_AddContinuedLinks.Text = WordWizardStrings.AddContinuedLinks;
			sync_attribute_AddContinuedFromLinks.Text = WordWizardStrings.AddContinuedFromLinks;
			mFilenameLengthLabel.Text = S.Get(241, "Maximum topic file name length:");
			sync_attribute_UseHeaderRows.Text = WordWizardStrings.SetFirstRowOfEachTableAsHeaderRow;
			sync_attribute_AutoFitTables.Text = WordWizardStrings.ConvertAllTablesToAutoFitToContents;
			sync_attribute_GeneratePageLayouts.Text = WordWizardStrings.CreatePageLayoutForEachHeaderFooter;
			sync_attribute_ConvertEquations.Text = S.Get(242, "Convert equations");
			sync_attribute_AutoSync.Text = S.Get(243, "Automatically re-import the source documents");
			Text = S.Get(244, "Options");
		}

		protected override void OnDialogActivated(EventArgs e) {
			base.OnDialogActivated(e);

			// Only when the page runs inside a wizard does it set the subheading and point Next at
			// the page named "SelectStylesheetMS Word".
			if (WizardDialog != null) {
				WizardDialog.ParentWizard.WizardSubheading = S.Get(245, "Import options...");
				WizardDialog.ParentWizard.SetNextPage("SelectStylesheetMS Word");
			}
		}

		protected override void OnUpdateUI(Control c) {
			base.OnUpdateUI(c);

			// A value is editable only while the option it belongs to is on.
			sync_attribute_MinCharLimit.Enabled = sync_attribute_UseMinCharLimit.Checked;
			sync_attribute_MaxCharLimit.Enabled = sync_attribute_UseMaxCharLimit.Checked;
			sync_attribute_ContinuedLinkFormat.Enabled = sync_attribute_AddContinuedLinks.Checked;
			sync_attribute_ContinuedFromLinkFormat.Enabled = sync_attribute_AddContinuedFromLinks.Checked;
		}
	}
}
