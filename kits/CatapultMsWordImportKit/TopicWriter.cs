/*
 * Converts the block elements of a Word 2003 XML document into XHTML. RenderBlocks drives the
 * work: it nests list paragraphs into ol/ul trees, sends tables to RenderTable, and sends
 * paragraphs through RenderParagraph, RenderInlines and RenderRun. RenderTable calls RenderBlocks
 * again for each cell. Element names and classes come from the paragraph and character style maps.
 * As a side effect, Rules collects the CSS that the generated classes need. BaseFolder must be set
 * before any image is rendered, because image paths are made relative to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CssKit;

namespace TELTATRO.CatapultMsWordImportKit
{
	/// <summary>
	/// Turns the blocks of a Word 2003 XML document into XHTML elements: paragraphs and runs through the style maps,
	/// lists, tables, links and images. Collects the CSS rules that the Word-derived classes need.
	/// </summary>
	internal class TopicWriter
	{
		public static readonly XNamespace X = "http://www.w3.org/1999/xhtml";
		public const string WordStyleMarker = "(MS Word Style)";
		private static readonly XNamespace W = WordMLDocument.W;

		private readonly CatapultImportWordFile mSettings;
		private readonly Func<WordMLDocument, string, string> mSaveImage;
		/// <summary>
		/// Maps a tag, class and declaration body to the generated class name, so that identical
		/// direct formatting reuses one class.
		/// </summary>
		private readonly Dictionary<string, string> mInlineClasses = new Dictionary<string, string>();

		/// <summary>The folder of the file being written: links are made relative to it.</summary>
		public string BaseFolder;
		/// <summary>Selector to declarations, for the stylesheet generated from the Word styles.</summary>
		public readonly SortedDictionary<string, SortedDictionary<string, string>> Rules = new SortedDictionary<string, SortedDictionary<string, string>>(StringComparer.Ordinal);

		/// <param name="saveImage">Saves the image of a w:binData name and returns its file, or null.</param>
		public TopicWriter(CatapultImportWordFile settings, Func<WordMLDocument, string, string> saveImage)
		{
			mSettings = settings;
			mSaveImage = saveImage;
		}

		/// <summary>The path of a file relative to a folder, with '/' separators.</summary>
		public static string Relative(string folder, string file)
		{
			// The trailing separator is trimmed so that a folder given as "C:\a\" splits like
			// "C:\a". Without it, the empty last segment would add an extra "..".
			string[] from = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
			string[] to = Path.GetFullPath(file).Split(Path.DirectorySeparatorChar);
			int common = 0;
			// The bound on to.Length - 1 keeps the file name itself out of the shared prefix.
			// Example: folder C:\a\b and file C:\a\c\x.png share two segments, which gives
			// "../c/x.png".
			while (common < from.Length && common < to.Length - 1 && string.Equals(from[common], to[common], StringComparison.OrdinalIgnoreCase))
			{
				common++;
			}
			return string.Join("/", Enumerable.Repeat("..", from.Length - common).Concat(to.Skip(common)));
		}

		/// <summary>The element and class of a paragraph, from ParagraphStylesMap.</summary>
		public Tuple<string, string> MapParagraph(WordMLDocument doc, XElement p)
		{
			return Map(mSettings.ParagraphStylesMap, doc, doc.ParagraphStyle(p), doc.ParagraphStyleName(p), "p");
		}

		/// <summary>
		/// A mapped style gives the target's element and class ("(MS Word Style)" keeps the Word style as class, a target of
		/// type Word keeps the Word style's CSS under its own class);
		/// an unmapped one gives the default element, with the Word style as class when source styles are preserved.
		/// </summary>
		private Tuple<string, string> Map(ImportStyleMap map, WordMLDocument doc, WordStyle style, string name, string defaultTag)
		{
			KeyValuePair<string, string> target;
			string tag = defaultTag;
			string cls = null;
			if (map != null && map.TryGetValue(name, out target) && target.Key != null)
			{
				// The target key is "tag.class". Example: "h1.Title" gives tag h1 and class Title,
				// and ".Note" gives an empty tag and class Note.
				int dot = target.Key.IndexOf('.');
				tag = (dot < 0 ? target.Key : target.Key.Substring(0, dot)).Trim();
				cls = dot < 0 ? null : target.Key.Substring(dot + 1);
				if (cls == WordStyleMarker || (cls != null && target.Value == "Word"))
				{
					// An empty tag falls back to span here, so the rule is keyed under the element
					// that is actually emitted.
					cls = WordClass(doc, style, tag.Length == 0 ? "span" : tag, cls == WordStyleMarker ? name : cls);
					tag = tag.Length == 0 ? "span" : tag;
				}
			}
			else if (mSettings.PreserveSourceStyles)
			{
				tag = tag.Length == 0 ? "span" : tag;
				cls = WordClass(doc, style, tag, name);
			}
			// A class-only target on a paragraph (empty tag) still produces the default element.
			// For runs the default is "", so the empty tag passes through.
			return Tuple.Create(tag.Length == 0 && defaultTag.Length > 0 ? defaultTag : tag, cls);
		}

		private string WordClass(WordMLDocument doc, WordStyle style, string tag, string name)
		{
			string cls = CssHelpers.MakeValidCssClassName(name);
			// The first declarations stored for a tag.class win, and later calls only return the
			// name. A null style still yields a class but adds no rule.
			if (style != null && !Rules.ContainsKey(tag + "." + cls))
			{
				Rules[tag + "." + cls] = doc.StyleDeclarations(style);
			}
			return cls;
		}

		/// <summary>A class for direct formatting: the element's rule with the direct declarations over it.</summary>
		private string InlineClass(string tag, string cls, SortedDictionary<string, string> direct)
		{
			// The key includes the serialized declarations, so the same class with different
			// direct formatting gets a different generated class.
			string key = tag + "." + cls + "{" + WordCss.Body(direct) + "}";
			string name;
			if (!mInlineClasses.TryGetValue(key, out name))
			{
				SortedDictionary<string, string> baseRule;
				SortedDictionary<string, string> merged = new SortedDictionary<string, string>();
				// The element's own Word rule is copied first and the direct declarations then
				// overwrite it, so the generated class stands alone without the base class.
				if (cls != null && Rules.TryGetValue(tag + "." + cls, out baseRule))
				{
					merged = new SortedDictionary<string, string>(baseRule);
				}
				foreach (KeyValuePair<string, string> kv in direct)
				{
					merged[kv.Key] = kv.Value;
				}
				string stem = (cls ?? tag) + "_";
				// Names are numbered per stem. Example: the first two distinct formattings on
				// class Note become Note_1 and Note_2.
				name = stem + (mInlineClasses.Values.Count(v => v.StartsWith(stem, StringComparison.Ordinal)) + 1);
				mInlineClasses[key] = name;
				Rules[tag + "." + name] = merged;
			}
			return name;
		}

		/// <summary>Applies direct formatting (kept only with preserved source styles): a class or an inline style.</summary>
		private void ApplyDirect(XElement el, string cls, SortedDictionary<string, string> direct)
		{
			bool keep = mSettings.PreserveSourceStyles && direct.Count > 0;
			// With ConvertInlineFormatting the class is replaced by the merged inline class;
			// otherwise the class stays and the declarations go into a style attribute. Setting
			// either attribute to null removes it.
			el.SetAttributeValue("class", keep && mSettings.ConvertInlineFormatting ? InlineClass(el.Name.LocalName, cls, direct) : cls);
			el.SetAttributeValue("style", keep && !mSettings.ConvertInlineFormatting ? WordCss.Body(direct) : null);
		}

		/// <summary>Paragraphs (grouped into lists) and tables; empty paragraphs are left out. ConvertPageBreaks keeps each page break as a div.</summary>
		public List<XElement> RenderBlocks(WordMLDocument doc, IEnumerable<XElement> blocks)
		{
			List<XElement> result = new List<XElement>();
			// Holds the stack of open lists, one per nesting level. It is cleared whenever a
			// non-list block, a page break or a table ends the current lists.
			List<XElement> lists = new List<XElement>();
			bool breakNext = false;
			foreach (XElement b in blocks)
			{
				// A negative PageBreak result puts the break div before this block. A positive one
				// sets breakNext, so the div goes before the following block.
				int pageBreak = mSettings.PageBreaks == PageBreakOption.ConvertPageBreaks ? WordMLDocument.PageBreak(b) : 0;
				if (breakNext || pageBreak < 0)
				{
					lists.Clear();
					result.Add(new XElement(X + "div", new XAttribute("style", "page-break-before: always;")));
				}
				breakNext = pageBreak > 0;
				if (b.Name == W + "tbl")
				{
					lists.Clear();
					result.Add(RenderTable(doc, b));
				}
				else if (b.Name == W + "p")
				{
					XElement para = RenderParagraph(doc, b);
					Tuple<string, int> list = doc.ListInfo(b);
					// An empty paragraph (null) also ends any open list, even if it carries list
					// properties.
					if (list == null || para == null)
					{
						lists.Clear();
						if (para != null)
						{
							result.Add(para);
						}
						continue;
					}
					string listTag = doc.IsOrdered(list) ? "ol" : "ul";
					// The level is clamped to one deeper than the open lists, so a jump from level
					// 0 to level 2 nests only one step.
					int level = Math.Min(list.Item2, lists.Count);
					if (lists.Count > level + 1)
					{
						lists.RemoveRange(level + 1, lists.Count - level - 1);
					}
					// A change between ordered and unordered at the same level closes that list,
					// and a new sibling list is started below.
					if (lists.Count == level + 1 && lists[level].Name.LocalName != listTag)
					{
						lists.RemoveAt(level);
					}
					if (lists.Count == level)
					{
						XElement newList = new XElement(X + listTag);
						if (level == 0)
						{
							result.Add(newList);
						}
						else
						{
							// A nested list goes inside the last li of the parent list. That li
							// always exists, because a list is only pushed after an item is added
							// to it.
							lists[level - 1].Elements().Last().Add(newList);
						}
						lists.Add(newList);
					}
					lists[level].Add(new XElement(X + "li", para));
				}
			}
			return result;
		}

		private XElement RenderParagraph(WordMLDocument doc, XElement p)
		{
			Tuple<string, string> map = MapParagraph(doc, p);
			XElement el = new XElement(X + map.Item1);
			SortedDictionary<string, string> direct = new SortedDictionary<string, string>();
			WordCss.AddParagraph(p.Element(W + "pPr"), direct);
			ApplyDirect(el, map.Item2, direct);
			RenderInlines(doc, p, el, false);
			// Descendants are visited in reverse document order, so children are removed before
			// their parents. A span that only held empty inner elements is therefore removed too.
			foreach (XElement e in el.Descendants().Reverse().ToList())
			{
				// img, br and named bookmark anchors are kept even though they have no content.
				if (!e.Nodes().Any() && e.Name != X + "img" && e.Name != X + "br" && e.Attribute("name") == null)
				{
					e.Remove();
				}
			}
			// A paragraph that holds only whitespace and no image returns null, and the caller
			// drops it.
			bool empty = string.IsNullOrWhiteSpace(el.Value) && !el.Descendants(X + "img").Any();
			return empty ? null : el;
		}

		private void RenderInlines(WordMLDocument doc, XElement container, XElement parent, bool inLink)
		{
			foreach (XElement c in container.Elements())
			{
				string local = c.Name.LocalName;
				if (c.Name == W + "r")
				{
					RenderRun(doc, c, parent, inLink);
				}
				else if (c.Name == W + "hlink")
				{
					// The link target is the dest attribute, followed by "#bookmark" when a
					// bookmark is given.
					string href = (string)c.Attribute(W + "dest") + ((string)c.Attribute(W + "bookmark") == null ? "" : "#" + (string)c.Attribute(W + "bookmark"));
					XElement a = new XElement(X + "a", new XAttribute("href", href));
					parent.Add(a);
					RenderInlines(doc, c, a, true);
				}
				else if (c.Name == W + "fldSimple" && Regex.IsMatch((string)c.Attribute(W + "instr") ?? "", "^\\s*HYPERLINK\\s+\"[^\"]*\""))
				{
					// Only the first quoted string in the field instruction is used as the href.
					// Example: HYPERLINK "x.htm" \l "a" gives x.htm.
					XElement a = new XElement(X + "a", new XAttribute("href", Regex.Match((string)c.Attribute(W + "instr"), "\"([^\"]*)\"").Groups[1].Value));
					parent.Add(a);
					RenderInlines(doc, c, a, true);
				}
				else if (c.Name == W + "pict")
				{
					parent.Add(Image(doc, c));
				}
				else if (local == "annotation" && (string)c.Attribute(W + "type") == "Word.Bookmark.Start" && !inLink)
				{
					// Bookmark anchors are skipped inside links so that no anchor is nested in
					// another.
					parent.Add(new XElement(X + "a", new XAttribute("name", (string)c.Attribute(W + "name") ?? "")));
				}
				else if (c.Name != W + "pPr" && c.Name != W + "rPr")
				{
					// Other wrapper elements are walked through transparently, while paragraph and
					// run properties are skipped.
					RenderInlines(doc, c, parent, inLink);
				}
			}
		}

		private void RenderRun(WordMLDocument doc, XElement r, XElement parent, bool inLink)
		{
			XElement rPr = r.Element(W + "rPr");
			WordStyle style = doc.RunStyle(r);
			Tuple<string, string> map = style == null ? Tuple.Create("", (string)null) : Map(mSettings.CharacterStylesMap, doc, style, style.DisplayName, "");
			// A character style mapped to "a" inside a link becomes a span, which again avoids
			// nested anchors.
			string tag = (inLink && map.Item1 == "a") ? "span" : map.Item1;
			SortedDictionary<string, string> direct = new SortedDictionary<string, string>();
			WordCss.AddRun(rPr, direct);
			XElement target = parent;
			// With preserved styles, direct formatting on a run with no mapped element still needs
			// a span to carry its class or style.
			if (mSettings.PreserveSourceStyles && direct.Count > 0 && tag.Length == 0)
			{
				tag = "span";
			}
			if (tag.Length > 0)
			{
				target = new XElement(X + tag);
				ApplyDirect(target, map.Item2, direct);
				parent.Add(target);
			}
			if (!mSettings.PreserveSourceStyles)
			{
				// Without Word styles, direct bold, italic, underline, sub- and superscript stay as elements.
				string[][] wraps = { new[] { "font-weight", "bold", "b" }, new[] { "font-style", "italic", "i" },
					new[] { "text-decoration", "underline", "u" }, new[] { "vertical-align", "sub", "sub" }, new[] { "vertical-align", "super", "sup" } };
				// Each matching property wraps the current target in a new element, nested in
				// array order. Example: bold italic text becomes b containing i containing the
				// text.
				foreach (string[] wrap in wraps)
				{
					string value;
					if (direct.TryGetValue(wrap[0], out value) && value == wrap[1])
					{
						XElement w = new XElement(X + wrap[2]);
						target.Add(w);
						target = w;
					}
				}
			}
			foreach (XElement c in r.Elements())
			{
				switch (c.Name.LocalName)
				{
					case "t":
						target.Add(c.Value);
						break;
					case "tab":
						target.Add("\t");
						break;
					case "br":
						// Page-type breaks are dropped here, because page breaks are handled
						// between blocks.
						if ((string)c.Attribute(W + "type") != "page")
						{
							target.Add(new XElement(X + "br"));
						}
						break;
					case "sym":
						int code;
						if (int.TryParse((string)c.Attribute(W + "char"), System.Globalization.NumberStyles.HexNumber, null, out code))
						{
							// The character code is parsed as hex. Codes at or above 0xF000 have
							// 0xF000 subtracted, so F041 gives 0x41.
							target.Add(((char)(code >= 0xF000 ? code - 0xF000 : code)).ToString());
						}
						break;
					case "pict":
						target.Add(Image(doc, c));
						break;
				}
			}
		}

		private XElement Image(WordMLDocument doc, XElement pict)
		{
			XElement data = pict.Descendants(WordMLDocument.V + "imagedata").FirstOrDefault();
			// When there is no imagedata, or the saver returns null, the method returns null.
			// XElement.Add ignores null, so the image simply disappears.
			string file = data == null ? null : mSaveImage(doc, (string)data.Attribute("src"));
			if (file == null)
			{
				return null;
			}
			string shapeStyle = (string)data.Parent.Attribute("style") ?? "";
			// Only width and height are copied from the shape's style. Example:
			// "width:100pt;height:50pt" becomes "width: 100pt; height: 50pt;".
			string size = string.Join(" ", Regex.Matches(shapeStyle, "(width|height)\\s*:\\s*([^;]+)").Cast<Match>()
				.Select(m => m.Groups[1].Value + ": " + m.Groups[2].Value.Trim() + ";"));
			return new XElement(X + "img", new XAttribute("src", Relative(BaseFolder, file)),
				new XAttribute("alt", (string)data.Attribute(WordMLDocument.O + "title") ?? ""),
				size.Length == 0 ? null : new XAttribute("style", size));
		}

		/// <summary>A table: header rows (UseHeaderRows, or rows Word repeats), merged cells, widths unless auto-fit, its Word table style as class.</summary>
		private XElement RenderTable(WordMLDocument doc, XElement tbl)
		{
			XElement table = new XElement(X + "table");
			WordStyle tableStyle = doc.Style(WordMLDocument.Val(tbl.Element(W + "tblPr")?.Element(W + "tblStyle")));
			if (tableStyle != null && (mSettings.TableStyles == TableStyleOption.ApplyOriginalTableStyle || mSettings.TableStyles == TableStyleOption.ApplyOriginalTableStyleAndCssSheet))
			{
				string cls = CssHelpers.MakeValidCssClassName(tableStyle.DisplayName);
				Tuple<SortedDictionary<string, string>, SortedDictionary<string, string>> css = doc.TableDeclarations(tableStyle);
				// This rule is reassigned each time a table with this style is rendered, unlike
				// WordClass, which keeps the first rule.
				Rules["table." + cls] = css.Item1;
				if (css.Item2.Count > 0)
				{
					Rules["table." + cls + " td, table." + cls + " th"] = css.Item2;
				}
				table.SetAttributeValue("class", cls);
			}
			if (mSettings.AutoFitTables)
			{
				table.SetAttributeValue("style", "width: auto;");
			}
			else
			{
				XElement tblW = tbl.Element(W + "tblPr")?.Element(W + "tblW");
				string type = (string)tblW?.Attribute(W + "type");
				int pct;
				string width = type == "dxa" ? WordCss.Pt((string)tblW.Attribute(W + "w"))
					: type == "pct" && int.TryParse((string)tblW.Attribute(W + "w"), out pct) ? (pct / 50) + "%" : null;
				table.SetAttributeValue("style", width == null ? null : "width: " + width + ";");
				XElement cols = new XElement(X + "colgroup", tbl.Elements(W + "tblGrid").Elements(W + "gridCol")
					.Select(g => new XElement(X + "col", new XAttribute("style", "width: " + WordCss.Pt((string)g.Attribute(W + "w")) + ";"))));
				table.Add(cols.HasElements ? cols : null);
			}
			List<XElement> rows = tbl.Elements(W + "tr").ToList();
			// Each cell is recorded as (cell, starting grid column, column span). The starting
			// column begins after gridBefore, so rows with leading gaps line up for merging.
			List<List<Tuple<XElement, int, int>>> cells = rows.Select(row =>
			{
				int col;
				int.TryParse(WordMLDocument.Val(row.Element(W + "trPr")?.Element(W + "gridBefore")), out col);
				List<Tuple<XElement, int, int>> list = new List<Tuple<XElement, int, int>>();
				foreach (XElement tc in row.Elements(W + "tc"))
				{
					int span;
					span = int.TryParse(WordMLDocument.Val(tc.Element(W + "tcPr")?.Element(W + "gridSpan")), out span) && span > 1 ? span : 1;
					list.Add(Tuple.Create(tc, col, span));
					col += span;
				}
				return list;
			}).ToList();
			// A vMerge without the "restart" value continues the cell above it. Such cells are not
			// emitted, and they extend the rowspan of the cell that starts the merge.
			Func<XElement, bool> continues = tc => tc.Element(W + "tcPr")?.Element(W + "vMerge") is XElement vm && WordMLDocument.Val(vm) != "restart";
			int headerRows = 0;
			// UseHeaderRows makes the first row a header; after that, only consecutive rows marked
			// tblHeader extend the header.
			while (headerRows < rows.Count && ((mSettings.UseHeaderRows && headerRows == 0) || rows[headerRows].Element(W + "trPr")?.Element(W + "tblHeader") != null))
			{
				headerRows++;
			}
			XElement thead = new XElement(X + "thead");
			XElement tbody = new XElement(X + "tbody");
			for (int i = 0; i < rows.Count; i++)
			{
				XElement tr = new XElement(X + "tr");
				foreach (Tuple<XElement, int, int> cell in cells[i].Where(c => !continues(c.Item1)))
				{
					int rowspan = 1;
					// The rowspan grows while the next row has a continuing cell at the same
					// starting grid column.
					while (i + rowspan < rows.Count && cells[i + rowspan].Any(c => c.Item2 == cell.Item2 && continues(c.Item1)))
					{
						rowspan++;
					}
					// Cell content goes through RenderBlocks again, so paragraphs, lists and
					// nested tables inside cells are rendered the same way as the body.
					List<XElement> content = RenderBlocks(doc, cell.Item1.Elements());
					tr.Add(new XElement(X + (i < headerRows ? "th" : "td"),
						cell.Item3 > 1 ? new XAttribute("colspan", cell.Item3) : null,
						rowspan > 1 ? new XAttribute("rowspan", rowspan) : null,
						content.Count > 0 ? (object)content : "\u00a0"));
				}
				(i < headerRows ? thead : tbody).Add(tr);
			}
			// An empty thead or tbody is left out, because adding null adds nothing.
			table.Add(thead.HasElements ? thead : null, tbody.HasElements ? tbody : null);
			return table;
		}
	}
}
