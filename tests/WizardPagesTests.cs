/*
 * Drives the WinForms import wizard as a user would: it is shown without a modal loop and walked
 * with its Next and Back buttons, and Application.DoEvents runs after each click so handlers
 * finish before the assertions. Controls are found in the visible page's control tree, then the
 * whole dialog's, by Name or Text. Modal file and progress dialogs are handled by a polling timer
 * set up before the click that opens them. Refusals are read from Console.Error, which the
 * constructor redirects. Option values are read from the wizard's property bag, where a control
 * named sync_X stores key X.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CatapultMsWordImportUserInterfaceKit;
using Xunit;

namespace TELTATRO.Tests
{
	/// <summary>
	/// Jobs 1-8 through the real WinForms wizard, shown non-modally and driven by its buttons and page controls.
	/// </summary>
	public class WizardPagesTests : IDisposable
	{
		const string Next = "Next >", Back = "< Back";
		readonly string mDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Captures what the wizard writes to the error stream, so refusals can be asserted by
		/// message; Dispose restores the old writer first.
		/// </summary>
		readonly StringWriter mErr = new StringWriter();
		readonly TextWriter mOldErr = Console.Error;
		ImportWizardDialog mWiz;

		public WizardPagesTests()
		{
			Directory.CreateDirectory(mDir);
			Console.SetError(mErr);
		}

		public void Dispose()
		{
			Console.SetError(mOldErr);
			// A test that ends by cancelling has already disposed the wizard; any other leaves it
			// open, so it is closed here.
			if (mWiz != null && !mWiz.IsDisposed)
			{
				mWiz.Close();
				mWiz.Dispose();
			}
			Directory.Delete(mDir, true);
		}

		/// <summary>
		/// Yields every descendant of c depth first, each parent before its children, without c
		/// itself.
		/// </summary>
		static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

		/// <summary>
		/// Page keys in wizard order; Job1 requires Next to visit exactly these.
		/// </summary>
		static readonly string[] Pages = { "ProjectInfoMS Word", "SourceFilesMS Word", "BreakOnStylesMS Word", "OptionsMS Word",
			"SelectStylesheetMS Word", "MapStylesParaMS Word", "MapStylesCharMS Word" };

		/// <summary>The key of the page shown.</summary>
		string Page => Pages.First(n => mWiz.FindPage(n).Visible);

		Control Cur => mWiz.FindPage(Page);

		/// <summary>A control of the current page by name, else a wizard button by text.</summary>
		T Get<T>(string name) where T : Control => All(Cur).Concat(All(mWiz)).OfType<T>().First(c => c.Name == name || c.Text == name);

		void Click(string name)
		{
			// DoEvents lets the messages queued by the click run, so the page change or refusal is
			// done before the caller asserts.
			Get<Button>(name).PerformClick();
			System.Windows.Forms.Application.DoEvents();
		}

		void Set(string name, string text) => Get<Control>(name).Text = text;

		/// <summary>Acts on the first open form that matches, from a timer, so a modal box doesn't block the test.</summary>
		static void When(Func<Form, bool> match, Action<Form> act)
		{
			// A WinForms timer ticks on the UI thread, also inside a modal dialog's message loop,
			// so it can reach that dialog. It polls every 100 ms until a form matches, then stops
			// itself before acting, so the action runs once.
			Timer t = new Timer { Interval = 100 };
			t.Tick += delegate
			{
				Form f = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(match);
				if (f != null)
				{
					t.Dispose();
					act(f);
				}
			};
			t.Start();
		}

		/// <summary>Adds files through the page's Add Files... button and the file dialog it opens (started in mDir).</summary>
		void Add(params string[] files)
		{
			CoreKit.Registry.Set("SaveFileLastFolder", mDir);
			When(f => f.Text == "Open", f =>
			{
				// The editable combo box is the dialog's file-name field; several files go in as
				// quoted names separated by spaces.
				All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = string.Join(" ", files.Select(x => "\"" + x + "\""));
				All(f).OfType<Button>().First(b => b.Text == "Open").PerformClick();
			});
			Click("mPickSource");
		}

		string Docx(string name)
		{
			string path = Path.Combine(mDir, name);
			// Two heading styles, two unstyled paragraphs that Job4 sees listed as Normal, and one
			// Emphasis run.
			DocxBuilder.Write(path, new[] { ("Heading1", "Intro"), (null, "Body {Emphasis:key} text"), ("Heading2", "Part"), (null, "More") });
			return path;
		}

		void Open()
		{
			mWiz = new ImportWizardDialog(true);
			mWiz.Show();
			System.Windows.Forms.Application.DoEvents();
		}

		void ToSources()
		{
			Set("sync_attribute_ProjectName", "Proj");
			// The folder exists and holds no Proj folder, which Job2 shows is what the project
			// page requires.
			Set("sync_attribute_ProjectFolder", mDir);
			Click(Next);
			Assert.Equal("SourceFilesMS Word", Page);
		}

		/// <summary>Opens the wizard and scans a fresh .docx: the wizard stands on the new-topic styles page.</summary>
		string ToStyles()
		{
			string doc = Docx("Guide.docx");
			Open();
			ToSources();
			Add(doc);
			Click(Next);
			Assert.Equal("BreakOnStylesMS Word", Page);
			return doc;
		}

		string Bag(string key) => mWiz.PropertyBag.GetString(key);

		static List<string> Rows(DataGridView g) => g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value as string).ToList();

		static void Pick(DataGridView g, params string[] values)
		{
			// Rows not named are deselected too, so the selection is exactly the given values.
			g.ClearSelection();
			foreach (DataGridViewRow r in g.Rows)
				r.Selected = values.Contains(r.Cells[0].Value as string);
			System.Windows.Forms.Application.DoEvents();
		}

		[Fact]
		public void Job1_NextAndBackWalkEveryPage_OptionsLoadTheBag_CancelCleansUp()
		{
			string doc = Docx("Guide.docx");
			Open();
			// The options page shows what the bag holds; flip every value so none is a control's own default.
			List<Control> options = All(mWiz.FindPage("OptionsMS Word")).Where(c => c.Name.StartsWith("sync_")).ToList();
			Assert.NotEmpty(options);
			foreach (Control c in options)
			{
				string key = c.Name.Substring(5);
				// Check boxes get the negation of the bag's value, false if absent; other options
				// get 4 plus the key's length, e.g. 424 for attribute_FilenameLength. No control
				// can then show its own default by chance.
				mWiz.PropertyBag[key] = c is CheckBox ? (object)!mWiz.PropertyBag.GetBoolean(key, false) : "4" + key.Length;
			}
			Assert.Equal("ProjectInfoMS Word", Page);
			Assert.False(Get<Button>(Back).Enabled);
			ToSources();
			Add(doc);
			Click(Next);
			// The scan names its XML after the source, so Guide.docx gives Guide.xml in the
			// wizard's temporary folder.
			string xml = Path.Combine(mWiz.TempFolder.ToFileSystemPath(), "Guide.xml");
			Assert.True(File.Exists(xml), "the scan converts the document through the Word stand-in into its temporary folder");

			List<string> order = new List<string> { "ProjectInfoMS Word", "SourceFilesMS Word", Page };
			while (Get<Button>(Next).Enabled)
			{
				Click(Next);
				order.Add(Page);
				if (Page == "OptionsMS Word")
				{
					foreach (Control c in options)
						Assert.Equal(mWiz.PropertyBag[c.Name.Substring(5)].ToString(), c is CheckBox box ? box.Checked.ToString() : c.Text);
					// Typing into the box updates the bag at once, without leaving the page.
					Set("sync_attribute_FilenameLength", "31");
					Assert.Equal("31", Bag("attribute_FilenameLength"));
				}
			}
			Assert.Equal(Pages, order);
			for (int i = order.Count - 2; i >= 0; i--)
			{
				Click(Back);
				Assert.Equal(order[i], Page);
			}
			Assert.False(Get<Button>(Back).Enabled);

			Click("Cancel");
			Assert.True(mWiz.IsDisposed);
			Assert.False(File.Exists(xml), "Cancel deletes the scan's XML files");
			Assert.True(File.Exists(doc));
		}

		[Fact]
		public void Job2_ProjectPageRefusesExistingFolderAndBadNames()
		{
			Open();
			Directory.CreateDirectory(Path.Combine(mDir, "Taken"));
			// Four refusals: a folder named Taken already exists, a colon in the name, a blank
			// name, and a relative folder path.
			foreach (string[] bad in new[] { new[] { "Taken", mDir }, new[] { "a:b", mDir }, new[] { " ", mDir }, new[] { "Fresh", "relative/dir" } })
			{
				Set("sync_attribute_ProjectName", bad[0]);
				Set("sync_attribute_ProjectFolder", bad[1]);
				Click(Next);
				Assert.Equal("ProjectInfoMS Word", Page);
			}
			string err = mErr.ToString();
			Assert.Contains("already exists", err);
			Assert.Contains("\"a:b\" is not a valid name", err);
			Assert.Contains("please enter a name", err);
			Assert.Contains("not a valid folder path", err);

			// The name is still Fresh from the last case, so fixing the folder is enough.
			Set("sync_attribute_ProjectFolder", mDir);
			Click(Next);
			Assert.Equal("SourceFilesMS Word", Page);
			Assert.Equal("Fresh", Bag("attribute_ProjectName"));
			Assert.Equal(mDir, Bag("attribute_ProjectFolder"));
		}

		[Fact]
		public void Job3_SourceFilesAddRemoveMove_RefuseMissingIllegalAndUnconvertible()
		{
			string a = Docx("a.docx"), b = Docx("b.docx"), c = Docx("c.docx");
			Open();
			ToSources();
			DataGridView grid = Get<DataGridView>("sync_attribute_SourceFiles");
			// The bag stores the list as '|'-separated paths; base names show the order.
			Func<string> names = () => string.Join(",", Bag("attribute_SourceFiles").Split('|').Select(s => Path.GetFileNameWithoutExtension(s)));
			Add(a, b, c);
			Assert.Equal("a,b,c", names());
			Assert.Equal(3, grid.Rows.Count);

			grid.ClearSelection();
			grid.Rows[2].Selected = true;
			Click("mUp");
			Assert.Equal("a,c,b", names());
			Click("mUp");
			Assert.Equal("c,a,b", names());
			Assert.False(Get<Button>("mUp").Enabled, "the top row can't move up");
			Click("mDown");
			Assert.Equal("a,c,b", names());
			// Added after the last selected row; a block of two moves one place and keeps its order, whatever order it was selected in.
			grid.ClearSelection();
			grid.Rows[0].Selected = true;
			grid.Rows[1].Selected = true;
			Add(Docx("d.docx"));
			Assert.Equal("a,c,d,b", names());
			grid.ClearSelection();
			grid.Rows[2].Selected = true;
			grid.Rows[1].Selected = true;
			Click("mUp");
			Assert.Equal("c,d,a,b", names());
			Assert.False(Get<Button>("mUp").Enabled, "the block is at the top");
			Click("mDown");
			Assert.Equal("a,c,d,b", names());
			// The c and d block is still selected, so both rows are removed.
			Click("mRemove");
			Assert.Equal("a,b", names());
			Add(a);
			Assert.Equal("a,b", names());
			Assert.Contains("already in the list", mErr.ToString());

			// A listed file deleted from disk blocks Next; its row, b at index 1, is then removed.
			File.Delete(b);
			Click(Next);
			Assert.Equal("SourceFilesMS Word", Page);
			Assert.Contains("Missing source file", mErr.ToString());
			grid.ClearSelection();
			grid.Rows[1].Selected = true;
			Click("mRemove");

			Add(Docx("c#d.docx"));
			Click(Next);
			Assert.Equal("SourceFilesMS Word", Page);
			Assert.Contains("Illegal filename", mErr.ToString());
			grid.ClearSelection();
			grid.Rows[1].Selected = true;
			Click("mRemove");

			// A file the Word stand-in can't read: the scan reports it, and its progress box stays until closed.
			string bad = Path.Combine(mDir, "bad.docx");
			File.WriteAllText(bad, "not a zip");
			Add(bad);
			// Closes the progress box only once its button has changed to Close; it is set up
			// before Next because the box opens during the scan.
			When(f => f is SaveAsXmlProgressDialog && f.CancelButton is Button close && close.Text == "Close", f => ((Button)f.CancelButton).PerformClick());
			Click(Next);
			Assert.Equal("SourceFilesMS Word", Page);
			Assert.Contains("Error converting the following document", mErr.ToString());
			Assert.False(mWiz.FinishButton.Enabled);
		}

		[Fact]
		public void Job4_NewTopicStylesListsUsedStyles_AddAndRemove()
		{
			ToStyles();
			DataGridView used = Get<DataGridView>("mUsedStyles"), topic = Get<DataGridView>("mTopicStyles");
			Assert.Equal(new[] { "Heading 1", "Heading 2", "Normal" }, Rows(used));
			Assert.Empty(Rows(topic));

			// Heading 2 is added before Heading 1, yet Heading 1 comes first, so the topic list
			// doesn't keep the order of adding; the used list keeps all three rows.
			Pick(used, "Heading 2");
			Click("mAdd");
			Pick(used, "Heading 1");
			Click("mAdd");
			Assert.Equal(new[] { "Heading 1", "Heading 2" }, Rows(topic));
			Assert.Equal("Heading 1|Heading 2", Bag("attribute_TopicStyles"));
			Assert.Equal(3, used.Rows.Count);

			Pick(topic, "Heading 1");
			Click("mRemove");
			Assert.Equal(new[] { "Heading 2" }, Rows(topic));
			Assert.Equal("Heading 2", Bag("attribute_TopicStyles"));
		}

		[Fact]
		public void Job6to8_StylesheetRefusesMissingCss_MapAndUnmapParagraphAndCharacterStyles()
		{
			ToStyles();
			// These two clicks pass the new-topic styles and options pages.
			Click(Next);
			Click(Next);
			Assert.Equal("SelectStylesheetMS Word", Page);
			Set("sync_attribute_Stylesheet", Path.Combine(mDir, "missing.css"));
			Click(Next);
			Assert.Equal("SelectStylesheetMS Word", Page);
			Assert.Contains("missing.css does not exist", mErr.ToString());

			string css = Path.Combine(mDir, "site.css");
			File.WriteAllText(css, "p.Note { color: red; }\nspan.Key { font-weight: bold; }\n");
			Set("sync_attribute_Stylesheet", css);
			// Not preserving source styles stores False in the bag and disables the
			// inline-formatting option.
			Get<RadioButton>("mDontPreserve").PerformClick();
			Assert.Equal("False", Bag("attribute_PreserveSourceStyles"));
			Assert.False(Get<CheckBox>("sync_attribute_ConvertInlineFormatting").Enabled);
			Click(Next);
			Assert.Equal("MapStylesParaMS Word", Page);

			var para = mWiz.ImportDocument.ParagraphStylesMap;
			DataGridView src = Get<DataGridView>("mTable"), tgt = Get<DataGridView>("mTargetTable");
			Assert.Contains("p.Note", Rows(tgt));
			Assert.Contains("p", Rows(tgt));
			Pick(src, "Heading 1");
			Pick(tgt, "p.Note");
			Click("mMap");
			Assert.Equal("p.Note", para["Heading 1"].Key);
			Assert.Equal("p.Note", src.SelectedRows[0].Cells["TargetStyle"].Value);
			Pick(src, "Normal");
			// The key is stored as p.(MS Word Style) with type WordStyle, while the grid shows the
			// tag with the style name, p.Normal.
			Pick(tgt, "p.(MS Word Style)");
			Click("mMap");
			Assert.Equal("p.(MS Word Style)", para["Normal"].Key);
			Assert.Equal(StyleMappingType.WordStyle, Enum.Parse(typeof(StyleMappingType), para["Normal"].Value));
			Assert.Equal("p.Normal", src.SelectedRows[0].Cells["TargetStyle"].Value);
			// Unmap acts on every selected row at once and removes their map entries.
			Pick(src, "Heading 1", "Normal");
			Click("mUnmap");
			Assert.False(para.ContainsKey("Heading 1") || para.ContainsKey("Normal"));
			Assert.Null(src.SelectedRows[0].Cells["TargetStyle"].Value);

			Click(Next);
			Assert.Equal("MapStylesCharMS Word", Page);
			var chars = mWiz.ImportDocument.CharacterStylesMap;
			// The character page has its own grids with the same names, so they are fetched again
			// from the now current page.
			src = Get<DataGridView>("mTable");
			tgt = Get<DataGridView>("mTargetTable");
			Assert.Contains("Emphasis", Rows(src));
			Pick(src, "Emphasis");
			Pick(tgt, "span.Key");
			Click("mMap");
			Assert.Equal("span.Key", chars["Emphasis"].Key);
			Click("mUnmap");
			Assert.False(chars.ContainsKey("Emphasis"));
		}
	}
}
