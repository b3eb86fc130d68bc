/*
 * A wizard page in the MS Word import flow where the user picks a CSS stylesheet for the new
 * project and chooses whether to keep the Word source styles. When the page becomes visible, the
 * combo box is filled with stylesheets gathered from the document being imported. A path can also
 * be added by browsing for a file. The inline-formatting checkbox is enabled only while the
 * preserve option is selected. Moving forward is blocked until the stylesheet check passes, and on
 * activation the page names the style-mapping page as the next step.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit {
	public class ImportSelectStylesDialogPage : Dialog {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button mPickSource;
        /// <summary>
        /// Holds the chosen stylesheet path, either from the collected list or from the file
        /// dialog.
        /// </summary>
        private System.Windows.Forms.ComboBox sync_attribute_Stylesheet;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Both radio buttons sit inside sync_attribute_PreserveSourceStyles and carry the Tag
        /// values "True" and "False".
        /// </summary>
        private System.Windows.Forms.RadioButton mPreserve;
        private System.Windows.Forms.GroupBox mPreserveSourceStyles;
        private System.Windows.Forms.RadioButton mDontPreserve;
        private System.Windows.Forms.CheckBox sync_attribute_ConvertInlineFormatting;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel sync_attribute_PreserveSourceStyles;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;

        public ImportSelectStylesDialogPage() {
			InitializeComponent();

            // Sets the "saveitems" property on the stylesheet combo to true.
            SetControlProperty(sync_attribute_Stylesheet, "saveitems", true);

            // Gives the source-styles panel the default value true, the same value as the preserve
            // radio button's Tag.
            SetDefaultValue(sync_attribute_PreserveSourceStyles, true);
        }

        public override void InitLocalizedStrings() {
            base.InitLocalizedStrings();

            label1.Text = S.Get(50, "Do you want to associate a stylesheet with the new project?");
            label2.Text = S.Get(146, "If you associate a stylesheet, you can map Word-styles to CSS styles.");

            mPreserve.Text = S.Get(52, "Preserve MS Word Styles");
            sync_attribute_PreserveSourceStyles.Text = S.Get(53, "Source Styles");
            sync_attribute_ConvertInlineFormatting.Text = S.Get(54, "Convert inline formatting to CSS styles");
            mDontPreserve.Text = S.Get(55, "Don't Preserve MS Word Styles");

            mPickSource.Text = S.Get(47, "Stylesheet...");
            Text = S.Get(48, "Stylesheet");

            mPreserveSourceStyles.Text = S.Get(160, "Source Styles");
        }

        protected override bool OnControlClicked(Control c) {
            // Handles only the browse button and returns true so the base handler is skipped;
            // every other control goes to the base.
            if (c == mPickSource) {
                OpenFileDialog dlg = new OpenFileDialog();

                using (dlg) {
                    // Restore and store use the same key, so the dialog keeps its state between
                    // visits. The state is stored even when the user cancels.
                    RestoreFileDialog(dlg, "ImportMsWordWizardCss");

                    // Clears the filter first so the CSS filter is the only entry.
                    dlg.Filter = "";
                    dlg.Filter += S.Get(46, "CSS Stylesheets (*.css)|*.css");
                    dlg.Multiselect = false;

                    DialogResult res = dlg.ShowDialog();

                    StoreFileDialog(dlg, "ImportMsWordWizardCss");

                    if (res == DialogResult.OK) {
                        SetControl(sync_attribute_Stylesheet, dlg.FileName);
                        RunOperation(sync_attribute_Stylesheet);
                        // Passing null refreshes the whole page, which re-applies the checkbox
                        // enabling.
                        OnUpdateUI(null);
                    }
                }

                return (true);
            }

            return (base.OnControlClicked(c));
        }

        protected override void OnDialogActivated(System.EventArgs e) {
            base.OnDialogActivated(e);

            if (WizardDialog != null) {
                WizardDialog.ParentWizard.WizardSubheading = S.Get(47, "Stylesheet...");

                // The format yields the page name "MapStylesParaMS Word".
                WizardDialog.ParentWizard.SetNextPage(string.Format("MapStylesPara{0}", "MS Word"));
            }
        }

        protected override void OnDialogInit(System.EventArgs e) {
            label2.Text = Branding.GetBrandedString(label2.Text);
            base.OnDialogInit(e);
        }

        protected override void OnDialogVisible(System.EventArgs e) {
            base.OnDialogVisible(e);

            // Fills the list only in a real run, not in preview, and only when the root dialog has
            // a document loaded. A null list leaves the combo as it is.
            if (RootDialog is IWordImportDialog wordImporter && PreviewMode == false && wordImporter.ImportDocument != null) {
                UrlList urlList = wordImporter.CollectStylesheets();

                if (urlList != null) {
                    AddList(sync_attribute_Stylesheet, urlList.ToFileSystemPathStringList(), true);
                }
            }
        }

        protected override void OnSelectedIndexChanged(Control c) {
            base.OnSelectedIndexChanged(c);
        }

        protected override void OnUpdateUI(Control c) {
            base.OnUpdateUI(c);

            // Clearing the preserve option disables the inline-formatting checkbox but leaves its
            // checked state unchanged.
            sync_attribute_ConvertInlineFormatting.Enabled = mPreserve.Checked;
        }

        protected override void OnValidateInput(CancelEventArgs e) {
            // Going back runs only the base validation. Closing the wizard skips validation
            // altogether, so neither path requires a valid stylesheet.
            if (WizardDialog != null) {
                if (WizardDialog.IsGoingBack) {
                    base.OnValidateInput(e);
                    return;
                }

                if (WizardDialog.InClosing == true) {
                    return;
                }
            }

            // A failed stylesheet check cancels the step and skips the base validation.
            if (ValidateExistingFile(sync_attribute_Stylesheet, true, S.Get(48, "Stylesheet")) == false) {
                e.Cancel = true;
                return;
            }

            base.OnValidateInput (e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }

			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.mPickSource = new System.Windows.Forms.Button();
            this.sync_attribute_Stylesheet = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.mPreserve = new System.Windows.Forms.RadioButton();
            this.mPreserveSourceStyles = new System.Windows.Forms.GroupBox();
            this.sync_attribute_PreserveSourceStyles = new System.Windows.Forms.TableLayoutPanel();
            this.sync_attribute_ConvertInlineFormatting = new System.Windows.Forms.CheckBox();
            this.mDontPreserve = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.mPreserveSourceStyles.SuspendLayout();
            this.sync_attribute_PreserveSourceStyles.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // mPickSource
            // 
            this.mPickSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mPickSource.Location = new System.Drawing.Point(352, 49);
            this.mPickSource.Name = "mPickSource";
            this.mPickSource.Size = new System.Drawing.Size(113, 22);
            this.mPickSource.TabIndex = 3;
            this.mPickSource.Text = "Stylesheet...";
            // 
            // sync_attribute_Stylesheet
            // 
            this.sync_attribute_Stylesheet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_attribute_Stylesheet.FormattingEnabled = true;
            this.sync_attribute_Stylesheet.Location = new System.Drawing.Point(5, 51);
            this.sync_attribute_Stylesheet.Margin = new System.Windows.Forms.Padding(5);
            this.sync_attribute_Stylesheet.Name = "sync_attribute_Stylesheet";
            this.sync_attribute_Stylesheet.Size = new System.Drawing.Size(339, 21);
            this.sync_attribute_Stylesheet.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this.label1, 2);
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Margin = new System.Windows.Forms.Padding(5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(290, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Do you want to associate a stylesheet with the new project?";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this.label2, 2);
            this.label2.Location = new System.Drawing.Point(5, 28);
            this.label2.Margin = new System.Windows.Forms.Padding(5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(333, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "If you associate a stylesheet, you can map Word-styles to CSS styles.";
            // 
            // mPreserve
            // 
            this.mPreserve.AutoSize = true;
            this.mPreserve.Location = new System.Drawing.Point(3, 3);
            this.mPreserve.Name = "mPreserve";
            this.mPreserve.Size = new System.Drawing.Size(146, 17);
            this.mPreserve.TabIndex = 0;
            this.mPreserve.TabStop = true;
            this.mPreserve.Tag = "True";
            this.mPreserve.Text = "Preserve MS Word Styles";
            this.mPreserve.UseVisualStyleBackColor = true;
            // 
            // mPreserveSourceStyles
            // 
            this.mPreserveSourceStyles.AutoSize = true;
            this.mPreserveSourceStyles.Controls.Add(this.sync_attribute_PreserveSourceStyles);
            this.mPreserveSourceStyles.Location = new System.Drawing.Point(3, 116);
            this.mPreserveSourceStyles.Name = "sync_attribute_PreserveSourceStyles";
            this.mPreserveSourceStyles.Padding = new System.Windows.Forms.Padding(10);
            this.mPreserveSourceStyles.Size = new System.Drawing.Size(248, 162);
            this.mPreserveSourceStyles.TabIndex = 1;
            this.mPreserveSourceStyles.TabStop = false;
            this.mPreserveSourceStyles.Text = "Source Styles";
            // 
            // sync_attribute_PreserveSourceStyles
            // 
            this.sync_attribute_PreserveSourceStyles.AutoSize = true;
            this.sync_attribute_PreserveSourceStyles.ColumnCount = 2;
            this.sync_attribute_PreserveSourceStyles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.sync_attribute_PreserveSourceStyles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sync_attribute_PreserveSourceStyles.Controls.Add(this.sync_attribute_ConvertInlineFormatting, 0, 3);
            this.sync_attribute_PreserveSourceStyles.Controls.Add(this.mPreserve, 0, 0);
            this.sync_attribute_PreserveSourceStyles.Controls.Add(this.mDontPreserve, 0, 1);
            this.sync_attribute_PreserveSourceStyles.Location = new System.Drawing.Point(13, 36);
            this.sync_attribute_PreserveSourceStyles.Name = "sync_attribute_PreserveSourceStyles";
            this.sync_attribute_PreserveSourceStyles.RowCount = 4;
            this.sync_attribute_PreserveSourceStyles.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.sync_attribute_PreserveSourceStyles.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.sync_attribute_PreserveSourceStyles.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.sync_attribute_PreserveSourceStyles.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.sync_attribute_PreserveSourceStyles.Size = new System.Drawing.Size(222, 100);
            this.sync_attribute_PreserveSourceStyles.TabIndex = 5;
            // 
            // sync_attribute_ConvertInlineFormatting
            // 
            this.sync_attribute_ConvertInlineFormatting.AutoSize = true;
            this.sync_attribute_ConvertInlineFormatting.Location = new System.Drawing.Point(3, 69);
            this.sync_attribute_ConvertInlineFormatting.Name = "sync_attribute_ConvertInlineFormatting";
            this.sync_attribute_ConvertInlineFormatting.Size = new System.Drawing.Size(204, 17);
            this.sync_attribute_ConvertInlineFormatting.TabIndex = 2;
            this.sync_attribute_ConvertInlineFormatting.Text = "Convert inline formatting to CSS styles";
            // 
            // mDontPreserve
            // 
            this.mDontPreserve.AutoSize = true;
            this.mDontPreserve.Location = new System.Drawing.Point(3, 26);
            this.mDontPreserve.Name = "mDontPreserve";
            this.mDontPreserve.Size = new System.Drawing.Size(174, 17);
            this.mDontPreserve.TabIndex = 1;
            this.mDontPreserve.TabStop = true;
            this.mDontPreserve.Tag = "False";
            this.mDontPreserve.Text = "Don\'t Preserve MS Word Styles";
            this.mDontPreserve.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.sync_attribute_Stylesheet, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.mPickSource, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(468, 77);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.mPreserveSourceStyles, 0, 2);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(478, 318);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // ImportSelectStylesDialogPage
            // 
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(502, 342);
            this.Controls.Add(this.tableLayoutPanel3);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(372, 333);
            this.Name = "ImportSelectStylesDialogPage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Stylesheet";
            this.mPreserveSourceStyles.ResumeLayout(false);
            this.mPreserveSourceStyles.PerformLayout();
            this.sync_attribute_PreserveSourceStyles.ResumeLayout(false);
            this.sync_attribute_PreserveSourceStyles.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
