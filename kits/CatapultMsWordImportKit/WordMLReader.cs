using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace TELTATRO.CatapultMsWordImportKit
{
	/// <summary>A Word style of a Word 2003 XML document.</summary>
	internal class WordStyle
	{
		public string Id;
		public string Type;
		public string DisplayName;
		public string BasedOn;
		public bool IsDefault;
		public XElement PPr;
		public XElement RPr;
		public XElement Element;	// the w:style itself
	}

	/// <summary>One Word 2003 XML (WordprocessingML) document: its styles, lists, images and the blocks of its body by section.</summary>
	internal class WordMLDocument
	{
		public static readonly XNamespace W = "http://schemas.microsoft.com/office/word/2003/wordml";
		public static readonly XNamespace WX = "http://schemas.microsoft.com/office/word/2003/auxHint";
		public static readonly XNamespace V = "urn:schemas-microsoft-com:vml";
		public static readonly XNamespace O = "urn:schemas-microsoft-com:office:office";

		public string Name;			// the source document's name without extension
		public string SourcePath;	// the source document (or the XML file itself)
		public XElement Root;
		public Dictionary<string, WordStyle> Styles = new Dictionary<string, WordStyle>();
		public Dictionary<string, string> BinData = new Dictionary<string, string>();
		public List<XElement> Blocks = new List<XElement>();		// top-level w:p and w:tbl of the body, in order
		public List<int> BlockSections = new List<int>();			// the section index of each block
		public List<XElement> Sections = new List<XElement>();		// the w:sectPr of each section (null when none)

		/// <summary>Loads a Word 2003 XML file; null when it is not one (for example a file the scan passed through).</summary>
		public static WordMLDocument TryLoad(string xmlPath, string sourcePath)
		{
			XDocument xml;
			try
			{
				using (XmlReader reader = XmlReader.Create(xmlPath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
				{
					xml = XDocument.Load(reader, LoadOptions.PreserveWhitespace);
				}
			}
			catch (Exception)
			{
				return null;
			}
			if (xml.Root == null || xml.Root.Name != W + "wordDocument")
			{
				return null;
			}
			WordMLDocument doc = new WordMLDocument { Root = xml.Root, SourcePath = sourcePath ?? xmlPath };
			doc.Name = Path.GetFileNameWithoutExtension(doc.SourcePath);
			foreach (XElement s in xml.Root.Elements(W + "styles").Elements(W + "style"))
			{
				WordStyle style = new WordStyle
				{
					Id = (string)s.Attribute(W + "styleId") ?? "",
					Type = (string)s.Attribute(W + "type") ?? "paragraph",
					IsDefault = (string)s.Attribute(W + "default") == "on",
					BasedOn = Val(s.Element(W + "basedOn")),
					PPr = s.Element(W + "pPr"),
					RPr = s.Element(W + "rPr"),
					Element = s,
				};
				style.DisplayName = Val(s.Element(WX + "uiName"), WX) ?? UiName(Val(s.Element(W + "name")) ?? style.Id);
				doc.Styles[style.Id] = style;
			}
			foreach (XElement bin in xml.Root.Descendants(W + "binData"))
			{
				doc.BinData[(string)bin.Attribute(W + "name") ?? ""] = bin.Value;
			}
			XElement body = xml.Root.Element(W + "body");
			if (body != null)
			{
				doc.Collect(body);
			}
			if (doc.Blocks.Count > 0 && doc.BlockSections[doc.Blocks.Count - 1] == doc.Sections.Count)
			{
				doc.Sections.Add(null);
			}
			return doc;
		}

		/// <summary>Built-in names are stored in lower case: "heading 1" is shown as "Heading 1".</summary>
		private static string UiName(string name)
		{
			if (name.Length == 0 || !char.IsLower(name[0]))
			{
				return name;
			}
			return string.Join(" ", name.Split(' ').Select(w => w == "toc" ? "TOC" : w.Length == 0 ? w : char.ToUpperInvariant(w[0]) + w.Substring(1)));
		}

		/// <summary>Walks wx:sect, wx:sub-section and other wrappers down to paragraphs and tables; a w:sectPr closes a section.</summary>
		private void Collect(XElement container)
		{
			foreach (XElement e in container.Elements())
			{
				if (e.Name == W + "p" || e.Name == W + "tbl")
				{
					Blocks.Add(e);
					BlockSections.Add(Sections.Count);
					XElement sectPr = e.Element(W + "pPr")?.Element(W + "sectPr");
					if (sectPr != null)
					{
						Sections.Add(sectPr);
					}
				}
				else if (e.Name == W + "sectPr")
				{
					Sections.Add(e);
				}
				else
				{
					Collect(e);
				}
			}
		}

		public static string Val(XElement e, XNamespace ns = null)
		{
			return (string)e?.Attribute((ns ?? W) + "val");
		}

		public WordStyle Style(string id)
		{
			WordStyle style;
			return (id != null && Styles.TryGetValue(id, out style)) ? style : null;
		}

		public WordStyle DefaultStyle(string type)
		{
			return Styles.Values.FirstOrDefault(s => s.IsDefault && s.Type == type);
		}

		/// <summary>The style of a paragraph: its w:pStyle, else the default paragraph style.</summary>
		public WordStyle ParagraphStyle(XElement p)
		{
			return Style(Val(p.Element(W + "pPr")?.Element(W + "pStyle"))) ?? DefaultStyle("paragraph");
		}

		public string ParagraphStyleName(XElement p)
		{
			return ParagraphStyle(p)?.DisplayName ?? "Normal";
		}

		/// <summary>The character style of a run, or null for none or the default one.</summary>
		public WordStyle RunStyle(XElement r)
		{
			WordStyle style = Style(Val(r.Element(W + "rPr")?.Element(W + "rStyle")));
			return (style == null || style.IsDefault) ? null : style;
		}

		/// <summary>The style and the styles it is based on, the base first.</summary>
		public List<WordStyle> Chain(WordStyle style)
		{
			List<WordStyle> chain = new List<WordStyle>();
			while (style != null && !chain.Contains(style))
			{
				chain.Insert(0, style);
				style = Style(style.BasedOn);
			}
			return chain;
		}

		/// <summary>The CSS declarations of a style, its basedOn chain resolved.</summary>
		public SortedDictionary<string, string> StyleDeclarations(WordStyle style)
		{
			SortedDictionary<string, string> d = new SortedDictionary<string, string>();
			foreach (WordStyle s in Chain(style))
			{
				WordCss.AddParagraph(s.PPr, d);
				WordCss.AddRun(s.RPr, d);
			}
			return d;
		}

		/// <summary>The CSS of a table style, its basedOn chain resolved: the table's (Item1) and its cells' (Item2).</summary>
		public Tuple<SortedDictionary<string, string>, SortedDictionary<string, string>> TableDeclarations(WordStyle style)
		{
			Tuple<SortedDictionary<string, string>, SortedDictionary<string, string>> css = Tuple.Create(
				new SortedDictionary<string, string> { { "border-collapse", "collapse" } }, new SortedDictionary<string, string>());
			foreach (WordStyle s in Chain(style))
			{
				WordCss.AddTable(s.Element, css.Item1, css.Item2);
			}
			return css;
		}

		/// <summary>
		/// Where the page break of a paragraph falls: -1 before it (w:pageBreakBefore, or a page break ahead of all its text),
		/// 1 after it (a page break after text, or in a paragraph without text), 0 for none.
		/// </summary>
		public static int PageBreak(XElement block)
		{
			XElement before = block.Element(W + "pPr")?.Element(W + "pageBreakBefore");
			XElement br = block.Descendants(W + "br").FirstOrDefault(e => (string)e.Attribute(W + "type") == "page");
			if (block.Name != W + "p" || (br == null && (before == null || Val(before) == "off")))
			{
				return 0;
			}
			Func<bool, bool> text = after => block.Descendants(W + "t").Any(t => t.IsAfter(br) == after && t.Value.Trim().Length > 0);
			return br == null || (text(true) && !text(false)) ? -1 : 1;
		}

		/// <summary>The list level of a paragraph (from itself or its style), or null when it is not a list item.</summary>
		public Tuple<string, int> ListInfo(XElement p)
		{
			XElement listPr = p.Element(W + "pPr")?.Element(W + "listPr");
			foreach (WordStyle s in Enumerable.Reverse(Chain(ParagraphStyle(p))))
			{
				listPr = listPr ?? s.PPr?.Element(W + "listPr");
			}
			string ilfo = Val(listPr?.Element(W + "ilfo"));
			if (ilfo == null || ilfo == "0")
			{
				return null;
			}
			int level;
			int.TryParse(Val(listPr.Element(W + "ilvl")), out level);
			return Tuple.Create(ilfo, level);
		}

		/// <summary>True when the list level numbers its items (w:lists definitions); bullets otherwise.</summary>
		public bool IsOrdered(Tuple<string, int> list)
		{
			XElement lists = Root.Element(W + "lists");
			string defId = Val(lists?.Elements(W + "list").FirstOrDefault(l => (string)l.Attribute(W + "ilfo") == list.Item1)?.Element(W + "ilst"));
			XElement lvl = lists?.Elements(W + "listDef").FirstOrDefault(l => (string)l.Attribute(W + "listDefId") == defId)?
				.Elements(W + "lvl").FirstOrDefault(l => (string)l.Attribute(W + "ilvl") == list.Item2.ToString(CultureInfo.InvariantCulture));
			string nfc = Val(lvl?.Element(W + "nfc"));
			return lvl != null && nfc != "23" && nfc != "255";
		}

		/// <summary>The text of a block (runs and equation text alike).</summary>
		public static string Text(XElement e)
		{
			return string.Concat(e.Descendants().Where(t => t.Name.LocalName == "t").Select(t => t.Value));
		}

		/// <summary>True for the paragraphs of headers and footers (not part of the body's text).</summary>
		public static bool InHeaderOrFooter(XElement e)
		{
			return e.Ancestors().Any(a => a.Name == W + "hdr" || a.Name == W + "ftr");
		}
	}

	/// <summary>Word paragraph and run properties as CSS declarations.</summary>
	internal static class WordCss
	{
		private static readonly XNamespace W = WordMLDocument.W;

		public static string Pt(string twips)
		{
			double v;
			return double.TryParse(twips, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (v / 20).ToString("0.##", CultureInfo.InvariantCulture) + "pt" : null;
		}

		private static bool On(XElement e)
		{
			string v = WordMLDocument.Val(e);
			return v == null || (v != "off" && v != "0" && v != "false" && v != "none");
		}

		private static void Set(SortedDictionary<string, string> d, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				d[name] = value;
			}
		}

		public static void AddParagraph(XElement pPr, SortedDictionary<string, string> d)
		{
			if (pPr == null)
			{
				return;
			}
			string jc = WordMLDocument.Val(pPr.Element(W + "jc"));
			Set(d, "text-align", jc == "both" || jc == "distribute" ? "justify" : jc == "center" || jc == "right" || jc == "left" ? jc : null);
			XElement spacing = pPr.Element(W + "spacing");
			if (spacing != null)
			{
				Set(d, "margin-top", Pt((string)spacing.Attribute(W + "before")));
				Set(d, "margin-bottom", Pt((string)spacing.Attribute(W + "after")));
				double line;
				if (double.TryParse((string)spacing.Attribute(W + "line"), NumberStyles.Float, CultureInfo.InvariantCulture, out line))
				{
					string rule = (string)spacing.Attribute(W + "line-rule") ?? "auto";
					Set(d, "line-height", rule == "auto" ? (line / 240).ToString("0.##", CultureInfo.InvariantCulture) : Pt((string)spacing.Attribute(W + "line")));
				}
			}
			XElement ind = pPr.Element(W + "ind");
			if (ind != null)
			{
				Set(d, "margin-left", Pt((string)ind.Attribute(W + "left")));
				Set(d, "margin-right", Pt((string)ind.Attribute(W + "right")));
				Set(d, "text-indent", Pt((string)ind.Attribute(W + "first-line")));
				string hanging = Pt((string)ind.Attribute(W + "hanging"));
				Set(d, "text-indent", hanging == null ? null : "-" + hanging);
			}
			if (pPr.Element(W + "pageBreakBefore") != null && On(pPr.Element(W + "pageBreakBefore")))
			{
				d["page-break-before"] = "always";
			}
			if (pPr.Element(W + "keepNext") != null && On(pPr.Element(W + "keepNext")))
			{
				d["page-break-after"] = "avoid";
			}
			Shading(pPr, d);
		}

		public static void AddRun(XElement rPr, SortedDictionary<string, string> d)
		{
			if (rPr == null)
			{
				return;
			}
			string font = (string)rPr.Element(W + "rFonts")?.Attribute(W + "ascii") ?? WordMLDocument.Val(rPr.Element(WordMLDocument.WX + "font"), WordMLDocument.WX);
			Set(d, "font-family", font == null ? null : font.Contains(" ") ? "'" + font + "'" : font);
			double size;
			if (double.TryParse(WordMLDocument.Val(rPr.Element(W + "sz")), NumberStyles.Float, CultureInfo.InvariantCulture, out size))
			{
				d["font-size"] = (size / 2).ToString("0.##", CultureInfo.InvariantCulture) + "pt";
			}
			Toggle(rPr, "b", d, "font-weight", "bold", "normal");
			Toggle(rPr, "i", d, "font-style", "italic", "normal");
			Toggle(rPr, "u", d, "text-decoration", "underline", "none");
			Toggle(rPr, "strike", d, "text-decoration", "line-through", "none");
			Toggle(rPr, "caps", d, "text-transform", "uppercase", "none");
			Toggle(rPr, "smallCaps", d, "font-variant", "small-caps", "normal");
			Toggle(rPr, "vanish", d, "display", "none", null);
			string color = WordMLDocument.Val(rPr.Element(W + "color"));
			Set(d, "color", color == null || color == "auto" ? null : "#" + color);
			string highlight = WordMLDocument.Val(rPr.Element(W + "highlight"));
			Set(d, "background-color", highlight == null || highlight == "none" ? null : highlight.ToLowerInvariant());
			string vert = WordMLDocument.Val(rPr.Element(W + "vertAlign"));
			Set(d, "vertical-align", vert == "superscript" ? "super" : vert == "subscript" ? "sub" : null);
			Shading(rPr, d);
		}

		/// <summary>A table style's properties: its borders and shading for the table, inside borders and cell shading for the cells.</summary>
		public static void AddTable(XElement style, SortedDictionary<string, string> table, SortedDictionary<string, string> cells)
		{
			XElement tblPr = style?.Element(W + "tblPr");
			foreach (XElement b in tblPr?.Element(W + "tblBorders")?.Elements() ?? Enumerable.Empty<XElement>())
			{
				string val = WordMLDocument.Val(b);
				string color = (string)b.Attribute(W + "color");
				double size;
				double.TryParse((string)b.Attribute(W + "sz"), NumberStyles.Float, CultureInfo.InvariantCulture, out size);
				string border = val == null || val == "nil" || val == "none" ? "none" : (Math.Max(size, 2) / 8).ToString("0.##", CultureInfo.InvariantCulture) + "pt "
					+ (val == "double" || val == "dotted" || val == "dashed" ? val : "solid") + (color == null || color == "auto" ? "" : " #" + color);
				string side = b.Name.LocalName;
				foreach (string edge in side == "insideH" ? new[] { "top", "bottom" } : side == "insideV" ? new[] { "left", "right" } : new[] { side })
				{
					(side.StartsWith("inside") ? cells : table)["border-" + edge] = border;
				}
			}
			Shading(tblPr, table);
			Shading(style?.Element(W + "tcPr"), cells);
		}

		private static void Toggle(XElement pr, string name, SortedDictionary<string, string> d, string property, string on, string off)
		{
			XElement e = pr.Element(W + name);
			if (e != null)
			{
				Set(d, property, On(e) ? on : off);
			}
		}

		private static void Shading(XElement pr, SortedDictionary<string, string> d)
		{
			string fill = (string)pr?.Element(W + "shd")?.Attribute(W + "fill");
			Set(d, "background-color", fill == null || fill == "auto" ? null : "#" + fill);
		}

		/// <summary>"name: value; ..." in a stable order.</summary>
		public static string Body(SortedDictionary<string, string> d)
		{
			return string.Join(" ", d.Select(kv => kv.Key + ": " + kv.Value + ";"));
		}
	}
}
