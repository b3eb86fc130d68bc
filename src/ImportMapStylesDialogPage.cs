/*
 * Lets the user map each style used in the imported document to a target "tag.class" style from
 * the project stylesheet, in either paragraph or character mode. Activation fills the left table
 * from the import document's used styles and the right table from the stylesheet, then refreshes
 * both previews. Map and Unmap change the row cells, run an operation on a property path that
 * starts with mPathPrefix, and edit mStyleMap, which is the dictionary held by the import
 * document. A set on any path under that prefix sends control back through activation, which
 * rebuilds both tables.
 */
namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    using System.Drawing;
    using System.IO;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Text;

    using TELTATRO.CatapultImportUserInterfaceKit;
    using TELTATRO.CatapultProjectKit;
    using TELTATRO.CoreKit;
    using TELTATRO.AppKit;

    using TELTATRO.CatapultMsWordImportKit;
    using TELTATRO.CssKit;

    public partial class ImportMapStylesDialogPage : Dialog
    {
        /// <summary>
        /// Picks paragraph or character mode. Only the bool constructor sets it, so the
        /// parameterless constructor leaves the page in character mode.
        /// </summary>
        private bool mForParagraphs;
        /// <summary>
        /// Maps a source style name to a pair of the target "tag.class" string and a mapping type
        /// name. It stays null until OnDialogActivated assigns it from the import document, and
        /// LoadUsedStyles, MapStyle and UnmapStyle all dereference it.
        /// </summary>
        private IDictionary<string, KeyValuePair<string, string>> mStyleMap;
        /// <summary>
        /// Shows the selected target style. It is created in OnDialogInit, not by the designer
        /// code.
        /// </summary>
        private CustomWebBrowser mBrowser;
        /// <summary>
        /// The first element of every path this page writes through RunOperation, and the key
        /// OnSetPath matches. It stays null when the parameterless constructor is used.
        /// </summary>
        private string mPathPrefix;
        /// <summary>
        /// Shows the selected source style. Like mBrowser, it is created in OnDialogInit.
        /// </summary>
        private CustomWebBrowser mWordBrowser;

        /// <summary>
        /// Sets neither the mode nor the path prefix.
        /// </summary>
        public ImportMapStylesDialogPage()
            : base()
        {
            InitializeComponent();
        }
        public override void InitLocalizedStrings()
        {
            base.InitLocalizedStrings();
            Text = S.Get(72, "Paragraph Style Mapping");
            // Both preview group boxes share one localized caption.
            mWordPreview.Text =
                mPreview.Text = S.Get(60, "Preview");
            mMap.Text = S.Get(70, "Map");
            mUnmap.Text = S.Get(71, "Unmap");
        }
        /// <summary>
        /// Besides the mode, sets the page title and the path prefix that MapStyle, UnmapStyle and
        /// OnSetPath use.
        /// </summary>
        public ImportMapStylesDialogPage(bool forPara)
            : base()
        {
            mForParagraphs = forPara;
            InitializeComponent();
            if (forPara)
            {
                Text = S.Get(135, "Paragraph Styles");
                mPathPrefix = "paragraph-map";
            }
            else
            {
                Text = S.Get(136, "Character Styles");
                mPathPrefix = "character-map";
            }
        }

        /// <summary>
        /// Returning true marks the click as handled, so the base class only sees clicks on other
        /// controls.
        /// </summary>
        protected override bool OnControlClicked(Control c)
        {
            if (c == mMap)
            {
                MapStyle();
                return true;
            }
            if (c == mUnmap)
            {
                UnmapStyle();
                return true;
            }
            return base.OnControlClicked(c);
        }
        protected override void OnDialogActivated(EventArgs e)
        {
            base.OnDialogActivated(e);
            // The host is the wizard when one exists, otherwise the root dialog. The cast throws
            // if that host does not implement IWordImportDialog.
            IWordImportDialog theDialog = (IWordImportDialog)(WizardDialog == null ? RootDialog : WizardDialog);
            if (mForParagraphs)
            {
                if (theDialog.ImportDocument != null)
                {
                    mStyleMap = theDialog.ImportDocument.ParagraphStylesMap;
                    // An empty paragraph map makes the importer fill in mapped paragraph styles
                    // before the tables are loaded.
                    if (mStyleMap.Count == 0)
                    {
                        var w = (MsWordImporter)theDialog.Importer;
                        w.AssureMappedParagraphStyles(theDialog.ImportDocument);
                    }
                }
                if (WizardDialog != null)
                {
                    WizardDialog.ParentWizard.WizardSubheading = S.Get(62, "Paragraph Style Mapping...");
                    // The paragraph page hands off to the character page. The name is built by
                    // formatting "MS Word" into "MapStylesChar{0}".
                    WizardDialog.ParentWizard.SetNextPage(string.Format("MapStylesChar{0}", "MS Word"));
                }
                LoadParagraphCSS();
                LoadParagraphWord();
            }
            else
            {
                // In preview mode, character mode skips loading the map and both tables.
                if (!PreviewMode)
                {
                    if (theDialog.ImportDocument != null)
                    {
                        mStyleMap = theDialog.ImportDocument.CharacterStylesMap;
                    }
                }

                if (WizardDialog != null)
                {
                    WizardDialog.ParentWizard.WizardSubheading = S.Get(63, "Character Style Mapping...");
                    // The character page is the last wizard page: there is no next page, and the
                    // finish action is labelled "Import".
                    WizardDialog.ParentWizard.SetNextPage(null);
                    WizardDialog.FinishAction = "Import";
                }
                if (!PreviewMode)
                {
                    LoadCharacterCSS();
                    LoadCharacterWord();
                }
            }
            // The previews are refreshed last so they reflect whatever selection the reloaded
            // tables have.
            UpdateWordPreview();
            UpdatePreview();
        }
        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
            // Existing columns mean the page was already set up. Returning early stops a second
            // init from adding duplicate columns, a second double-click handler and more browsers.
            if (mTable.Columns.Count > 0)
            {
                return;
            }
            mTable.AllowUserToDeleteRows = false;
            mTable.AllowUserToResizeColumns = false;
            mTable.AllowUserToAddRows = false;
            mTable.AllowUserToResizeRows = false;
            // The source table allows several rows to be selected so they can be mapped at once.
            mTable.MultiSelect = true;
            mTable.RowHeadersVisible = false;
            mTable.BackgroundColor = Color.White;
            // Setting the grid color to the background color hides the cell lines.
            mTable.GridColor = mTable.BackgroundColor;
            mTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            mTable.Columns.Clear();
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            // MapStyle, UnmapStyle, SetMap and LoadUsedStyles look up cells by these column names.
            col.Name = "SourceStyle";
            col.HeaderText = S.Get(64, "MS Word Style");
            col.MinimumWidth = 120;
            col.ReadOnly = true;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            mTable.Columns.Add(col);
            col = new DataGridViewTextBoxColumn();
            col.Name = "TargetStyle";
            col.HeaderText = Branding.GetBrandedString(S.Get(65, "Flare Style"));
            col.ReadOnly = true;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            mTable.Columns.Add(col);

            mTargetTable.AllowUserToDeleteRows = false;
            mTargetTable.AllowUserToResizeColumns = false;
            mTargetTable.AllowUserToAddRows = false;
            mTargetTable.AllowUserToResizeRows = false;
            // The target table allows one selection only, because MapStyle and UpdatePreview read
            // just SelectedRows[0].
            mTargetTable.MultiSelect = false;
            mTargetTable.RowHeadersVisible = false;
            mTargetTable.BackgroundColor = Color.White;
            mTargetTable.GridColor = this.mTargetTable.BackgroundColor;
            mTargetTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            mTargetTable.CellDoubleClick += new DataGridViewCellEventHandler(mTargetTable_CellDoubleClick);
            mTargetTable.Columns.Clear();
            col = new DataGridViewTextBoxColumn();
            col.Name = "TargetStyle";
            col.HeaderText = Branding.GetBrandedString(S.Get(66, "Flare Styles"));
            col.ReadOnly = true;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            mTargetTable.Columns.Add(col);

            mWordBrowser = new CustomWebBrowser();
            mWordBrowser.Dock = DockStyle.Fill;
            mWordBrowser.AutoSize = true;
            mWordBrowser.BorderStyle = BorderStyle.None;
            mWordBrowser.MinimumSize = new Size(0, 100);
            mWordPreview.Controls.Add(mWordBrowser);
            mBrowser = new CustomWebBrowser();
            mBrowser.Dock = DockStyle.Fill;
            mBrowser.AutoSize = true;
            mBrowser.BorderStyle = BorderStyle.None;
            mBrowser.MinimumSize = new Size(0, 100);
            mPreview.Controls.Add(mBrowser);
        }
        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
        }
        /// <summary>
        /// Each table refreshes only its own preview when its selection changes.
        /// </summary>
        protected override void OnSelectedIndexChanged(Control c)
        {
            base.OnSelectedIndexChanged(c);
            if (c == mTable)
            {
                UpdateWordPreview();
            }
            else if (c == mTargetTable)
            {
                UpdatePreview();
            }
        }
        protected override void OnSetPath(PropertyPath path, object val)
        {
            // The value is ignored. Any set under this page's prefix reloads the whole page
            // instead of updating one row. Paths with other prefixes go to the base class.
            if (path.TryGetAt(0) == mPathPrefix)
            {
                OnDialogActivated(new EventArgs());
                return;
            }
            base.OnSetPath(path, val);
        }
        protected override void OnUpdateUI(Control c)
        {
            base.OnUpdateUI(c);
            // Map needs at least one source row and exactly one target row. Unmap needs only
            // source rows.
            mMap.Enabled = (mTable.SelectedRows.Count > 0 && mTargetTable.SelectedRows.Count == 1);
            mUnmap.Enabled = (mTable.SelectedRows.Count > 0);
        }
        protected override void OnValidateInput(CancelEventArgs e)
        {
            if (WizardDialog != null)
            {
                // Going back still runs base validation. Closing the wizard skips validation
                // entirely.
                if (WizardDialog.IsGoingBack)
                {
                    base.OnValidateInput(e);
                    return;
                }
                if (WizardDialog.InClosing)
                {
                    return;
                }
            }
            base.OnValidateInput(e);
        }

        private void mTargetTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row, so header double-clicks are ignored. A data-row
            // double-click acts like the Map button, but only while that button is enabled.
            if (e.RowIndex >= 0 && mMap.Enabled)
            {
                OnControlClicked(mMap);
            }
        }
        protected void LoadCharacterCSS()
        {
            ClearList(mTargetTable);
            CssStylesheet sheet = new CssStylesheet();
            // With no stylesheet name, the sheet stays as newly constructed, and LoadStyles then
            // lists the tags and their "(MS Word Style)" entries but no classes.
            string styleSheetName = RootDialog.PropertyBag.GetString(new PropertyPath("attribute", "Stylesheet"));
            if (!string.IsNullOrEmpty(styleSheetName))
            {
                sheet.TryLoad(new Url(styleSheetName));
            }
            // Inline element tags offered as character-style targets.
            string[] tags =
            {
                "span", "a", "b", "i", "u", "sub", "sup", "code", "cite", "strong", "big", "small",
            };
            LoadStyles(sheet, tags);
        }
        protected void LoadCharacterWord()
        {
            IWordImportDialog theDialog = (IWordImportDialog)(WizardDialog == null ? RootDialog : WizardDialog);
            ClearList(mTable);
            // With no import document, the source table is left empty.
            if (theDialog.ImportDocument != null)
            {
                LoadUsedStyles(theDialog.ImportDocument.UsedCharacterStyles);
            }
        }
        protected void LoadParagraphCSS()
        {
            ClearList(mTargetTable);
            CssStylesheet sheet = new CssStylesheet();
            string styleSheetName = RootDialog.PropertyBag.GetString(new PropertyPath("attribute", "Stylesheet"));
            if (!string.IsNullOrEmpty(styleSheetName))
            {
                sheet.TryLoad(new Url(styleSheetName));
            }
            // Block element tags offered as paragraph-style targets.
            string[] tags =
            {
                "p", "h1", "h2", "h3", "h4", "h5", "h6", "div", "blockquote", "pre",
            };
            LoadStyles(sheet, tags);
        }
        protected void LoadParagraphWord()
        {
            IWordImportDialog theDialog = (IWordImportDialog)(WizardDialog == null ? RootDialog : WizardDialog);
            ClearList(mTable);
            if (theDialog.ImportDocument != null)
            {
                LoadUsedStyles(theDialog.ImportDocument.UsedParagraphStyles);
            }
        }
        protected void LoadUsedStyles(StringList usedStyles)
        {
            // Sorts the caller's list in place before the rows are added.
            usedStyles.Sort();
            foreach (string s in usedStyles)
            {
                DataGridViewRow row = AddRow(mTable);
                row.Cells["SourceStyle"].Value = s;
                if (mStyleMap.ContainsKey(s))
                {
                    // Only the Key, the target string, is shown. The mapping type in Value is not
                    // used here.
                    string mapped = mStyleMap[s].Key;
                    SetMap(row, mapped);
                }
            }
        }
        protected void SetMap(DataGridViewRow row, string mapped)
        {
            string tgtClass = "";
            // Splits the mapped string into a tag part, which is returned, and a class part, which
            // comes back through tgtClass.
            string tgtTag = StringHelpers.SplitTagAndClass(mapped, ref tgtClass);
            string dispVal = mapped;
            // The "(MS Word Style)" class is displayed as the tag joined to the source name. For
            // example, "p.(MS Word Style)" on row "Heading 1" shows "p.Heading 1".
            if (tgtClass == "(MS Word Style)")
            {
                dispVal = tgtTag + "." + row.Cells["SourceStyle"].Value;
            }
            // Tag keeps the raw mapping string, while Value keeps the display form.
            row.Cells["TargetStyle"].Tag = mapped;
            row.Cells["TargetStyle"].Value = dispVal;

        }
        protected void LoadStyles(CssStylesheet sheet, IEnumerable<string> ptags)
        {
            StringList styles = new StringList();
            foreach (string ptag in ptags)
            {
                List<CssRulesetItem> rules = new List<CssRulesetItem>();
                // With attribute_PreserveSourceStyles set, neither the bare tag nor any rules are
                // collected. The rule list stays empty, so no classes are added either. For the
                // ten paragraph tags, that leaves ten "tag.(MS Word Style)" entries.
                if (!RootDialog.PropertyBag.GetBoolean("attribute_PreserveSourceStyles"))
                {
                    styles.Add(ptag);
                    rules = sheet.CollectRules(ptag);
                }
                // Every tag gets this entry whatever the preserve setting is.
                styles.Add(ptag + ".(MS Word Style)");
                // With the setting off, "p" with rules and a class "note" yields "p", "p.(MS Word
                // Style)" and "p.note".
                if (rules.Count > 0)
                {
                    StringList classes = new StringList();
                    sheet.CollectClasses(ptag, classes);
                    foreach (string cls in classes)
                    {
                        styles.Add(ptag + "." + cls);
                    }
                }
            }
            styles.Sort();
            AddList(mTargetTable, styles, true);
        }

        protected void MapStyle()
        {
            // Reads the target's displayed value. The Map button's enabling guarantees exactly one
            // target row, so SelectedRows[0] exists.
            string tgt = (mTargetTable.SelectedRows[0].Cells["TargetStyle"].Value as string);

            foreach (DataGridViewRow row in mTable.SelectedRows)
            {
            	string src = (row.Cells["SourceStyle"].Value as string);
                SetMap(row, tgt);
                // Each source row gets its own operation, on the path made of the prefix and the
                // source name.
                DialogPropertyPath path = new DialogPropertyPath(mPathPrefix, src);
                RunOperation(path, tgt, string.Format(S.Get(137, "Map {0}"), src));
                // A target containing the "(MS Word Style)" marker is recorded as WordStyle, and
                // any other target as the Flare type. The type is stored as the enum name string.
                mStyleMap[src] = new KeyValuePair<string,string>(tgt, (
                    tgt.Contains("(MS Word Style)") ? 
                    StyleMappingType.WordStyle :
                    StyleMappingType.Flare).ToString());
            }
        }
        protected void UnmapStyle()
        {
            foreach (DataGridViewRow row in mTable.SelectedRows)
            {
                string src = (row.Cells["SourceStyle"].Value as string);
                // Both the display value and the raw Tag are cleared, and null is passed as the
                // operation value.
                row.Cells["TargetStyle"].Value = null;
                row.Cells["TargetStyle"].Tag = null;
                DialogPropertyPath path = new DialogPropertyPath(mPathPrefix, src);
                RunOperation(path, null, string.Format(S.Get(138, "Unmap {0}"), src));
                // Removing a name that was never mapped leaves the dictionary unchanged.
                mStyleMap.Remove(src);
            }
        }
        protected void UpdatePreview()
        {
            if (mTargetTable.SelectedRows.Count == 0)
            {
                // An empty target selection shows NoSelectionText instead of a sample.
                mBrowser.DocumentText = NoSelectionText;
                return;
            }
            string tgt = mTargetTable.SelectedRows[0].Cells[0].Value as string;
            string theclass = null;
            // The tag and class from the selected target style go into a small HTML page. That
            // page links the stylesheet and wraps a localized sample text in that element.
            string thetag = StringHelpers.SplitTagAndClass(tgt, ref theclass);
            string styleSheetName = RootDialog.PropertyBag.GetString("attribute/Stylesheet");
            string sampleText = S.Get(67, "Big Red Dog");
            using (MemoryStream m = new MemoryStream())
            {
                // Encoding.Unicode writes UTF-16 with a byte-order mark.
                using (StreamWriter w = new StreamWriter(m, Encoding.Unicode))

                {
                    w.WriteLine("<html>");
                    w.WriteLine(string.Format("<head><link rel='stylesheet' href='{0}'></link></head>", styleSheetName));
                    w.WriteLine("<body>");
                    w.WriteLine(string.Format("<{0} href='javascript:' class='{1}'>{2}</{0}>", thetag, theclass, sampleText));
                    w.WriteLine("</body>");
                    w.WriteLine("</html>");
                    // Flushing before rewinding puts all written bytes in the stream before it is
                    // written to disk.
                    w.Flush();
                    m.Position = 0;
                    // The temporary file is created once and reused, so each preview overwrites
                    // the same file.
                    if (TempUrl == null)
                    {
                        TempUrl = Url.GenerateTemporary("htm");
                    }
                    FileSystem.Shared.WriteToDisk(m, TempUrl);
                    mBrowser.Navigate(TempUrl.ToString());
                }
            }
        }
        protected void UpdateWordPreview()
        {
            // In preview mode, the source preview is left as it is.
            if (!PreviewMode)
            {
                IWordImportDialog theDialog = (IWordImportDialog)(WizardDialog == null ? RootDialog : WizardDialog);
                if (mTable.SelectedRows.Count == 0)
                {
                    if (mForParagraphs)
                    {
                        // A null style asks the helper for the preview with no style selected.
                        WordPreviewHelper.UpdateParagraphWordPreview(theDialog, mWordBrowser, null);
                    }
                    else
                    {
                        WordPreviewHelper.UpdateCharacterWordPreview(theDialog, mWordBrowser, null);
                    }
                }
                else
                {
                    // With several source rows selected, only SelectedRows[0] is previewed. Column
                    // 0 is the SourceStyle column.
                    string style = mTable.SelectedRows[0].Cells[0].Value as string;
                    if (mForParagraphs)
                    {
                        WordPreviewHelper.UpdateParagraphWordPreview(theDialog, mWordBrowser, style);
                    }
                    else
                    {
                        WordPreviewHelper.UpdateCharacterWordPreview(theDialog, mWordBrowser, style);
                    }
                }
            }
        }
    }

}
