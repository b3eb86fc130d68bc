/*
 * xUnit tests that drive the Word import end to end over .docx files written by DocxBuilder. They
 * run it three ways: headless through WordImporterControllerWrapper (ScanSourceFiles, then
 * ImportAsync), through ImportWizardDialog with the WinForms message loop pumped by hand, and by
 * calling SaveAsXmlProgressDialog's scan directly. Each test works in a fresh temporary folder
 * that its finally block deletes, and checks the written topics, TOCs, stylesheets and import
 * files by their text. ImportWizardDialogBase.HostProject is static state shared across tests, so
 * a test that sets it resets it to null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultMsWordImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using Xunit;
using Application = System.Windows.Forms.Application;
using Timer = System.Windows.Forms.Timer;

namespace TELTATRO.Tests
{
	/// <summary>The import itself: headless import and re-import, the wizard's Finish, the scan's error paths, the style preview.</summary>
	public class ImportTests
	{
		/// <summary>
		/// A GUID in "N" format (32 hex digits) gives each test its own folder under the temp path.
		/// </summary>
		static string NewDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Guide.docx (topics "Getting Started" and a long second one, a table at its end) and Notes.docx.</summary>
		static string[] Docs(string dir, string second = "Long Part")
		{
			// Each body paragraph is 80 copies of "word" joined by spaces, 80×4 + 79 = 399
			// characters, so the two of them overrun the 500-character limit set in ImportNew and
			// the topic begun by the second Heading1 is split in two. The second argument renames
			// that heading, which is how the re-import test changes the document.
			string a = Path.Combine(dir, "Guide.docx"), b = Path.Combine(dir, "Notes.docx");
			string text = string.Join(" ", Enumerable.Repeat("word", 80));
			DocxBuilder.Write(a, new[] { ("Heading1", "Getting Started"), ("Normal", "Read the {Emphasis:important} words."), ("Heading2", "Picture"),
				("Normal", "{image}"), ("Heading1", second), ("Normal", text), ("Normal", text) }, new[] { new[] { "Name", "Value" }, new[] { "x", "1" } });
			DocxBuilder.Write(b, new[] { ("Heading1", "Notes Topic"), ("Normal", "Plain notes.") });
			return new[] { a, b };
		}

		static string Read(string root, string file) => File.ReadAllText(Path.Combine(root, file));

		/// <summary>
		/// Reads a saved .flimp import file back into an import document so the tests can inspect
		/// its settings.
		/// </summary>
		static CatapultImportWordFile Load(string file)
		{
			CatapultImportWordFile doc = new CatapultImportWordFile((CatapultProject)null);
			doc.TryLoad(new Url(file), true);
			return doc;
		}

		/// <summary>The import, off the test thread so no WinForms context holds its continuations.</summary>
		static bool Run(Func<Task<bool>> import) => Task.Run(import).Result;

		/// <summary>A new project dir/Help from the two documents, the way the WPF wizard runs it (no dialogs).</summary>
		static string ImportNew(string dir, string[] files)
		{
			// "Heading 1" starts topics and maps to h1, so "Getting Started" becomes <h1>; the
			// Emphasis mapping to span.Key yields class="Key" in the output.
			CatapultImportWordFile doc = new CatapultImportWordFile((CatapultProject)null) { Files = new UrlList(files), UseMaxCharLimit = true, MaxCharLimit = 500,
				AddContinuedLinks = true, NewTopicStyles = new ValueStringList("Heading 1", '|') };
			doc.ParagraphStylesMap["Heading 1"] = new KeyValuePair<string, string>("h1", "Normal");
			doc.ParagraphStylesMap["Normal"] = new KeyValuePair<string, string>("p.(MS Word Style)", "Word");
			doc.CharacterStylesMap["Emphasis"] = new KeyValuePair<string, string>("span.Key", "Normal");
			// These two keys put the new project in dir/Help, the folder this method returns.
			PropertyBag bag = new PropertyBag(DialogPropertyPath.Delimiter);
			bag["attribute_ProjectName"] = "Help";
			bag["attribute_ProjectFolder"] = dir;
			WordImporterControllerWrapper wrapper = new WordImporterControllerWrapper(bag, new ExecContext(), doc);
			// The scan must succeed before the import, since the import works from what the scan
			// produced.
			Assert.True(wrapper.ScanSourceFiles());
			Assert.True(Run(() => wrapper.ImportAsync(null)));
			return Path.Combine(dir, "Help");
		}

		[Fact]
		public void HeadlessImportWritesTopicsTocAndImportFile()
		{
			string dir = NewDir();
			try
			{
				// A snapshot of the ImportTarget_* folders already in the temp path, so the check
				// after the import sees only folders it left behind, and there must be none.
				string[] targets = Directory.GetDirectories(Path.GetTempPath(), "ImportTarget_*");
				string root = ImportNew(dir, Docs(dir));
				Assert.Empty(Directory.GetDirectories(Path.GetTempPath(), "ImportTarget_*").Except(targets));
				string content = Path.Combine(root, "Content");
				Assert.True(File.Exists(Path.Combine(root, "Help.flprj")));
				string first = Read(content, "Getting_Started.htm");
				Assert.Contains("<title>Getting Started</title>", first);
				Assert.Contains("<h1>Getting Started</h1>", first);
				Assert.Contains("<p class=\"Normal\">Read the <span class=\"Key\">important</span> words.</p>", first);
				Assert.Contains("<img src=\"Resources/Images/Guide_Image.png\"", first);
				Assert.True(File.Exists(Path.Combine(content, "Resources", "Images", "Guide_Image.png")));
				string part1 = Read(content, "Long_Part.htm"), part2 = Read(content, "Long_Part1.htm");
				Assert.Contains("(continued in <a href=\"Long_Part1.htm\">Long Part</a>)", part1);
				Assert.DoesNotContain("<table", part1);
				Assert.Contains("<title>Long Part</title>", part2);
				Assert.Contains("<table", part2);
				Assert.Contains("Plain notes.", Read(content, "Notes_Topic.htm"));
				XDocument toc = XDocument.Load(Path.Combine(root, "Project", "TOCs", "Guide.fltoc"));
				// "Long Part" is listed twice because each half of the split topic gets its own
				// TOC entry.
				Assert.Equal(new[] { "Getting Started", "Long Part", "Long Part", "Notes Topic" }, toc.Descendants("TocEntry").Select(e => (string)e.Attribute("Title")));
				Assert.True(File.Exists(Path.Combine(dir, "Guide.flimp")));
				// The import file is saved both beside the source documents and under
				// Project/Imports; the copy under the project is the one read back.
				CatapultImportWordFile saved = Load(Path.Combine(root, "Project", "Imports", "Guide.flimp"));
				Assert.InRange(saved.LastImport, DateTime.Now.AddMinutes(-5), DateTime.Now);
				Assert.Contains(saved.GeneratedFiles, s => s.Url.ToFileSystemPath() == Path.Combine(content, "Long_Part1.htm"));
				// The intermediate XML made from each .docx must not be left beside the sources.
				Assert.False(File.Exists(Path.Combine(dir, "Guide.xml")) || File.Exists(Path.Combine(dir, "Notes.xml")));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void HeadlessReimportReplacesEarlierOutputs()
		{
			string dir = NewDir();
			try
			{
				string root = ImportNew(dir, Docs(dir));
				// Rewrites both documents so the second topic of Guide.docx becomes "Other Part".
				string[] files = Docs(dir, "Other Part");
				string content = Path.Combine(root, "Content");
				// The re-import targets the project created above, located by its .flprj file.
				CatapultProject project = new CatapultProject { SourceUrl = new Url(Path.Combine(root, "Help.flprj")) };
				// The saved import file carries the earlier settings and the list of files that
				// import generated.
				CatapultImportWordFile doc = Load(Path.Combine(root, "Project", "Imports", "Guide.flimp"));
				WordImporterControllerWrapper wrapper = new WordImporterControllerWrapper(null, new ExecContext(), doc, false);
				Assert.True(wrapper.ScanSourceFiles());
				Assert.True(Run(() => wrapper.ImportAsync(project)));
				Assert.Contains("<title>Other Part</title>", Read(content, "Other_Part.htm"));
				// Outputs of the last import (GeneratedFiles) are replaced: same names written over, not numbered.
				Assert.True(File.Exists(Path.Combine(content, "Getting_Started.htm")) && !File.Exists(Path.Combine(content, "Getting_Started1.htm")));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		/// <summary>
		/// Flattens a control tree depth first, each control before its children, so buttons and
		/// check boxes nested in panels and pages are found.
		/// </summary>
		static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

		static void Click(Control root, string text)
		{
			// Only an enabled button counts, and First throws when there is none, so a page that
			// never enables the button fails the test right here. DoEvents then lets the click's
			// effects run before the next step.
			All(root).OfType<Button>().First(b => b.Text == text && b.Enabled).PerformClick();
			Application.DoEvents();
		}

		/// <summary>Shows the wizard, goes through its pages, clicks Finish and answers the results dialog; the results must show and the host see OK.</summary>
		static void Finish(ImportWizardDialog wizard, Action pages)
		{
			// Finish can open modal dialogs (progress, errors, results) that run their own message
			// loop, so the call would not return while one is open; a WinForms Timer still ticks
			// inside such a loop and is what answers them.
			bool resultsShown = false;
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					// An error box, or a progress dialog stopped by one, is closed: the test then fails instead of waiting.
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != wizard).ToList())
						if (form is ResultDialog)
							(resultsShown, form.DialogResult) = (true, DialogResult.OK);
						else
							All(form).OfType<Button>().FirstOrDefault(b => (b.Text == "OK" || b.Text == "Close") && b.Enabled)?.PerformClick();
				};
				wizard.Show();
				Application.DoEvents();
				pages();
				timer.Start();
				wizard.FinishButton.PerformClick();
				// Pumps messages for up to 600 × 50 ms = 30 seconds while the wizard stays open,
				// then lets the asserts fail rather than hang.
				for (int i = 0; i < 600 && !wizard.IsDisposed && wizard.Visible; i++)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}
				Assert.Equal(DialogResult.OK, wizard.DialogResult);
				Assert.True(resultsShown);
			}
		}

		/// <summary>The new project dir/Help from Guide.docx and Notes.docx through the wizard, with dir/style.css as its stylesheet; Finish on the last page, or on the first one, before any scan.</summary>
		static string FinishNewProject(string dir, bool throughPages = true)
		{
			string[] files = Docs(dir);
			// A null host project makes the wizard create a new project instead of importing into
			// an open one.
			ImportWizardDialogBase.HostProject = null;
			using (ImportWizardDialog wizard = new ImportWizardDialog(true))
			{
				wizard.PropertyBag["attribute_ProjectName"] = "Help";
				wizard.PropertyBag["attribute_ProjectFolder"] = dir;
				wizard.PropertyBag["attribute_SourceFiles"] = string.Join("|", files);
				wizard.PropertyBag["attribute_TopicStyles"] = "Heading 1";
				wizard.PropertyBag["attribute_MaxCharLimit"] = "500";
				// The stylesheet is written before the wizard runs; the test below expects it
				// copied to Content/Resources/Stylesheets.
				File.WriteAllText(Path.Combine(dir, "style.css"), "p { color: red; }");
				wizard.PropertyBag["attribute_Stylesheet"] = Path.Combine(dir, "style.css");
				Finish(wizard, () =>
				{
					if (!throughPages)
						return;
					// Two Next clicks reach the break-on-styles page, one more the options page,
					// where the character limit is switched on; the saved import file is later
					// checked for UseMaxCharLimit="true".
					Click(wizard, "Next >");
					Click(wizard, "Next >");
					Assert.True(wizard.FindPage("BreakOnStylesMS Word").Visible);
					Click(wizard, "Next >");
					Assert.True(wizard.FindPage("OptionsMS Word").Visible);
					All(wizard).OfType<CheckBox>().First(c => c.Name == "sync_attribute_UseMaxCharLimit").Checked = true;
				});
			}
			return Path.Combine(dir, "Help");
		}

		[Fact]
		public void WizardFinishCreatesProjectWithTopicsAndImportFile()
		{
			string dir = NewDir();
			try
			{
				string root = FinishNewProject(dir), content = Path.Combine(root, "Content");
				Assert.Equal("Content/Resources/Stylesheets/style.css", (string)XDocument.Load(Path.Combine(root, "Help.flprj")).Root.Attribute("MasterStylesheet"));
				Assert.True(File.Exists(Path.Combine(content, "Resources", "Stylesheets", "style.css")));
				Assert.True(File.Exists(Path.Combine(dir, "Guide.flimp")));
				XElement saved = XDocument.Load(Path.Combine(root, "Project", "Imports", "Guide.flimp")).Root;
				Assert.Equal("500", (string)saved.Attribute("MaxCharLimit"));
				Assert.Equal("true", (string)saved.Attribute("UseMaxCharLimit"));
				Assert.Equal(new[] { "Heading 1" }, saved.Element("NewTopicStyles").Elements().Select(e => (string)e.Attribute("Name")));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void WizardFinishImportsIntoOpenProjectWithItsOwnStylesheet()
		{
			string dir = NewDir();
			try
			{
				// Creates the project with Finish on the first page, then records its first topic
				// so the import into the open project can be shown to leave it unchanged.
				string root = FinishNewProject(dir, false), content = Path.Combine(root, "Content");
				string css = Path.Combine(content, "Resources", "Stylesheets", "style.css"), first = Read(content, "Getting_Started.htm");
				string appendix = Path.Combine(dir, "Appendix.docx");
				DocxBuilder.Write(appendix, new[] { ("Heading1", "Appendix Topic"), ("Normal", "More.") });
				ImportWizardDialogBase.HostProject = new CatapultProject { SourceUrl = new Url(Path.Combine(root, "Help.flprj")) };
				using (ImportWizardDialog wizard = new ImportWizardDialog(false))
				{
					wizard.PropertyBag["attribute_SourceFiles"] = appendix;
					wizard.PropertyBag["attribute_Stylesheet"] = css;
					Finish(wizard, () =>
					{
						// Pages on until no enabled Next button is left, so the import runs from
						// the last page whatever their number.
						while (All(wizard).OfType<Button>().Any(b => b.Text == "Next >" && b.Enabled))
							Click(wizard, "Next >");
					});
				}
				// The new topic links the project's existing stylesheet; the stylesheet's text
				// must stay as it was written.
				Assert.Contains("href=\"Resources/Stylesheets/style.css\"", Read(content, "Appendix_Topic.htm"));
				Assert.Equal(first, Read(content, "Getting_Started.htm"));
				Assert.Equal("p { color: red; }", File.ReadAllText(css));
				Assert.True(File.Exists(Path.Combine(root, "Project", "TOCs", "Appendix.fltoc")) && File.Exists(Path.Combine(root, "Project", "Imports", "Appendix.flimp")));
			}
			finally
			{
				// HostProject is static and shared, so it is reset here even when an assert above
				// fails.
				ImportWizardDialogBase.HostProject = null;
				Directory.Delete(dir, true);
			}
		}

		/// <summary>A Word that saves some other XML (as Word saving a web page would). No parameterless constructor, so AppComponentLoader never picks it.</summary>
		sealed class ForeignXmlWord : IMsWordWrapper
		{
			public ForeignXmlWord(string xml) { Xml = xml; }
			readonly string Xml;
			public bool IsMinimumWordMLVersionInstalled(IWin32Window owner) => true;
			public void SaveAsXml(IUrl source, IUrl target) => File.WriteAllText(target.ToFileSystemPath(), Xml);
			public void Quit(bool saveChanges) { }
		}

		/// <summary>The scan as ImporterController.ScanSourceFiles runs it without UI.</summary>
		static SaveAsXmlProgressDialog Scan(ImporterController controller, string file, IMsWordWrapper word = null)
		{
			// Sets up the dialog the way the controller would and scans one file; its results are
			// read from Failed, OutUrls and the controller's messages.
			SaveAsXmlProgressDialog dlg = new SaveAsXmlProgressDialog { Urls = new UrlList(new[] { file }), Controller = controller, ExecContext = controller.ExecContext, TempUrl = controller.TempFolder };
			// The fake Word is put into the private field mWordWrapper by reflection; if that
			// field is renamed, GetField returns null and SetValue throws.
			if (word != null)
				typeof(SaveAsXmlProgressDialog).GetField("mWordWrapper", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dlg, word);
			dlg.Scan(true);
			return dlg;
		}

		[Fact]
		public void ScanReportsMissingOrBadDocumentsAndReusesNewerXml()
		{
			string dir = NewDir();
			try
			{
				// The scan's XML for Guide.docx goes to temp/Guide.xml, named after the document,
				// as the checks below expect.
				string guide = Docs(dir)[0], temp = Directory.CreateDirectory(Path.Combine(dir, "temp")).FullName, xml = Path.Combine(temp, "Guide.xml");
				CatapultImportWordFile doc = new CatapultImportWordFile((CatapultProject)null);
				ImporterController controller = new ImporterController { RunWithoutUI = true, ImportDocument = doc, TempFolder = new Url(temp) };
				// A file that does not exist fails the scan with an error naming it and records no
				// styles.
				SaveAsXmlProgressDialog missing = Scan(controller, Path.Combine(dir, "Missing.docx"));
				Assert.True(missing.Failed);
				Assert.Contains(controller.ExecContext.Messages, m => m.StartsWith("Error: Missing MS Word document.") && m.Contains("Missing.docx"));
				Assert.Empty(doc.UsedParagraphStyles);

				// A good document converts, and its XML goes into the temp folder, not beside the
				// .docx.
				Assert.False(Scan(controller, guide).Failed);
				Assert.False(File.Exists(Path.ChangeExtension(guide, "xml")));
				// The .docx is overwritten with text that is not a zip and the XML is dated a
				// minute ahead, so the XML is newer than the document. The rescan must therefore
				// reuse the XML instead of converting, which would fail on the broken file.
				File.WriteAllText(guide, "not a zip");
				File.SetLastWriteTime(xml, DateTime.Now.AddMinutes(1));
				SaveAsXmlProgressDialog reused = Scan(controller, guide);
				Assert.False(reused.Failed);
				Assert.Equal(xml, reused.OutUrls.Single().ToFileSystemPath());
				// The reused output's Tag still points back at the source document.
				Assert.Equal(guide, ((IUrl)reused.OutUrls[0].Tag).ToFileSystemPath());
				// The used styles are listed in the order the document first uses them; Emphasis
				// is the only character style because Docs uses no other braces style.
				Assert.Equal(new[] { "Heading 1", "Normal", "Heading 2" }, doc.UsedParagraphStyles);
				Assert.Equal(new[] { "Emphasis" }, doc.UsedCharacterStyles);
				Assert.Equal("h1", doc.ParagraphStylesMap["Heading 1"].Key);

				// The headless scan of a document Word can't convert fails, and its partial output goes.
				File.SetLastWriteTime(xml, DateTime.Now.AddMinutes(-1));
				doc.Files = new UrlList(new[] { guide });
				Assert.False(controller.ScanSourceFiles());
				Assert.False(File.Exists(xml));

				DocxBuilder.Write(guide, new[] { ("Normal", "Text") });
				// A valid document whose "Word" writes HTML fails the check of the saved XML,
				// which is then removed and reported as not a valid Word document.
				Assert.True(Scan(controller, guide, new ForeignXmlWord("<html><body/></html>")).Failed);
				Assert.False(File.Exists(xml));
				Assert.Contains(controller.ExecContext.Messages, m => m.StartsWith("Error: Not a valid MS Word document."));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void CharacterPreviewShowsTheWordStyleCss()
		{
			string dir = NewDir();
			// The preview writes to its own temporary file, outside dir, so it is deleted
			// separately in the finally block.
			IUrl temp = null;
			try
			{
				string[] files = Docs(dir);
				using (ImportWizardDialog wizard = new ImportWizardDialog(true))
				using (CustomWebBrowser web = new CustomWebBrowser())
				{
					wizard.PropertyBag["attribute_SourceFiles"] = string.Join("|", files);
					Assert.True(wizard.ScanSourceFiles());
					WordPreviewHelper.UpdateCharacterWordPreview(wizard, web, "Emphasis");
					temp = ((IWordImportDialog)wizard).TempUrl;
					string html = File.ReadAllText(temp.ToFileSystemPath());
					// Emphasis sets w:i, which the preview shows as font-style: italic.
					Assert.Contains("<span class=\"\" style=\"font-style: italic;", html);
				}
			}
			finally
			{
				Directory.Delete(dir, true);
				if (temp != null)
					File.Delete(temp.ToFileSystemPath());
			}
		}

		/// <summary>The WPF pages' choices, set on the import document as their bindings and the view model set them, reach the topics.</summary>
		[Fact]
		public void HeadlessImportAppliesTheWpfPagesChoices()
		{
			string dir = NewDir();
			try
			{
				// One document and one table stylesheet shared by three imports, each into its own
				// project named after its run (Keep, Css, Remove) inside dir.
				string guide = Path.Combine(dir, "Guide.docx"), sheet = Path.Combine(dir, "Tables.css");
				DocxBuilder.Write(guide, new[] { ("Heading1", "Chapter"), ("Normal", "Some {b:bold} text."), ("Normal", "{page}"), ("Normal", "Second page.") },
					new[] { new[] { "Name", "Value" } }, tableStyle: "GridTable");
				File.WriteAllText(sheet, "table { border: none; }");
				// Each run pairs one inline-formatting choice with one page-break choice; the
				// checks below compare the three projects' topics.
				var runs = new[] { ("Keep", InlineFormattingOption.PreserveOriginalFormattingWithoutStyles, PageBreakOption.ApplyPageBreakStyleToFirstPageOfEachTopic),
					("Css", InlineFormattingOption.PreserveOriginalFormattingWithStyles, PageBreakOption.ApplyPageBreakStyleToCombinedTopics),
					("Remove", InlineFormattingOption.ReplaceOriginalFormattingWithStyles, PageBreakOption.DoNotApplyPageBreakStyles) };
				foreach ((string name, InlineFormattingOption inline, PageBreakOption breaks) in runs)
				{
					CatapultImportWordFile doc = new CatapultImportWordFile((CatapultProject)null) { Files = new UrlList(new[] { guide }), NewTopicStyles = new ValueStringList("Heading 1", '|'),
						InlineFormatting = inline, PageBreaks = breaks, TableStyles = TableStyleOption.ApplyOriginalTableStyleAndCssSheet, TableStyleSheet = new Url(sheet) };
					// A Word-type mapping to h1.Heading1 makes the heading <h1 class="Heading1">
					// and carries the Word style's CSS; its w:sz of 32 half-points becomes
					// font-size: 16pt.
					doc.ParagraphStylesMap["Heading 1"] = new KeyValuePair<string, string>("h1.Heading1", StyleMappingType.Word.ToString());
					PropertyBag bag = new PropertyBag(DialogPropertyPath.Delimiter);
					bag["attribute_ProjectName"] = name;
					bag["attribute_ProjectFolder"] = dir;
					WordImporterControllerWrapper wrapper = new WordImporterControllerWrapper(bag, new ExecContext(), doc);
					Assert.True(wrapper.ScanSourceFiles());
					Assert.True(Run(() => wrapper.ImportAsync(null)));
				}
				Func<string, string, string> read = (run, file) => Read(Path.Combine(dir, run, "Content"), file);
				// Single throws unless the project has exactly one generated stylesheet.
				Func<string, string> generated = run => File.ReadAllText(Directory.GetFiles(Path.Combine(dir, run, "Content", "Resources", "Stylesheets")).Single());
				string saved = Path.Combine(dir, "Keep", "Project", "Imports", "Guide.flimp");
				string keep = read("Keep", "Chapter.htm"), second = read("Keep", "Second_page.htm"), css = read("Css", "Chapter.htm"), remove = read("Remove", "Chapter.htm");
				// Page breaks: a new topic at the break; kept in the topic as a page-breaking element; ignored. Saved, and read back.
				Assert.DoesNotContain("Second page.", keep);
				// In the Keep run the page break starts a new topic, and its file name comes from
				// its first paragraph, "Second page.".
				Assert.Contains("<body><p class=\"Normal\">Second page.</p>", second);
				// The Css run keeps the break inside the topic as an empty div with
				// page-break-before: always.
				Assert.Contains("text.</p><div style=\"page-break-before: always;\"></div><p class=\"Normal\">Second page.</p>", css);
				Assert.Contains("text.</p><p>Second page.</p>", remove);
				Assert.Equal(PageBreakOption.UsePageBreaks, Load(saved).PageBreaks);
				// The Word table style as a rule and class; the chosen table stylesheet copied and linked from the topics with a table.
				Assert.Contains("<table class=\"GridTable\">", second);
				// GridTable's top border is w:sz 8 in eighths of a point, so 1pt, with color
				// FF0000 as #FF0000; the shaded cells' fill DDEEFF becomes the cells'
				// background-color.
				Assert.Contains("table.GridTable\r\n{\r\n\tborder-collapse: collapse;\r\n\tborder-top: 1pt solid #FF0000;\r\n}", generated("Keep"));
				Assert.Contains("table.GridTable td, table.GridTable th\r\n{\r\n\tbackground-color: #DDEEFF;", generated("Keep"));
				Assert.Contains("<link href=\"Resources/TableStyles/Tables.css\" rel=\"stylesheet\"", second);
				// Only topics that contain a table link the table stylesheet, and Chapter.htm in
				// the Keep run has none.
				Assert.DoesNotContain("TableStyles", keep);
				Assert.Equal("table { border: none; }", read("Keep", "Resources/TableStyles/Tables.css"));
				// Inline formatting: kept as style attributes, converted to classes, removed (the WinForms wizard's settings, nothing new saved).
				Assert.Contains("<p class=\"Normal\">Some <span style=\"font-weight: bold;\">bold</span> text.</p>", keep);
				// With classes, the direct bold becomes a generated class, span_1, whose rule
				// holds the bold.
				Assert.Contains("<p class=\"Normal\">Some <span class=\"span_1\">bold</span> text.</p>", css);
				Assert.Contains("span.span_1\r\n{\r\n\tfont-weight: bold;\r\n}", generated("Css"));
				Assert.Contains("<p>Some <b>bold</b> text.</p>", remove);
				// The inline-formatting choice is not written to the saved import file.
				Assert.Null(XDocument.Load(saved).Root.Attribute("InlineFormatting"));
				// A Word-type target keeps the Word style's CSS under its own class.
				Assert.Contains("<h1 class=\"Heading1\">Chapter</h1>", remove);
				Assert.Contains("h1.Heading1\r\n{\r\n\tfont-size: 16pt;\r\n\tfont-weight: bold;", generated("Remove"));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
