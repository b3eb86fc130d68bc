// Part of the STAND-IN for Microsoft Word's "save as XML" automation (see MsWordStandIn.cs): turns the parts of a
// .docx (OOXML) into one Word 2003 XML document the way Word writes it: styles with wx:uiName, the body in wx:sect
// sections, headers and footers inlined in each w:sectPr, lists as w:lists, images as w:pict with w:binData and v:imagedata.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TELTATRO.MsWordStub
{
	/// <summary>
	/// Converts one opened .docx package into a Word 2003 XML document.
	/// </summary>
	internal class DocxToWordML
	{
		private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
		private static readonly XNamespace WP = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
		private static readonly XNamespace M = "http://schemas.openxmlformats.org/officeDocument/2006/math";
		private static readonly XNamespace MC = "http://schemas.openxmlformats.org/markup-compatibility/2006";
		private static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";
		private static readonly XNamespace W3 = "http://schemas.microsoft.com/office/word/2003/wordml";
		private static readonly XNamespace WX = "http://schemas.microsoft.com/office/word/2003/auxHint";
		private static readonly XNamespace V = "urn:schemas-microsoft-com:vml";
		private static readonly XNamespace O = "urn:schemas-microsoft-com:office:office";
		private static readonly XNamespace W10 = "urn:schemas-microsoft-com:office:word";
		private static readonly XNamespace AML = "http://schemas.microsoft.com/aml/2001/core";

		// OOXML elements that Word 2003 has no place for, and wrappers whose content Word 2003 keeps inline.
		private static readonly HashSet<string> Dropped = new HashSet<string> { "proofErr", "lastRenderedPageBreak", "del", "moveFrom",
			"footnoteReference", "endnoteReference", "commentReference", "commentRangeStart", "commentRangeEnd", "permStart", "permEnd",
			"rPrChange", "pPrChange", "sectPrChange", "tblPrChange", "trPrChange", "tcPrChange", "uiPriority", "unhideWhenUsed",
			"qFormat", "sdtPr", "sdtEndPr", "smartTagPr", "customXmlPr", "headerReference", "footerReference" };
		/// <summary>
		/// Inserted revisions (w:ins, w:moveTo) are unwrapped here while w:del and w:moveFrom are
		/// in Dropped, so the output reads as if every tracked change were accepted; footnote,
		/// endnote and comment references are dropped too, so their text never appears. Word's own
		/// Word 2003 XML keeps revisions and comments as aml:annotation elements and writes
		/// footnotes inline as w:footnote.
		/// </summary>
		private static readonly HashSet<string> Unwrapped = new HashSet<string> { "sdt", "sdtContent", "smartTag", "customXml", "ins", "moveTo", "dir", "bdo" };
		private static readonly HashSet<string> Toggles = new HashSet<string> { "b", "i", "bCs", "iCs", "caps", "smallCaps", "strike", "dstrike",
			"vanish", "shadow", "outline", "emboss", "imprint", "noProof", "webHidden", "keepNext", "keepLines", "pageBreakBefore",
			"widowControl", "suppressAutoHyphens", "tblHeader", "cantSplit", "titlePg", "contextualSpacing" };
		private static readonly Dictionary<string, string> Renamed = new Dictionary<string, string> { { "bCs", "b-cs" }, { "iCs", "i-cs" },
			{ "szCs", "sz-cs" }, { "numPr", "listPr" }, { "numId", "ilfo" } };
		private static readonly Dictionary<string, string> NumberFormats = new Dictionary<string, string> { { "decimal", "0" }, { "upperRoman", "1" },
			{ "lowerRoman", "2" }, { "upperLetter", "3" }, { "lowerLetter", "4" }, { "ordinal", "5" }, { "bullet", "23" }, { "none", "255" } };
		private static readonly Dictionary<string, string> HeaderTypes = new Dictionary<string, string> { { "default", "odd" }, { "even", "even" }, { "first", "first" } };

		private readonly ZipArchive mZip;
		private readonly Dictionary<string, string> mImageNames = new Dictionary<string, string>();	// media part → wordml:// name
		private readonly Dictionary<string, XElement> mHeaders = new Dictionary<string, XElement>();	// the headers and footers in force, carried to later sections
		private int mShapes;

		public DocxToWordML(ZipArchive zip)
		{
			mZip = zip;
		}

		public XDocument Convert()
		{
			XDocument document = Load("word/document.xml");
			if (document == null)
			{
				throw new InvalidDataException("Not a Word document: the package has no word/document.xml.");
			}
			Dictionary<string, string> rels = ReadRels("word/document.xml");
			// Only w:lists, w:styles and w:body go under w:wordDocument in this stub; Word's own
			// Save as XML also writes o:DocumentProperties, w:fonts and w:docPr.
			XElement root = new XElement(W3 + "wordDocument",
				new XAttribute(XNamespace.Xmlns + "w", W3), new XAttribute(XNamespace.Xmlns + "v", V), new XAttribute(XNamespace.Xmlns + "w10", W10),
				new XAttribute(XNamespace.Xmlns + "aml", AML), new XAttribute(XNamespace.Xmlns + "wx", WX), new XAttribute(XNamespace.Xmlns + "o", O),
				new XAttribute(XNamespace.Xml + "space", "preserve"),
				ConvertLists(),
				ConvertStyles(),
				ConvertBody(document.Root.Element(W + "body"), rels));
			return new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), new XProcessingInstruction("mso-application", "progid=\"Word.Document\""), root);
		}

		private XDocument Load(string path)
		{
			ZipArchiveEntry entry = mZip.GetEntry(path);
			if (entry == null)
			{
				return null;
			}
			using (Stream stream = entry.Open())
			{
				return XDocument.Load(stream, LoadOptions.PreserveWhitespace);
			}
		}

		/// <summary>The part's relationships: id → part path in the package, or the url of an external target.</summary>
		private Dictionary<string, string> ReadRels(string partPath)
		{
			int slash = partPath.LastIndexOf('/');
			string folder = partPath.Substring(0, slash + 1);
			Dictionary<string, string> rels = new Dictionary<string, string>();
			XDocument doc = Load(folder + "_rels/" + partPath.Substring(slash + 1) + ".rels");
			foreach (XElement rel in doc?.Root.Elements(PR + "Relationship") ?? Enumerable.Empty<XElement>())
			{
				string target = (string)rel.Attribute("Target");
				List<string> path = new List<string>();
				foreach (string step in ((target.StartsWith("/") ? "" : folder) + target).Split('/'))
				{
					if (step == ".." && path.Count > 0)
					{
						path.RemoveAt(path.Count - 1);
					}
					else if (step != "" && step != "." && step != "..")
					{
						path.Add(step);
					}
				}
				rels[(string)rel.Attribute("Id")] = (string)rel.Attribute("TargetMode") == "External" ? target : string.Join("/", path);
			}
			return rels;
		}

		/// <summary>The numbering definitions: w:abstractNum becomes w:listDef (with w:nfc numbers), w:num becomes w:list (w:ilfo).</summary>
		private XElement ConvertLists()
		{
			XDocument numbering = Load("word/numbering.xml");
			if (numbering == null)
			{
				return null;
			}
			Dictionary<string, string> rels = ReadRels("word/numbering.xml");
			return new XElement(W3 + "lists",
				numbering.Root.Elements(W + "abstractNum").Select(definition => new XElement(W3 + "listDef",
					new XAttribute(W3 + "listDefId", (string)definition.Attribute(W + "abstractNumId") ?? "0"),
					definition.Elements(W + "lvl").Select(level =>
					{
						XElement converted = (XElement)Map(level, rels);
						XElement format = converted.Element(W3 + "numFmt");
						format?.ReplaceWith(new XElement(W3 + "nfc", new XAttribute(W3 + "val",
							NumberFormats.TryGetValue((string)format.Attribute(W3 + "val") ?? "", out string nfc) ? nfc : "0")));
						return converted;
					}))),
				numbering.Root.Elements(W + "num").Select(list => new XElement(W3 + "list", new XAttribute(W3 + "ilfo", (string)list.Attribute(W + "numId") ?? "0"),
					new XElement(W3 + "ilst", new XAttribute(W3 + "val", (string)list.Element(W + "abstractNumId")?.Attribute(W + "val") ?? "0")))));
		}

		private XElement ConvertStyles()
		{
			XElement result = new XElement(W3 + "styles", new XElement(W3 + "versionOfBuiltInStylenames", new XAttribute(W3 + "val", "4")));
			XDocument styles = Load("word/styles.xml");
			if (styles == null)
			{
				return result;
			}
			Dictionary<string, string> rels = ReadRels("word/styles.xml");
			XElement defaults = styles.Root.Element(W + "docDefaults");
			foreach (XElement style in styles.Root.Elements(W + "style"))
			{
				string type = (string)style.Attribute(W + "type") ?? "paragraph";
				string name = (string)style.Element(W + "name")?.Attribute(W + "val") ?? (string)style.Attribute(W + "styleId");
				bool isDefault = new[] { "1", "true", "on" }.Contains((string)style.Attribute(W + "default"));
				XElement converted = new XElement(W3 + "style", new XAttribute(W3 + "type", type),
					isDefault ? new XAttribute(W3 + "default", "on") : null,
					new XAttribute(W3 + "styleId", (string)style.Attribute(W + "styleId") ?? name),
					new XElement(W3 + "name", new XAttribute(W3 + "val", name)),
					new XElement(WX + "uiName", new XAttribute(WX + "val", UiName(name))),
					style.Elements().Where(e => e.Name != W + "name").Select(e => Map(e, rels)));
				// Word 2003 has no document defaults: the default paragraph style takes over those it does not set itself.
				foreach (string kind in (isDefault && type == "paragraph" ? new[] { "rPr", "pPr" } : new string[0]))
				{
					XElement fallback = defaults?.Element(W + (kind + "Default"))?.Element(W + kind);
					if (fallback == null)
					{
						continue;
					}
					XElement own = converted.Element(W3 + kind);
					if (own == null)
					{
						own = new XElement(W3 + kind);
						if (kind == "pPr" && converted.Element(W3 + "rPr") != null)
						{
							converted.Element(W3 + "rPr").AddBeforeSelf(own);
						}
						else
						{
							converted.Add(own);
						}
					}
					foreach (XElement property in ((XElement)Map(fallback, rels)).Elements())
					{
						if (own.Element(property.Name) == null)
						{
							own.Add(property);
						}
					}
				}
				result.Add(converted);
			}
			return result;
		}

		/// <summary>The name Word shows: built-in names are stored in lower case ("heading 1" is shown as "Heading 1").</summary>
		private static string UiName(string name)
		{
			if (name.Length == 0 || !char.IsLower(name[0]))
			{
				return name;
			}
			return string.Join(" ", name.Split(' ').Select(word => word == "toc" ? "TOC" : word.Length == 0 ? word : char.ToUpper(word[0]) + word.Substring(1)));
		}

		/// <summary>The body, one wx:sect per section; a section ends with the paragraph that holds its w:sectPr, the last one with the body's.</summary>
		private XElement ConvertBody(XElement body, Dictionary<string, string> rels)
		{
			XElement result = new XElement(W3 + "body");
			XElement section = new XElement(WX + "sect");
			foreach (XElement element in body?.Elements() ?? Enumerable.Empty<XElement>())
			{
				section.Add(Map(element, rels));
				if (element.Name == W + "sectPr" || element.Element(W + "pPr")?.Element(W + "sectPr") != null)
				{
					result.Add(section);
					section = new XElement(WX + "sect");
				}
			}
			if (section.HasElements)
			{
				result.Add(section);
			}
			return result;
		}

		private IEnumerable<object> Children(XElement element, Dictionary<string, string> rels)
		{
			return element.Nodes().Select(node => Map(node, rels)).ToList();
		}

		/// <summary>The Word 2003 form of an OOXML node: an element, a list of nodes, or null for none.</summary>
		private object Map(XNode node, Dictionary<string, string> rels)
		{
			if (node is XText text)	// only text content: the layout whitespace between elements is left out
			{
				return text.Parent.Name == W + "t" || text.Parent.Name == W + "instrText" ? new XText(text.Value) : null;
			}
			if (!(node is XElement e))
			{
				return null;
			}
			string local = e.Name.LocalName;
			if (e.Name.Namespace == M)
			{
				return local == "oMath" || local == "oMathPara" ? MathRuns(e, rels) : null;
			}
			if (e.Name.Namespace == MC)
			{
				XElement choice = e.Elements(MC + "Choice").FirstOrDefault(c => c.Descendants(A + "blip").Any()) ?? e.Element(MC + "Fallback");
				return choice == null ? null : Children(choice, rels);
			}
			if (e.Name.Namespace == V || e.Name.Namespace == O || e.Name.Namespace == W10)
			{
				return MapVml(e, rels);
			}
			if (e.Name.Namespace != W || Dropped.Contains(local))
			{
				return null;
			}
			if (Unwrapped.Contains(local))
			{
				return Children(e, rels);
			}
			switch (local)
			{
				case "drawing":
					return MapDrawing(e, rels);
				case "sectPr":
					return MapSectPr(e, rels);
				case "hyperlink":
					return MapHyperlink(e, rels);
				case "bookmarkStart":
				case "bookmarkEnd":
					return new XElement(AML + "annotation", new XAttribute(AML + "id", (string)e.Attribute(W + "id") ?? "0"),
						new XAttribute(W3 + "type", local == "bookmarkStart" ? "Word.Bookmark.Start" : "Word.Bookmark.End"),
						local == "bookmarkStart" ? new XAttribute(W3 + "name", (string)e.Attribute(W + "name") ?? "") : null);
				case "pict":
				case "object":
					List<XElement> binData = new List<XElement>();
					foreach (XElement imageData in e.Descendants(V + "imagedata"))
					{
						ImageName((string)imageData.Attribute(R + "id"), rels, binData);
					}
					return new XElement(W3 + "pict", binData, Children(e, rels));
			}
			return new XElement(W3 + (Renamed.TryGetValue(local, out string renamed) ? renamed : local),
				e.Attributes().Select(a => MapAttribute(a, local)), Children(e, rels));
		}

		private static XAttribute MapAttribute(XAttribute attribute, string element)
		{
			string local = attribute.Name.LocalName;
			if (attribute.Name.Namespace != W || local.StartsWith("rsid") || local.IndexOf("theme", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return null;
			}
			string value = attribute.Value;
			if (local == "val")
			{
				if (value == "true" || value == "1" && Toggles.Contains(element))
				{
					value = "on";
				}
				else if (value == "false" || value == "0" && Toggles.Contains(element))
				{
					value = "off";
				}
				else if ((element == "jc" || element == "tab") && (value == "start" || value == "end"))
				{
					value = value == "start" ? "left" : "right";
				}
			}
			string name = local == "eastAsia" ? "fareast" : local == "start" ? "left" : local == "end" ? "right"
				: local == "styleId" || local == "fldCharType" ? local : Regex.Replace(local, "[A-Z]", m => "-" + char.ToLowerInvariant(m.Value[0]));
			return new XAttribute(W3 + name, value);
		}

		/// <summary>Equations keep their text: one run per math run.</summary>
		private object MathRuns(XElement math, Dictionary<string, string> rels)
		{
			return math.Descendants(M + "r").Select(r => new XElement(W3 + "r", Map(r.Element(W + "rPr"), rels),
				new XElement(W3 + "t", string.Concat(r.Elements(M + "t").Select(t => t.Value))))).ToList();
		}

		private object MapHyperlink(XElement link, Dictionary<string, string> rels)
		{
			string target = null;
			string id = (string)link.Attribute(R + "id");
			if (id != null)
			{
				rels.TryGetValue(id, out target);
			}
			string anchor = (string)link.Attribute(W + "anchor");
			return new XElement(W3 + "hlink", target == null ? null : new XAttribute(W3 + "dest", target),
				anchor == null ? null : new XAttribute(W3 + "bookmark", anchor), Children(link, rels));
		}

		private XElement MapVml(XElement e, Dictionary<string, string> rels)
		{
			XElement result = new XElement(e.Name, e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != O + "gfxdata"
				&& (a.Name.Namespace == XNamespace.None || a.Name.Namespace == O || a.Name.Namespace == V)), Children(e, rels));
			string id = (string)e.Attribute(R + "id");
			if (e.Name == V + "imagedata" && id != null)
			{
				result.SetAttributeValue("src", ImageName(id, rels, new List<XElement>()));
			}
			return result;
		}

		/// <summary>A DrawingML picture as Word 2003 writes it: w:pict, v:shape and v:imagedata.</summary>
		private object MapDrawing(XElement drawing, Dictionary<string, string> rels)
		{
			List<XElement> binData = new List<XElement>();
			string name = ImageName((string)drawing.Descendants(A + "blip").FirstOrDefault()?.Attribute(R + "embed"), rels, binData);
			if (name == null)
			{
				return null;
			}
			XElement extent = drawing.Descendants(WP + "extent").FirstOrDefault();
			XElement properties = drawing.Descendants(WP + "docPr").FirstOrDefault();
			string style = extent == null ? null : string.Format(CultureInfo.InvariantCulture, "width:{0:0.##}pt;height:{1:0.##}pt",
				(double)extent.Attribute("cx") / 12700, (double)extent.Attribute("cy") / 12700);
			return new XElement(W3 + "pict", binData,
				new XElement(V + "shape", new XAttribute("id", "_x0000_i" + (1025 + mShapes++)), new XAttribute("type", "#_x0000_t75"),
					style == null ? null : new XAttribute("style", style),
					new XElement(V + "imagedata", new XAttribute("src", name), new XAttribute(O + "title", (string)properties?.Attribute("descr") ?? ""))));
		}

		/// <summary>The wordml:// name of an image part. The first use of each image adds its w:binData, as Word writes it once.</summary>
		private string ImageName(string id, Dictionary<string, string> rels, List<XElement> binData)
		{
			if (id == null || !rels.TryGetValue(id, out string path) || mZip.GetEntry(path) == null)
			{
				return null;
			}
			if (!mImageNames.TryGetValue(path, out string name))
			{
				name = "wordml://" + (mImageNames.Count + 1).ToString("00000000") + Path.GetExtension(path);
				mImageNames[path] = name;
				using (Stream stream = mZip.GetEntry(path).Open())
				using (MemoryStream bytes = new MemoryStream())
				{
					stream.CopyTo(bytes);
					binData.Add(new XElement(W3 + "binData", new XAttribute(W3 + "name", name), new XAttribute(XNamespace.Xml + "space", "preserve"),
						System.Convert.ToBase64String(bytes.ToArray())));
				}
			}
			return name;
		}

		/// <summary>
		/// Section properties with their headers and footers inlined (w:hdr, w:ftr, w:type odd/even/first). A section that
		/// names no header or footer of a type goes on with the previous section's, which is written again.
		/// </summary>
		private XElement MapSectPr(XElement sectPr, Dictionary<string, string> rels)
		{
			foreach (XElement reference in sectPr.Elements().Where(x => x.Name == W + "headerReference" || x.Name == W + "footerReference"))
			{
				string kind = reference.Name.LocalName == "headerReference" ? "hdr" : "ftr";
				string type = HeaderTypes.TryGetValue((string)reference.Attribute(W + "type") ?? "default", out string found) ? found : "odd";
				if (rels.TryGetValue((string)reference.Attribute(R + "id") ?? "", out string path) && Load(path) is XDocument part)
				{
					mHeaders[(kind == "hdr" ? "0" : "1") + type] = new XElement(W3 + kind, new XAttribute(W3 + "type", type), Children(part.Root, ReadRels(path)));
				}
			}
			return new XElement(W3 + "sectPr", mHeaders.OrderBy(h => h.Key).Select(h => new XElement(h.Value)), Children(sectPr, rels));
		}
	}
}
