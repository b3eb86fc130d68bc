/*
 * Provides the wizard page where the user builds an ordered list of Word source files in a grid
 * and can add, remove, reorder and open them. Each row keeps the file's full URL string in its Tag
 * and a display form in the SourceFile cell; every list operation reads the Tags back, builds a
 * UrlList and reloads the grid. After each change the grid is passed to RunOperation when the root
 * dialog has an AcceptPropertyBag, and OnUpdateUI then enables the buttons. On leaving forward,
 * the page checks every path, saves the list to the root property bag and asks the root dialog (as
 * IWordImportDialog) to scan the files.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;
using TELTATRO.FileBrowserKit;
using TELTATRO.SharePointKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit {
	public partial class ImportSelectSourceFilesDialogPage : Dialog {
		public ImportSelectSourceFilesDialogPage() {
			InitializeComponent();
		}
		public ImportSelectSourceFilesDialogPage(string importType) : this() {
		}
		/// <summary>
		/// Replaces the designer texts with localized strings, using the designer text as the
		/// fallback.
		/// </summary>
		public override void InitLocalizedStrings() {
			base.InitLocalizedStrings();

			mPickSource.Text = S.Get(113, "Add Files...");
			mUp.Text = S.Get(114, "Move Up");
			mDown.Text = S.Get(115, "Move Down");
			sync_attribute_KeepSourceLinks.Text = S.Get(116, "Link Generated Files To Source Files");
			mOpenFile.Text = S.Get(117, "Open File");
			Text = S.Get(119, "Source Files");
		}
		/// <summary>
		/// New files go right after the last selected row, or at the end when nothing is selected.
		/// For example, with three rows and row 1 selected, two new files land at indices 2 and 3.
		/// A file whose URL already appears in the grid is skipped, and the user is told about it.
		/// </summary>
		protected void AddFiles(string[] files) {
			int pos = sync_attribute_SourceFiles.Rows.Count;
			if(sync_attribute_SourceFiles.SelectedRows.Count > 0) {
				pos = GetLastSelectedRowIndex(sync_attribute_SourceFiles);
				pos++;
			}
			UrlList listedFiles = new UrlList(GetList(sync_attribute_SourceFiles));
			foreach(string sourceFile in files) {
				Url url = new Url(sourceFile);
				if(listedFiles.IndexOf(url) == -1) {
					InsertFile(pos, url);
					pos++;
				} else {
					UA.Format(S.Get(104, "{0}:\n\nThis file is already in the list."), url.ToUIString());
					UA.ConfirmOK();
				}
			}
			if(RootDialog.AcceptPropertyBag != null) {
				RunOperation(sync_attribute_SourceFiles);
			}
		}
		/// <summary>
		/// Index equal to the row count appends a row; any smaller index inserts in front of the
		/// existing row. The Tag gets the full URL string that the other list methods parse back,
		/// and the cell gets the display form.
		/// </summary>
		protected void InsertFile(int index, Url url) {
			InSetControl++;
			DataGridViewRow row;
			if(index == sync_attribute_SourceFiles.Rows.Count) {
				int rowIndex = sync_attribute_SourceFiles.Rows.Add();
				row = sync_attribute_SourceFiles.Rows[rowIndex];
			} else {
				sync_attribute_SourceFiles.Rows.Insert(index, 1);
				row = sync_attribute_SourceFiles.Rows[index];
			}
			row.Cells["SourceFile"].Value = url.ToUIString();
			row.Tag = url.ToString();
			InSetControl--;
		}
		/// <summary>
		/// Rebuilds the list as the unselected rows, with the selected rows inserted as one block
		/// in their original order, then reselects them.
		/// </summary>
		protected void MoveDown() {
			int pos = GetLastSelectedRowIndex(sync_attribute_SourceFiles);
			// One place after the last selected row, counted among the rows that stay.
			pos += 2 - sync_attribute_SourceFiles.SelectedRows.Count;

			UrlList sel = new UrlList();
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index)) {
				sel.Add(new Url(row.Tag.ToString()));
			}

			UrlList files = new UrlList();
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.Rows) {
				if(!row.Selected) {
					files.Add(new Url(row.Tag.ToString()));
				}
			}
			pos = Math.Min(pos, files.Count);
			foreach(Url url in sel) {
				files.Insert(pos, url);
				pos++;
			}

			AddList(sync_attribute_SourceFiles, files.ToStringList(), true);
			SelectList(sel);

			if(RootDialog.AcceptPropertyBag != null) {
				RunOperation(sync_attribute_SourceFiles);
			}

			OnUpdateUI(null);
		}
		/// <summary>
		/// Mirror of MoveDown: the selected block is reinserted one place before the first selected
		/// row.
		/// </summary>
		protected void MoveUp() {
			int pos = GetFirstSelectedRowIndex(sync_attribute_SourceFiles);
			// Example: rows A B C D E with C and D selected gives pos 1; the remaining list A B E
			// becomes A C D B E. Math.Max below clamps to 0 when row 0 is selected.
			pos--;

			UrlList sel = new UrlList();
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index)) {
				sel.Add(new Url(row.Tag.ToString()));
			}

			UrlList files = new UrlList();
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.Rows) {
				if(!row.Selected) {
					files.Add(new Url(row.Tag.ToString()));
				}
			}
			pos = Math.Max(pos, 0);
			foreach(Url url in sel) {
				files.Insert(pos, url);
				pos++;
			}

			AddList(sync_attribute_SourceFiles, files.ToStringList(), true);
			SelectList(sel);

			if(RootDialog.AcceptPropertyBag != null) {
				RunOperation(sync_attribute_SourceFiles);
			}

			OnUpdateUI(null);
		}
		/// <summary>
		/// Reloads the grid with only the unselected rows, which removes every selected row at
		/// once.
		/// </summary>
		protected void DeleteFiles() {
			int pos = sync_attribute_SourceFiles.SelectedRows[0].Index;
			pos--;

			UrlList files = new UrlList();
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.Rows) {
				if(!row.Selected) {
					files.Add(new Url(row.Tag.ToString()));
				}
			}
			pos = Math.Max(pos, 0);

			AddList(sync_attribute_SourceFiles, files.ToStringList(), true);

			if(RootDialog.AcceptPropertyBag != null) {
				RunOperation(sync_attribute_SourceFiles);
			}

			OnUpdateUI(null);
		}

		/// <summary>
		/// Sets the grid selection so that exactly the rows whose Tag URL is in sel are selected;
		/// MoveUp and MoveDown use it to keep the moved rows selected after the reload.
		/// </summary>
		protected void SelectList(UrlList sel) {
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.Rows) {
				Url url = new Url(row.Tag.ToString());
				if(sel.IndexOf(url) >= 0) {
					row.Selected = true;
				} else {
					row.Selected = false;
				}
			}
		}
		/// <summary>
		/// Hands each selected row's file to FileSystem.Shared.SendFile with the "default"
		/// argument, skipping files that no longer exist.
		/// </summary>
		protected void OpenFiles() {
			foreach(DataGridViewRow row in sync_attribute_SourceFiles.SelectedRows) {
                Url url = new Url(row.Tag.ToString());
				if((url != null) && (url.DoesFileExist())) {
                    FileSystem.Shared.SendFile("default", url);
				}
			}
		}
		/// <summary>
		/// Builds a row from a stored value: the Tag holds the full URL string, and the Status cell
		/// is filled only when the file does not exist.
		/// </summary>
		public override void OnAddDataGridRow(DataGridView view, object value, string ui) {
			Url filePath = new Url(value.ToString());

			int index = view.Rows.Add();
			DataGridViewRow row = view.Rows[index];
			row.Tag = filePath.ToString();

			DataGridViewCell fileCell = row.Cells["SourceFile"];
			fileCell.Value = filePath.ToUIString();

			DataGridViewCell statusCell = row.Cells["Status"];
			if(!filePath.DoesFileExist() ) {
				statusCell.Value = S.Get(105, "Missing file");
			}
		}
		/// <summary>
		/// Each button returns true so the base class does not handle it as well; any other control
		/// falls through to the base.
		/// </summary>
		protected override bool OnControlClicked(Control c) {
			if(c == mPickSource) {
				using(FileExplorerFileDialog openDialog = new FileExplorerFileDialog()) {
					// The remembered folder is used only if it still exists; after OK, the folder
					// of the chosen file is stored for the next time.
					string initialDirectory = Registry.GetString("SaveFileLastFolder", null);
					if((initialDirectory != null) && SharePointFileSystem.Shared.DoesDirectoryExist(new Url(initialDirectory)) ) {
						openDialog.InitialDirectory = initialDirectory;
					}
					openDialog.Filter = S.Get(140, "Microsoft Word Documents (*.doc;*.docx;*.rtf)|*.doc;*.docx;*.rtf");
					openDialog.MultiSelect = true;

					DialogResult result = openDialog.Run(this);
					if(result == DialogResult.OK) {
						string lastFolder = new Url(openDialog.FileName).ToFolderPath();
						Registry.Set("SaveFileLastFolder", lastFolder);

						AddFiles((openDialog.SelectedUrls.ToFileSystemPathStringList()).ToArray());
						OnUpdateUI(null);
					}
				}
				return true;
			} else if(c == mOpenFile) {
				OpenFiles();
				return true;
			} else if(c == mRemove) {
				DeleteFiles();
				return true;
			} else if(c == mUp) {
				MoveUp();
				return true;
			} else if(c == mDown) {
				MoveDown();
				return true;
			}
			return base.OnControlClicked(c);
		}
		/// <summary>
		/// Each time the page is shown inside a wizard, it sets the subheading and makes
		/// ProjectInfo the next page.
		/// </summary>
		protected override void OnDialogActivated(EventArgs e) {
			base.OnDialogActivated(e);

			if(WizardDialog != null) {
				WizardDialog.WizardSubheading = S.Get(107, "Select Microsoft Word documents to import...");
				WizardDialog.SetNextPage("ProjectInfo");
			}
		}
		/// <summary>
		/// Returns at once when the columns already exist, so running init again neither duplicates
		/// the columns nor attaches a second double-click handler.
		/// </summary>
		protected override void OnDialogInit(EventArgs e) {
			if(sync_attribute_SourceFiles.Columns.Count > 0) {
				return;
			}

			// The grid's value is taken from each row's Tag with "|" as the delimiter, which is
			// also one of the characters OnValidateInput rejects in file names.
			SetControlProperty(sync_attribute_SourceFiles, "valueList", true);
			SetControlProperty(sync_attribute_SourceFiles, "delimiter", "|");
			SetControlProperty(sync_attribute_SourceFiles, "valueColumn", "rowTag");

			sync_attribute_SourceFiles.AllowUserToDeleteRows = true;
			sync_attribute_SourceFiles.AllowUserToResizeColumns = false;
			sync_attribute_SourceFiles.AllowUserToAddRows = false;
			sync_attribute_SourceFiles.AllowUserToResizeRows = false;
			sync_attribute_SourceFiles.BackgroundColor = System.Drawing.Color.White;
			sync_attribute_SourceFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

			sync_attribute_SourceFiles.CellContentDoubleClick += delegate(object sender, DataGridViewCellEventArgs e1) {
				OpenFiles();
			};

			sync_attribute_SourceFiles.Columns.Clear();

			DataGridViewTextBoxColumn column1 = new DataGridViewTextBoxColumn();
			column1.Name = "SourceFile";
			column1.HeaderText = S.Get(108, "MS Word Files");
			column1.MinimumWidth = 150;
			column1.ReadOnly = true;
			column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			column1.Resizable = DataGridViewTriState.True;
			sync_attribute_SourceFiles.Columns.Add(column1);

			DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
			column2.Name = "Status";
			column2.HeaderText = S.Get(109, "Status");
			column2.MinimumWidth = 80;
			column2.ReadOnly = true;
			column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			column2.Resizable = DataGridViewTriState.True;
			sync_attribute_SourceFiles.Columns.Add(column2);

			DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
			column3.Name = "Filler";
			column3.HeaderText = "";
			column3.ReadOnly = true;
			column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			sync_attribute_SourceFiles.Columns.Add(column3);

			// Loads the saved file list from the wizard's property bag, after the columns exist.
			if(WizardDialog != null) {
				ReloadFromPropertyBag(WizardDialog.PropertyBag);
			}

			base.OnDialogInit(e);
		}
		protected override void OnDialogVisible(EventArgs e) {
			base.OnDialogVisible(e);
		}
		/// <summary>
		/// Open needs exactly one selected row whose file exists. Up is off when the selection
		/// starts at row 0 and Down is off when it ends at the last row, so MoveUp and MoveDown
		/// always run with at least one selected row.
		/// </summary>
		protected override void OnUpdateUI(Control c) {
			base.OnUpdateUI(c);

			Url url = null;
			if(sync_attribute_SourceFiles.SelectedRows.Count == 1) {
				url = new Url(sync_attribute_SourceFiles.SelectedRows[0].Tag.ToString());
			}
			mOpenFile.Enabled = (url != null) && url.DoesFileExist();

			mRemove.Enabled = (sync_attribute_SourceFiles.SelectedRows.Count > 0);
			mUp.Enabled = (sync_attribute_SourceFiles.SelectedRows.Count > 0) && (GetFirstSelectedRowIndex(sync_attribute_SourceFiles) > 0);
			mDown.Enabled = (sync_attribute_SourceFiles.SelectedRows.Count > 0) && (GetLastSelectedRowIndex(sync_attribute_SourceFiles) < (sync_attribute_SourceFiles.Rows.Count - 1));
		}
		/// <summary>
		/// Going back skips the checks but still runs the base validation; finishing skips both.
		/// </summary>
		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e) {
			if(WizardDialog != null) {
				if(WizardDialog.IsGoingBack) {
					// Don't validate when going back.
					base.OnValidateInput(e);
					return;
				}
				if(WizardDialog.InClosing) {
					// Don't validate when finishing.
					return;
				}
			}

			StringList files = GetList(sync_attribute_SourceFiles);
			// The first file with an illegal character or a missing file reports an error, cancels
			// the page change and stops the loop.
			foreach(string file in files) {
				// Check for illegal characters.
				string IllegalFilenameCharList = "?*\"<>|%#";
				if(file.IndexOfAny(IllegalFilenameCharList.ToCharArray()) >= 0) {
					UA.Format(S.Get(111, "Illegal filename: {0}\n\nFilenames cannot contain any of these characters: {1}"), file, IllegalFilenameCharList);
					UA.ReportException();
					e.Cancel = true;
					return;
				}

				// Check if file exists.
				Url url = new Url(file);
				if(!url.DoesFileExist()) {
					UA.Format(S.Get(112, "Missing source file: {0}"), file);
					UA.ReportException();
					e.Cancel = true;
					return;
				}
			}

			// Save list of source files to property bag. This is done
			// before scanning in case it fails.
			SaveToPropertyBag(RootDialog.PropertyBag);

			// Scan source files.
			if(((IWordImportDialog)RootDialog).ScanSourceFiles()) {
				base.OnValidateInput(e);
			} else {
				e.Cancel = true;
			}
		}
		/// <summary>
		/// Handles Delete only while the grid has focus: the update pass enables it when rows are
		/// selected, and the execute pass removes them; otherwise the base handles the command.
		/// </summary>
		public override bool OnCommand(CommandContext cc) {
			if(cc.Command is EditDeleteCommand) {
				if(cc.InUpdate && sync_attribute_SourceFiles.Focused) {
					cc.Enabled = (sync_attribute_SourceFiles.SelectedRows.Count > 0);
					return true;
				}
				if(!cc.InUpdate && sync_attribute_SourceFiles.Focused) {
					DeleteFiles();
					return true;
				}
			}
			return base.OnCommand(cc);
		}
	}
}
