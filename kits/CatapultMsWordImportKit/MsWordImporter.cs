using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;

namespace TELTATRO.CatapultMsWordImportKit
{
	/// <summary>
	/// Converts the Word 2003 XML files of a scan (SourceUrls) into a help project under TemporaryProject: XHTML topics,
	/// stylesheets, images, page layouts and a TOC, listed in OutputUrls. Also answers the wizard's questions about
	/// the Word styles the documents use.
	/// </summary>
	public class MsWordImporter : IImporter
	{
		private static readonly XNamespace W = WordMLDocument.W;
		private static readonly XNamespace X = TopicWriter.X;

		private UrlList mSourceUrls;
		private List<WordMLDocument> mDocuments;
		private HashSet<string> mTaken;
		private Dictionary<string, string> mImages;
		private string mBase;
		private string mProjectBase;

		/// <summary>One topic: a run of top-level blocks of one document.</summary>
		private class Topic
		{
			public WordMLDocument Doc;
			public List<int> Blocks = new List<int>();
			public string Title, NameBase, File;
			public int Level = 1;
			public Topic ContinuedFrom, ContinuedIn;
			public List<XElement> Body;
		}

		#region Properties

		/// <summary>The target project (its files are the ones not to be overwritten).</summary>
		public CatapultProject Project { get; set; }
		/// <summary>The project the output is written into (a temporary folder laid out like the target).</summary>
		public CatapultProject TemporaryProject { get; set; }
		public CatapultImportWordFile ImportDocument { get; set; }
		public bool NewProjectImport { get; set; }
		/// <summary>Project-relative paths of existing files that must not be replaced.</summary>
		public StringList NonOverwritableFiles { get; set; }
		/// <summary>Earlier outputs the user has changed: a page layout among them is kept as the user left it.</summary>
		public UrlTimeStampList ChangedPageLayoutFiles { get; } = new UrlTimeStampList();
		public bool Failed { get; private set; }
		/// <summary>Every file the last import wrote.</summary>
		public UrlList OutputUrls { get; } = new UrlList();

		/// <summary>The Word 2003 XML files (Tag: the source document); other files are skipped.</summary>
		public UrlList SourceUrls
		{
			get { return mSourceUrls; }
			set
			{
				mSourceUrls = value;
				mDocuments = null;
			}
		}

		#endregion

		#region Styles

		private List<WordMLDocument> Documents()
		{
			if (mDocuments == null)
			{
				List<WordMLDocument> docs = new List<WordMLDocument>();
				foreach (Url url in mSourceUrls ?? new UrlList())
				{
					WordMLDocument doc = WordMLDocument.TryLoad(url.ToFileSystemPath(), (url.Tag as IUrl)?.ToFileSystemPath());
					if (doc != null)
					{
						docs.Add(doc);
					}
				}
				mDocuments = docs;
			}
			return mDocuments;
		}

		/// <summary>Display names of the paragraph styles the bodies use (a paragraph without one uses the default style).</summary>
		public StringList GetUsedParagraphStyles()
		{
			return UsedStyles(doc => doc.Root.Element(W + "body")?.Descendants(W + "p").Where(p => !WordMLDocument.InHeaderOrFooter(p))
				.Select(doc.ParagraphStyleName));
		}

		/// <summary>Display names of the character styles the bodies' runs use.</summary>
		public StringList GetUsedCharacterStyles()
		{
			return UsedStyles(doc => doc.Root.Element(W + "body")?.Descendants(W + "r").Where(r => !WordMLDocument.InHeaderOrFooter(r))
				.Select(doc.RunStyle).Where(s => s != null).Select(s => s.DisplayName));
		}

		private StringList UsedStyles(Func<WordMLDocument, IEnumerable<string>> names)
		{
			StringList list = new StringList();
			foreach (WordMLDocument doc in Documents())
			{
				list.AddUnique(names(doc) ?? Enumerable.Empty<string>());
			}
			return list;
		}

		/// <summary>Adds a default entry for each used heading style ("Heading 2" to h2) that the document's map lacks.</summary>
		public void AssureMappedParagraphStyles(CatapultImportWordFile doc)
		{
			ImportStyleMap map = doc.ParagraphStylesMap;
			IEnumerable<string> used = (doc.UsedParagraphStyles ?? new StringList()).Concat(GetUsedParagraphStyles());
			foreach (string name in used.Distinct())
			{
				Match heading = Regex.Match(name, "^[Hh]eading ([1-6])$");
				if (heading.Success && !map.ContainsKey(name))
				{
					string tag = "h" + heading.Groups[1].Value;
					map[name] = doc.PreserveSourceStyles
						? new KeyValuePair<string, string>(tag + "." + TopicWriter.WordStyleMarker, "Word")
						: new KeyValuePair<string, string>(tag, "Normal");
				}
			}
		}

		/// <summary>
		/// A new CssRulesetItem with the style's paragraph and run properties (its basedOn chain resolved);
		/// MultiplePropertyValue when the documents define it differently; null when no document has it.
		/// </summary>
		public object GetCssStylesForWordStyle(string wordStyleName)
		{
			List<CssRulesetItem> definitions = new List<CssRulesetItem>();
			foreach (WordMLDocument doc in Documents())
			{
				WordStyle style = doc.Styles.Values.FirstOrDefault(s => s.DisplayName == wordStyleName) ?? doc.Style(wordStyleName);
				if (style == null)
				{
					continue;
				}
				CssRulesetItem item = new CssRulesetItem();
				foreach (KeyValuePair<string, string> kv in doc.StyleDeclarations(style))
				{
					item[kv.Key] = kv.Value;
				}
				if (!definitions.Any(d => d.ToBodyString() == item.ToBodyString()))
				{
					definitions.Add(item);
				}
			}
			return definitions.Count == 0 ? null : definitions.Count == 1 ? (object)definitions[0] : new MultiplePropertyValue(definitions);
		}

		#endregion

		#region Import

		public Task ImportAsync()
		{
			return Task.Run(() =>
			{
				Failed = false;
				OutputUrls.Clear();
				try
				{
					Import();
				}
				catch (Exception ex)
				{
					Failed = true;
					UA.ReportException("The Microsoft Word documents could not be imported.\n\n" + ex.Message);
				}
			});
		}

		/// <summary>Removes the XML files the scan made (those that name their source document).</summary>
		public void CleanUp()
		{
			foreach (Url url in mSourceUrls ?? new UrlList())
			{
				if (url.Tag != null && url.DoesFileExist())
				{
					FileSystem.Shared.TryDeleteFile(url);
				}
			}
			mDocuments = null;
		}

		private void Import()
		{
			CatapultImportWordFile settings = ImportDocument;
			List<WordMLDocument> docs = Documents();
			if (docs.Count == 0)
			{
				throw new InvalidOperationException("There are no Microsoft Word XML documents to import.");
			}
			mBase = Path.GetFullPath(TemporaryProject.BaseUrl.ToFileSystemPath());
			mProjectBase = Project?.SourceUrl == null ? null : Path.GetFullPath(Project.BaseUrl.ToFileSystemPath());
			mTaken = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			mImages = new Dictionary<string, string>();
			string content = Path.GetFullPath(TemporaryProject.ContentFolder.ToFileSystemPath());
			string resources = Path.Combine(content, "Resources");
			string topicFolder = content;
			string importFolder = settings.ImportFolder;
			if (!string.IsNullOrEmpty(importFolder) && Path.IsPathRooted(importFolder) && Project?.SourceUrl != null)
			{
				string projectContent = Path.GetFullPath(Project.ContentFolder.ToFileSystemPath());
				importFolder = importFolder.StartsWith(projectContent, StringComparison.OrdinalIgnoreCase) ? importFolder.Substring(projectContent.Length).TrimStart('\\', '/') : null;
			}
			if (!string.IsNullOrEmpty(importFolder))
			{
				topicFolder = Path.Combine(content, importFolder);
			}
			string name = Path.GetFileNameWithoutExtension(settings.SourceUrl?.Name ?? docs[0].Name);
			TopicWriter writer = new TopicWriter(settings, (doc, src) => SaveImage(Path.Combine(resources, "Images"), doc, src));

			List<string> sheets = new List<string>();
			string chosen = CopyStylesheet(settings.Stylesheet, Path.Combine(resources, "Stylesheets"));
			if (chosen != null)
			{
				sheets.Add(chosen);
			}
			// The chosen table stylesheet, linked from the topics with a table.
			string tableSheet = settings.TableStyles == TableStyleOption.CssStylesheetOnly || settings.TableStyles == TableStyleOption.ApplyOriginalTableStyleAndCssSheet
				? CopyStylesheet(settings.TableStyleSheet, Path.Combine(resources, "TableStyles")) : null;

			List<Topic> topics = new List<Topic>();
			Dictionary<WordMLDocument, Dictionary<int, string>> layouts = new Dictionary<WordMLDocument, Dictionary<int, string>>();
			foreach (WordMLDocument doc in docs)
			{
				topics.AddRange(Split(doc, writer));
				if (settings.GeneratePageLayouts)
				{
					layouts[doc] = PageLayouts(doc, writer, Path.Combine(resources, "PageLayouts"));
				}
			}
			foreach (Topic t in topics)
			{
				t.File = Reserve(Path.Combine(topicFolder, FileName(t.NameBase, settings.FilenameLength) + "." + CatapultTopicFile.Extension));
				t.Title = settings.UseFirstHeadingAsTopicTitle ? t.Title : Path.GetFileNameWithoutExtension(t.File);
				writer.BaseFolder = Path.GetDirectoryName(t.File);
				t.Body = writer.RenderBlocks(t.Doc, t.Blocks.Select(i => t.Doc.Blocks[i]));
			}

			// The stylesheet generated from the Word styles that became classes.
			if (writer.Rules.Count > 0)
			{
				string css = Reserve(Path.Combine(resources, "Stylesheets", name + "." + CatapultCssFile.Extension));
				CssStylesheet sheet = new CssStylesheet();
				foreach (KeyValuePair<string, SortedDictionary<string, string>> rule in writer.Rules)
				{
					CssRulesetItem item = new CssRulesetItem(rule.Key);
					foreach (KeyValuePair<string, string> kv in rule.Value)
					{
						item[kv.Key] = kv.Value;
					}
					sheet.Add(item);
				}
				sheet.Save(new Url(css));
				AddOutput(css);
				sheets.Add(css);
			}

			foreach (Topic t in topics)
			{
				string folder = Path.GetDirectoryName(t.File);
				Dictionary<int, string> docLayouts;
				string layout = null;
				if (layouts.TryGetValue(t.Doc, out docLayouts) && t.Blocks.Count > 0)
				{
					docLayouts.TryGetValue(t.Doc.BlockSections[t.Blocks[0]], out layout);
				}
				XElement head = new XElement(X + "head", new XElement(X + "title", t.Title),
					sheets.Concat(tableSheet != null && t.Body.Any(e => e.DescendantsAndSelf(X + "table").Any()) ? new[] { tableSheet } : new string[0])
						.Select(css => new XElement(X + "link", new XAttribute("href", TopicWriter.Relative(folder, css)), new XAttribute("rel", "stylesheet"), new XAttribute("type", "text/css"))),
					layout == null ? null : new XElement(X + "link", new XAttribute("href", TopicWriter.Relative(folder, layout)), new XAttribute("rel", "page-layout")),
					settings.KeepSourceLinks ? new XElement(X + "meta", new XAttribute("name", "source"), new XAttribute("content", t.Doc.SourcePath)) : null);
				XElement body = new XElement(X + "body",
					settings.AddContinuedFromLinks ? ContinuedLink(t.ContinuedFrom, folder, settings.ContinuedFromLinkFormat, "(continued from {title})") : null,
					t.Body,
					settings.AddContinuedLinks ? ContinuedLink(t.ContinuedIn, folder, settings.ContinuedLinkFormat, "(continued in {title})") : null);
				Save(new XElement(X + "html", head, body), t.File);
			}
			WriteToc(topics, Path.Combine(Path.GetFullPath(TemporaryProject.TocFolder.ToFileSystemPath()), name + "." + CatapultTocFile.Extension));
		}

		/// <summary>
		/// A chosen stylesheet, at its place in the project or else in the folder; written unless the project's copy must
		/// stay (an old master stylesheet about to be deleted is written again). Null when there is no such file.
		/// </summary>
		private string CopyStylesheet(IUrl chosen, string folder)
		{
			if (chosen == null || chosen.IsEmpty || !chosen.DoesFileExist())
			{
				return null;
			}
			string path = Path.GetFullPath(chosen.ToFileSystemPath());
			bool inProject = mProjectBase != null && path.StartsWith(mProjectBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
			string css = inProject ? Path.Combine(mBase, path.Substring(mProjectBase.Length + 1)) : Path.Combine(folder, chosen.Name);
			if (!IsProtected(css) && !string.Equals(path, css, StringComparison.OrdinalIgnoreCase))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(css));
				File.Copy(path, css, true);
				AddOutput(css);
			}
			mTaken.Add(css);
			return css;
		}

		/// <summary>
		/// The topics of one document: a new one at each paragraph of a new-topic style and, with UsePageBreaks, at each page
		/// break; short ones merged into the next (MinCharLimit), long ones split at block boundaries (MaxCharLimit); titles
		/// from the first heading.
		/// </summary>
		private List<Topic> Split(WordMLDocument doc, TopicWriter writer)
		{
			CatapultImportWordFile settings = ImportDocument;
			List<Topic> topics = new List<Topic> { new Topic { Doc = doc } };
			for (int i = 0; i < doc.Blocks.Count; i++)
			{
				Topic current = topics[topics.Count - 1];
				bool pageBreak = settings.PageBreaks == PageBreakOption.UsePageBreaks
					&& (WordMLDocument.PageBreak(doc.Blocks[i]) < 0 || (i > 0 && WordMLDocument.PageBreak(doc.Blocks[i - 1]) > 0));
				if (current.Blocks.Count > 0 && (pageBreak || (doc.Blocks[i].Name == W + "p" && settings.NewTopicStyles != null
					&& settings.NewTopicStyles.Contains(doc.ParagraphStyleName(doc.Blocks[i])))))
				{
					topics.Add(current = new Topic { Doc = doc });
				}
				current.Blocks.Add(i);
			}
			Func<int, int> chars = i => WordMLDocument.Text(doc.Blocks[i]).Length;
			if (settings.UseMinCharLimit)
			{
				for (int i = 0; i < topics.Count - 1;)
				{
					if (topics[i].Blocks.Sum(chars) < settings.MinCharLimit)
					{
						topics[i + 1].Blocks.InsertRange(0, topics[i].Blocks);
						topics.RemoveAt(i);
					}
					else
					{
						i++;
					}
				}
				if (topics.Count > 1 && topics[topics.Count - 1].Blocks.Sum(chars) < settings.MinCharLimit)
				{
					topics[topics.Count - 2].Blocks.AddRange(topics[topics.Count - 1].Blocks);
					topics.RemoveAt(topics.Count - 1);
				}
			}
			if (settings.UseMaxCharLimit && settings.MaxCharLimit > 0)
			{
				List<Topic> parts = new List<Topic>();
				foreach (Topic t in topics)
				{
					Topic part = new Topic { Doc = doc };
					parts.Add(part);
					int count = 0;
					foreach (int i in t.Blocks)
					{
						if (part.Blocks.Count > 0 && count + chars(i) > settings.MaxCharLimit)
						{
							part.ContinuedIn = new Topic { Doc = doc, ContinuedFrom = part };
							part = part.ContinuedIn;
							parts.Add(part);
							count = 0;
						}
						part.Blocks.Add(i);
						count += chars(i);
					}
				}
				topics = parts;
			}
			foreach (Topic t in topics)
			{
				string heading = null;
				foreach (int i in t.Blocks.Where(b => doc.Blocks[b].Name == W + "p" && WordMLDocument.Text(doc.Blocks[b]).Trim().Length > 0))
				{
					Match h = Regex.Match(writer.MapParagraph(doc, doc.Blocks[i]).Item1, "^h([1-6])$");
					if (h.Success)
					{
						heading = WordMLDocument.Text(doc.Blocks[i]).Trim();
						t.Level = int.Parse(h.Groups[1].Value);
						break;
					}
				}
				string first = t.Blocks.Select(i => WordMLDocument.Text(doc.Blocks[i]).Trim()).FirstOrDefault(s => s.Length > 0);
				if (heading == null && t.ContinuedFrom != null)
				{
					t.Level = t.ContinuedFrom.Level;
					t.Title = t.ContinuedFrom.Title;
					t.NameBase = t.ContinuedFrom.NameBase;
				}
				else
				{
					t.Title = t.NameBase = heading ?? first ?? doc.Name;
				}
			}
			return topics;
		}

		/// <summary>A file name from a title: letters and digits, '_' between words, cut to the given length.</summary>
		private static string FileName(string text, int maxLength)
		{
			string name = Regex.Replace(text ?? "", "[^\\p{L}\\p{N}]+", "_").Trim('_');
			if (maxLength > 0 && name.Length > maxLength)
			{
				name = name.Substring(0, maxLength).TrimEnd('_');
			}
			return name.Length == 0 ? "Topic" : name;
		}

		private XElement ContinuedLink(Topic target, string folder, string format, string defaultFormat)
		{
			if (target == null)
			{
				return null;
			}
			string[] parts = (string.IsNullOrEmpty(format) ? defaultFormat : format).Split(new[] { "{title}" }, 2, StringSplitOptions.None);
			XElement a = new XElement(X + "a", new XAttribute("href", TopicWriter.Relative(folder, target.File)), parts.Length > 1 ? target.Title : parts[0]);
			return new XElement(X + "p", new XAttribute("class", "continued"), parts.Length > 1 ? parts[0] : null, a, parts.Length > 1 ? parts[1] : null);
		}

		/// <summary>
		/// A page layout for each section whose headers or footers differ from the section before (a section without
		/// any goes on with the one before). Returns the layout file of each section.
		/// </summary>
		private Dictionary<int, string> PageLayouts(WordMLDocument doc, TopicWriter writer, string folder)
		{
			Dictionary<int, string> result = new Dictionary<int, string>();
			string previous = "";
			string file = null;
			for (int s = 0; s < doc.Sections.Count; s++)
			{
				XElement sectPr = doc.Sections[s];
				List<XElement> parts = sectPr?.Elements().Where(e => e.Name == W + "hdr" || e.Name == W + "ftr").ToList() ?? new List<XElement>();
				string signature = string.Concat(parts.Select(p => p.ToString(SaveOptions.DisableFormatting)));
				if (signature.Length > 0 && signature != previous)
				{
					previous = signature;
					file = Reserve(Path.Combine(folder, doc.Name + "." + CatapultPageLayoutFile.Extension), f => KeptLayout(f) != null);
					string kept = KeptLayout(file);
					if (kept == null)
					{
						writer.BaseFolder = folder;
						Save(PageLayout(doc, sectPr, parts, writer), file);
					}
					else if (!IsProtected(file))
					{
						Directory.CreateDirectory(folder);
						File.Copy(kept, file, true);
						AddOutput(file);
					}
				}
				result[s] = file;
			}
			return result;
		}

		private static XElement PageLayout(WordMLDocument doc, XElement sectPr, List<XElement> parts, TopicWriter writer)
		{
			XElement size = sectPr.Element(W + "pgSz");
			XElement margins = sectPr.Element(W + "pgMar");
			Func<XElement, string, string, XAttribute> attr = (e, a, name) => e?.Attribute(W + a) == null ? null : new XAttribute(name, WordCss.Pt((string)e.Attribute(W + a)));
			Func<string, string, XElement> frame = (kind, type) =>
			{
				XElement part = parts.FirstOrDefault(p => p.Name.LocalName == kind && ((string)p.Attribute(W + "type") ?? "odd") == type);
				return new XElement("Frame", new XAttribute("Name", kind == "hdr" ? "Header" : "Footer"), new XAttribute("Type", kind == "hdr" ? "Header" : "Footer"),
					part == null ? null : new XElement(X + "div", writer.RenderBlocks(doc, part.Elements())));
			};
			return new XElement("CatapultPageLayout", new XAttribute("Source", doc.Name),
				parts.Select(p => (string)p.Attribute(W + "type") ?? "odd").Distinct().Select(type => new XElement("Page",
					new XAttribute("Type", type == "first" ? "First" : type == "even" ? "Left" : "Normal"),
					attr(size, "w", "Width"), attr(size, "h", "Height"), attr(margins, "top", "MarginTop"), attr(margins, "bottom", "MarginBottom"),
					attr(margins, "left", "MarginLeft"), attr(margins, "right", "MarginRight"),
					frame("hdr", type), new XElement("Frame", new XAttribute("Name", "Body"), new XAttribute("Type", "Body")), frame("ftr", type))));
		}

		/// <summary>The user's changed copy of a page layout at the same place in the target project, or null.</summary>
		private string KeptLayout(string file)
		{
			string relative = TopicWriter.Relative(mBase, file);
			foreach (UrlTimeStamp item in ChangedPageLayoutFiles)
			{
				string path = Path.GetFullPath(item.Url.ToFileSystemPath());
				if (mProjectBase != null && item.Url.HasExtensionIn(CatapultPageLayoutFile.Extension) && File.Exists(path)
					&& string.Equals(TopicWriter.Relative(mProjectBase, path), relative, StringComparison.OrdinalIgnoreCase))
				{
					return path;
				}
			}
			return null;
		}

		/// <summary>The TOC: one entry per topic, nested by heading level.</summary>
		private void WriteToc(List<Topic> topics, string file)
		{
			XElement root = new XElement("CatapultToc", new XAttribute("Version", "1"));
			List<Tuple<XElement, int>> open = new List<Tuple<XElement, int>> { Tuple.Create(root, 0) };
			foreach (Topic t in topics)
			{
				while (open[open.Count - 1].Item2 >= t.Level)
				{
					open.RemoveAt(open.Count - 1);
				}
				XElement entry = new XElement("TocEntry", new XAttribute("Title", t.Title), new XAttribute("Link", "/" + TopicWriter.Relative(mBase, t.File)));
				open[open.Count - 1].Item1.Add(entry);
				open.Add(Tuple.Create(entry, t.Level));
			}
			Save(root, Reserve(file));
		}

		private string SaveImage(string folder, WordMLDocument doc, string src)
		{
			string file;
			string data;
			string key = doc.SourcePath + "|" + src;
			if (mImages.TryGetValue(key, out file) || src == null || !doc.BinData.TryGetValue(src, out data))
			{
				return file;
			}
			string extension = Path.GetExtension(src);
			file = Reserve(Path.Combine(folder, doc.Name + "_Image" + (extension.Length > 0 ? extension : ".png")));
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(file, Convert.FromBase64String(data));
			AddOutput(file);
			mImages[key] = file;
			return file;
		}

		/// <summary>
		/// A free file name: neither used by this import nor a file of the target project that must not be replaced
		/// (unless keep accepts it); a number is added to the name until it is free.
		/// </summary>
		private string Reserve(string path, Func<string, bool> keep = null)
		{
			string folder = Path.GetDirectoryName(path);
			string stem = Path.GetFileNameWithoutExtension(path);
			string extension = Path.GetExtension(path);
			string candidate = path;
			for (int n = 1; mTaken.Contains(candidate) || (!(keep?.Invoke(candidate) ?? false) && IsProtected(candidate)); n++)
			{
				candidate = Path.Combine(folder, stem + n + extension);
			}
			mTaken.Add(candidate);
			return candidate;
		}

		/// <summary>True for a path whose file in the target project must not be replaced.</summary>
		private bool IsProtected(string path)
		{
			string relative = TopicWriter.Relative(mBase, path);
			if (NonOverwritableFiles != null && NonOverwritableFiles.Any(f =>
				string.Equals(Uri.UnescapeDataString(f).Replace('\\', '/').TrimStart('/'), relative, StringComparison.OrdinalIgnoreCase)))
			{
				return true;
			}
			// An import that does not replace earlier output leaves every existing file of the project alone.
			return NewProjectImport && mProjectBase != null && mProjectBase != mBase && File.Exists(Path.Combine(mProjectBase, relative));
		}

		/// <summary>Writes the XML as it is (no whitespace is added).</summary>
		private void Save(XElement root, string file)
		{
			// Empty XHTML elements that are not void get an end tag, as HTML readers expect ("<a name=x></a>").
			string[] voids = { "br", "img", "link", "meta", "col" };
			foreach (XElement e in root.DescendantsAndSelf().Where(e => e.Name.Namespace == X && e.IsEmpty && !voids.Contains(e.Name.LocalName)).ToList())
			{
				e.Value = "";
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(file, SaveOptions.DisableFormatting);
			AddOutput(file);
		}

		private void AddOutput(string file)
		{
			OutputUrls.AddUnique(new Url(file));
		}

		#endregion
	}
}
