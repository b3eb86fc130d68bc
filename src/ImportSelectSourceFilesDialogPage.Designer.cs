namespace TELTATRO.CatapultMsWordImportUserInterfaceKit {
	partial class ImportSelectSourceFilesDialogPage {
		// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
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
			this.sync_attribute_SourceFiles = new System.Windows.Forms.DataGridView();
			this.mUp = new System.Windows.Forms.Button();
			this.mDown = new System.Windows.Forms.Button();
			this.sync_attribute_KeepSourceLinks = new System.Windows.Forms.CheckBox();
			this.mOpenFile = new System.Windows.Forms.Button();
			this.mRemove = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.sync_attribute_SourceFiles)).BeginInit();
			this.SuspendLayout();
			// 
			// mPickSource
			// 
			this.mPickSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mPickSource.Location = new System.Drawing.Point(386, 243);
			this.mPickSource.Name = "mPickSource";
			this.mPickSource.Size = new System.Drawing.Size(116, 22);
			this.mPickSource.TabIndex = 6;
			this.mPickSource.Text = "Add Files...";
			// 
			// sync_attribute_SourceFiles
			// 
			this.sync_attribute_SourceFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_SourceFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.sync_attribute_SourceFiles.Location = new System.Drawing.Point(12, 12);
			this.sync_attribute_SourceFiles.Name = "sync_attribute_SourceFiles";
			this.sync_attribute_SourceFiles.Size = new System.Drawing.Size(490, 192);
			this.sync_attribute_SourceFiles.TabIndex = 0;
			// 
			// mUp
			// 
			this.mUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mUp.Location = new System.Drawing.Point(254, 215);
			this.mUp.Name = "mUp";
			this.mUp.Size = new System.Drawing.Size(126, 22);
			this.mUp.TabIndex = 2;
			this.mUp.Text = "Move Up";
			// 
			// mDown
			// 
			this.mDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mDown.Location = new System.Drawing.Point(254, 244);
			this.mDown.Name = "mDown";
			this.mDown.Size = new System.Drawing.Size(126, 22);
			this.mDown.TabIndex = 5;
			this.mDown.Text = "Move Down";
			// 
			// sync_attribute_KeepSourceLinks
			// 
			this.sync_attribute_KeepSourceLinks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.sync_attribute_KeepSourceLinks.AutoSize = true;
			this.sync_attribute_KeepSourceLinks.Location = new System.Drawing.Point(12, 248);
			this.sync_attribute_KeepSourceLinks.Name = "sync_attribute_KeepSourceLinks";
			this.sync_attribute_KeepSourceLinks.Size = new System.Drawing.Size(200, 17);
			this.sync_attribute_KeepSourceLinks.TabIndex = 4;
			this.sync_attribute_KeepSourceLinks.Text = "Link Generated Files To Source Files";
			this.sync_attribute_KeepSourceLinks.UseVisualStyleBackColor = true;
			// 
			// mOpenFile
			// 
			this.mOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mOpenFile.Location = new System.Drawing.Point(12, 215);
			this.mOpenFile.Name = "mOpenFile";
			this.mOpenFile.Size = new System.Drawing.Size(82, 22);
			this.mOpenFile.TabIndex = 1;
			this.mOpenFile.Text = "Open File";
			// 
			// mRemove
			// 
			this.mRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mRemove.Location = new System.Drawing.Point(386, 215);
			this.mRemove.Name = "mRemove";
			this.mRemove.Size = new System.Drawing.Size(116, 22);
			this.mRemove.TabIndex = 3;
			this.mRemove.Text = "Remove";
			// 
			// ImportSelectSourceFilesDialogPage
			// 
			this.MinimumSize = new System.Drawing.Size(487, 211);
			this.ClientSize = new System.Drawing.Size(514, 278);
			this.Controls.Add(this.mRemove);
			this.Controls.Add(this.mOpenFile);
			this.Controls.Add(this.sync_attribute_KeepSourceLinks);
			this.Controls.Add(this.mDown);
			this.Controls.Add(this.mUp);
			this.Controls.Add(this.sync_attribute_SourceFiles);
			this.Controls.Add(this.mPickSource);
			this.MinimizeBox = false;
			this.Name = "ImportSelectSourceFilesDialogPage";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Source Files";
			((System.ComponentModel.ISupportInitialize)(this.sync_attribute_SourceFiles)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button mPickSource;
		private System.Windows.Forms.DataGridView sync_attribute_SourceFiles;
		private System.Windows.Forms.Button mUp;
		private System.Windows.Forms.Button mDown;
		private System.Windows.Forms.CheckBox sync_attribute_KeepSourceLinks;
		private System.Windows.Forms.Button mOpenFile;
		private System.Windows.Forms.Button mRemove;
	}
}
