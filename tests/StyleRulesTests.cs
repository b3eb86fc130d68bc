/*
 * Checks how WordStylesImporter turns a style map and the document's legacy and preserve flags
 * into target tags, how the scanning wrapper skips unchanged .docx files, how
 * WordImporterViewModel writes mappings back to the document, and how saved option names load
 * back. Each test builds a CatapultImportWordFile in memory and fills its paragraph and character
 * maps through Pair. Tag, Str and Maps flatten each result to one string, so a whole mode is
 * checked in one assertion. Source files go into a per-test temporary folder that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.CatapultMsWordImportKit;
using TELTATRO.CatapultMsWordImportUserInterfaceKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using Xunit;

namespace TELTATRO.Tests
{
	/// <summary>The style mapping rules of WordStylesImporter, the scan cache, the view model's hand-over and stored option names.</summary>
	public class StyleRulesTests : IDisposable
	{
		const StyleCategory P = StyleCategory.Paragraph, C = StyleCategory.Character;
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own empty folder under
		/// the temp path, deleted with everything in it.
		/// </summary>
		readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose() => Directory.Delete(mDir, true);

		/// <summary>
		/// Map entries hold the target tag and the mapping type as a string, so a test can store a
		/// lower-case or null type and see how it is read.
		/// </summary>
		static KeyValuePair<string, string> Pair(string tag, string type) => new KeyValuePair<string, string>(tag, type);

		/// <summary>
		/// Gives tag:W for the Word type, tag:N for Normal and tag:? for anything else; for
		/// example, blockquote mapped as Normal gives blockquote:N.
		/// </summary>
		static string Tag(WordStylesImporter imp, StyleCategory c, string style)
		{
			var p = imp.GetTargetStyleTag(c, style);
			return p.Key + ":" + (p.Value == StyleMappingType.Word ? "W" : p.Value == StyleMappingType.Normal ? "N" : "?");
		}

		/// <summary>
		/// Each entry is written as style=tag:type, comma-joined in the map's own enumeration
		/// order, so an assertion also fixes the order of entries.
		/// </summary>
		static string Str(ImportStyleMap map) => string.Join(",", map.Select(e => e.Key + "=" + e.Value.Key + ":" + e.Value.Value));

		static string Maps(IStylesImporter imp, StyleCategory c) => Str((ImportStyleMap)imp.GetMappedStyles(c));

		string Docx(string name, params (string, string)[] paragraphs)
		{
			string path = Path.Combine(mDir, name);
			DocxBuilder.Write(path, paragraphs);
			return path;
		}

		[Fact]
		public void TargetTagAndAutoMapRules()
		{
			var doc = new CatapultImportWordFile(null);
			doc.ParagraphStylesMap["Body"] = Pair("p.Body", "Word");
			doc.ParagraphStylesMap["Lower"] = Pair("p.Lower", "word");
			doc.ParagraphStylesMap["Untyped"] = Pair("p.U", null);
			doc.ParagraphStylesMap["Note"] = Pair("blockquote", "Normal");
			doc.CharacterStylesMap["Code"] = Pair("code", "Word");
			var imp = new WordStylesImporter(doc, null, false, null);
			// (legacy, preserve source styles) -> target tags of: mapped Word/word/untyped/Normal, unmapped paragraph, mapped and unmapped character style
			var expected = new Dictionary<(bool, bool), string>
			{
				// Both non-legacy modes agree: mapped styles keep their tag, lower-case and null
				// types count as Word, and an unmapped paragraph becomes p.(MS Word Style). Legacy
				// with preserve differs only in mapping the unmapped Emphasis to span.Emphasis.
				// Legacy without preserve turns every Word mapping into Normal and the unmapped
				// paragraph into plain p.
				[(false, false)] = "p.Body:W,p.Lower:W,p.U:W,blockquote:N,p.(MS Word Style):W,code:W,:W",
				[(false, true)] = "p.Body:W,p.Lower:W,p.U:W,blockquote:N,p.(MS Word Style):W,code:W,:W",
				[(true, true)] = "p.Body:W,p.Lower:W,p.U:W,blockquote:N,p.(MS Word Style):W,code:W,span.Emphasis:W",
				[(true, false)] = "p.Body:N,p.Lower:N,p.U:N,blockquote:N,p:N,code:N,:W",
			};
			foreach (var mode in expected)
			{
				// One importer serves all four modes, so these flags are read from the document at
				// each lookup, not when the importer is built.
				doc.UseLegacyMappingBehavior = mode.Key.Item1;
				doc.PreserveSourceStyles = mode.Key.Item2;
				Assert.Equal(mode.Value, string.Join(",", new[] { Tag(imp, P, "Body"), Tag(imp, P, "Lower"), Tag(imp, P, "Untyped"),
					Tag(imp, P, "Note"), Tag(imp, P, "Normal"), Tag(imp, C, "Code"), Tag(imp, C, "Emphasis") }));
			}
			// Framework documents map to Word classes, Unknown to plain tags (headings and hyperlinks by name), other types to nothing.
			var auto = new[] { (DocumentType.FrameworkStyles1, P, "Heading 2"), (DocumentType.FrameworkStyles2, P, "Body"),
				(DocumentType.FrameworkStyles1, C, "Hyperlink"), (DocumentType.FrameworkStyles2, C, "Emphasis"), (DocumentType.Unknown, P, "Heading 6"),
				(DocumentType.Unknown, P, "Body"), (DocumentType.Unknown, C, "Hyperlink"), (DocumentType.Unknown, C, "Emphasis"),
				(DocumentType.MicrosoftWordImport, P, "Heading 1") }.Select(a => imp.AutoMapStyle(a.Item3, a.Item2, a.Item1)).Select(p => p.Key + ":" + p.Value);
			// Heading 2 gives h2 and Hyperlink gives a. Under Unknown, Emphasis gets an empty tag
			// of type Normal, and the MicrosoftWordImport case prints a bare colon because both
			// key and value come out empty.
			Assert.Equal("h2.(MS Word Style):Word,p.(MS Word Style):Word,a.(MS Word Style):Word,span.(MS Word Style):Word,h6:Normal,p:Normal,a:Normal,:Normal,:",
				string.Join(",", auto));
		}

		[Fact]
		public void EditorReimportRestoresSavedMappings()
		{
			var doc = new CatapultImportWordFile(null);
			doc.ParagraphStylesMap["Heading 1"] = Pair("h2", "Normal");
			doc.ParagraphStylesMap["Body"] = Pair("p.Body", "Word");
			var imp = new WordStylesImporter(doc, new Url(mDir), true, new MsWordImporter());
			var expected = new Dictionary<(bool, bool), string>
			{
				// Every mode keeps the saved h2 for Heading 1. Legacy without preserve also turns
				// Body's saved Word mapping and the unmapped Normal into p as Normal. Character
				// styles are mapped only in legacy with preserve, as span plus the style name.
				[(false, false)] = "Heading 1=h2:Normal,Body=p.Body:Word,Normal=p.Normal:Word|",
				[(true, false)] = "Heading 1=h2:Normal,Body=p:Normal,Normal=p:Normal|",
				[(true, true)] = "Heading 1=h2:Normal,Body=p.Body:Word,Normal=p.Normal:Word|Emphasis=span.Emphasis:Word,Hyperlink=span.Hyperlink:Word",
			};
			foreach (var mode in expected)
			{
				doc.UseLegacyMappingBehavior = mode.Key.Item1;
				doc.PreserveSourceStyles = mode.Key.Item2;
				// The groups are rebuilt for each mode, so every assertion sees groups generated
				// under the current flags.
				imp.StyleGroups.Clear();
				imp.StyleGroups.Add(imp.GenerateStyleGroup<ImportBlockStyle>(null, new StringList { "Heading 1", "Body", "Normal" }, P, null));
				imp.StyleGroups.Add(imp.GenerateStyleGroup<ImportInlineStyle>(null, new StringList { "Emphasis", "Hyperlink" }, C, null));
				Assert.Equal(mode.Value, Maps(imp, P) + "|" + Maps(imp, C));
			}
		}

		[Fact]
		public void UnchangedFilesAreNotScannedAgain()
		{
			var doc = new CatapultImportWordFile(null);
			string docx = Docx("a.docx", ("Heading1", "Title"), ("Normal", "Text"));
			doc.Files.Add(new Url(docx));
			var w = new WordImporterControllerWrapper(new PropertyBag('/'), new ExecContext(), doc);
			try
			{
				// The first scan turns the one source into one XML file and records its paragraph
				// styles, listing the id Heading1 as Heading 1.
				Assert.True(w.ScanSourceFiles());
				UrlList xml = w.WordImporterController.XmlFiles;
				Assert.True(xml.Single().DoesFileExist());
				Assert.Contains("Heading 1", doc.UsedParagraphStyles);
				// A scan that is skipped leaves this null and keeps the same XmlFiles instance,
				// which the next three lines check.
				doc.UsedParagraphStyles = null;
				Assert.True(w.ScanSourceFiles());
				Assert.Same(xml, w.WordImporterController.XmlFiles);
				Assert.Null(doc.UsedParagraphStyles);
				// Once the source is rewritten with other content, the scan runs again, builds a
				// new file list and replaces the styles instead of adding to them.
				DocxBuilder.Write(docx, new[] { ("Heading2", "Changed") });
				Assert.True(w.ScanSourceFiles());
				Assert.NotSame(xml, w.WordImporterController.XmlFiles);
				Assert.Contains("Heading 2", doc.UsedParagraphStyles);
				Assert.DoesNotContain("Heading 1", doc.UsedParagraphStyles);
				// A failed scan is not remembered: the same files are scanned, and fail, again.
				File.WriteAllText(docx, "not a zip");
				Assert.False(w.ScanSourceFiles());
				Assert.False(w.ScanSourceFiles());
			}
			finally
			{
				Directory.Delete(w.TempFolder.ToFileSystemPath(), true);
			}
		}

		[Fact]
		public async Task ViewModelHandsMappingsToImportDocument()
		{
			var doc = new CatapultImportWordFile(null) { ImportFolder = "Imported" };
			doc.Files.Add(new Url(Docx("b.docx", ("Heading1", "Title"), ("Normal", "Some {Emphasis:text}"))));
			var bag = new PropertyBag('/');
			var existing = new WordImporterViewModel(doc, bag, false, false);
			var vm = new WordImporterViewModel(doc, bag, false);
			try
			{
				// An update from the four-argument view model with no scan leaves ImportFolder as
				// set; the scanned view model's update clears it.
				existing.UpdateImportDocument();
				Assert.Equal("Imported", doc.ImportFolder);
				await vm.ScanSourceFilesAsync();
				vm.UpdateImportDocument();
				Assert.Null(doc.ImportFolder);
				Assert.Equal("Heading 1", string.Join(",", doc.NewTopicStyles));
				// After the scan every used style is mapped as Word: h1 plus the id Heading1,
				// p.Normal for body text, and span.Emphasis for the marked run.
				Assert.Equal("Heading 1=h1.Heading1:Word,Normal=p.Normal:Word|Emphasis=span.Emphasis:Word", Str(doc.ParagraphStylesMap) + "|" + Str(doc.CharacterStylesMap));
				Assert.True(doc.PreserveMappedStyles);
				// The user maps the paragraph styles, then all styles, to stylesheet styles: Word's are kept while any maps to one.
				foreach (bool all in new[] { false, true })
				{
					foreach (MappedStyle m in vm.StyleGroups.Where(g => all || g.StyleCategory == P).SelectMany(g => g.MappedStyles))
					{
						// The first named stylesheet entry is plain p for paragraphs and plain
						// span for characters, as the expected maps show.
						m.TargetStyle = m.StyleList.First(i => i.Type == StyleMappingType.Normal && i.Name != "");
					}
					vm.UpdateImportDocument();
					Assert.Equal("Heading 1=p:Normal,Normal=p:Normal|Emphasis=" + (all ? "span:Normal" : "span.Emphasis:Word"), Str(doc.ParagraphStylesMap) + "|" + Str(doc.CharacterStylesMap));
					// PreserveMappedStyles stays true while Emphasis still maps to a Word style
					// and turns false once no style does.
					Assert.Equal(!all, doc.PreserveMappedStyles);
				}
			}
			finally
			{
				Directory.Delete(existing.ImporterControllerWrapper.TempFolder.ToFileSystemPath(), true);
				Directory.Delete(vm.ImporterControllerWrapper.TempFolder.ToFileSystemPath(), true);
			}
		}

		[Fact]
		public void StoredOptionNamesReadBackAsTheSameOption()
		{
			string flimp = Path.Combine(mDir, "a.flimp");
			// CssStylesheetOnly is saved under a name that loads as ApplySelectedTableStylesheet.
			var doc = new CatapultImportWordFile(null) { TableStyles = TableStyleOption.CssStylesheetOnly };
			// Mapping types are stored as enum names; WordStyle reads back as the Word type and
			// Flare as Normal.
			doc.ParagraphStylesMap["Body"] = Pair("p.Body", StyleMappingType.WordStyle.ToString());
			doc.CharacterStylesMap["Code"] = Pair("code", StyleMappingType.Flare.ToString());
			doc.Save(new Url(flimp));
			var back = new CatapultImportWordFile(null);
			Assert.True(back.TryLoad(new Url(flimp), true));
			Assert.Equal(TableStyleOption.ApplySelectedTableStylesheet, back.TableStyles);
			var imp = new WordStylesImporter(back, null, false, null);
			Assert.Equal("p.Body:W|code:N", Tag(imp, P, "Body") + "|" + Tag(imp, C, "Code"));
			// False for the paragraph map, whose one entry is a Word style, and true for the
			// character map, whose one entry is Flare.
			Assert.False(imp.IsMappedToFlareStyles(back.ParagraphStylesMap, P));
			Assert.True(imp.IsMappedToFlareStyles(back.CharacterStylesMap, C));
		}
	}
}
