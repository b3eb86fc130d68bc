/*
 * Builds minimal .docx packages from XML text held in strings and writes them into a new zip.
 * Write first assembles the body from Paragraph, which parses the braces markup with one regex and
 * emits runs through Run. It then adds the content types, the package and document relationships,
 * the fixed Styles part, the document, an optional header and the image part. Every id that the
 * markup refers to (rIdH for the header, rIdI for the image) is declared once in
 * word/_rels/document.xml.rels, so the body and the relationships must stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace TELTATRO.Tests
{
	/// <summary>
	/// Writes small .docx files for tests. In a paragraph's text "{StyleId:text}" is a run in that character style ("{b:text}"
	/// directly bold), "{image}" a 1x1 PNG and "{page}" a page break. Styles: Normal, Heading1/Heading2 ("heading 1/2", based on
	/// Normal), Emphasis (character), GridTable ("Grid Table": borders, shaded cells).
	/// </summary>
	internal static class DocxBuilder
	{
		/// <summary>
		/// Base64 text that Write decodes into word/media/image1.png; every package gets this part,
		/// whether or not a paragraph uses {image}.
		/// </summary>
		const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
		const string Ns = " xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\""
			+ " xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";
		/// <summary>
		/// {0} is the relationship id, {1} the type name appended to the relationships namespace,
		/// {2} the target relative to the folder of the part that owns the rels file, so
		/// "styles.xml" in word/_rels/document.xml.rels names word/styles.xml.
		/// </summary>
		const string Rel = "<Relationship Id=\"{0}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/{1}\" Target=\"{2}\"/>";

		/// <summary>
		/// The default flags ride in on the type argument: "paragraph\" w:default=\"1" closes the
		/// w:type attribute and adds w:default="1", so Style needs no parameter of its own for
		/// them. The rPrDefault w:sz of 22 half-points (11pt) applies wherever a style sets no
		/// size.
		/// </summary>
		static readonly string Styles = "<w:styles" + Ns + "><w:docDefaults><w:rPrDefault><w:rPr><w:sz w:val=\"22\"/></w:rPr></w:rPrDefault></w:docDefaults>"
			+ Style("paragraph\" w:default=\"1", "Normal", "Normal", null, "<w:pPr><w:spacing w:after=\"160\"/></w:pPr>")
			+ Style("paragraph", "Heading1", "heading 1", "Normal", "<w:pPr><w:outlineLvl w:val=\"0\"/></w:pPr><w:rPr><w:b/><w:sz w:val=\"32\"/></w:rPr>")
			+ Style("paragraph", "Heading2", "heading 2", "Normal", "<w:pPr><w:outlineLvl w:val=\"1\"/></w:pPr><w:rPr><w:b/><w:sz w:val=\"26\"/></w:rPr>")
			+ Style("character\" w:default=\"1", "DefaultParagraphFont", "Default Paragraph Font", null, "")
			+ Style("character", "Emphasis", "Emphasis", "DefaultParagraphFont", "<w:rPr><w:i/></w:rPr>")
			+ Style("table", "GridTable", "Grid Table", null, "<w:tblPr><w:tblBorders><w:top w:val=\"single\" w:sz=\"8\" w:color=\"FF0000\"/>"
				+ "<w:insideH w:val=\"single\" w:sz=\"4\" w:color=\"auto\"/></w:tblBorders></w:tblPr><w:tcPr><w:shd w:val=\"clear\" w:fill=\"DDEEFF\"/></w:tcPr>") + "</w:styles>";

		/// <summary>
		/// Arguments go into the XML unescaped, so ids, names and property fragments must already
		/// be valid XML; a null basedOn leaves out w:basedOn.
		/// </summary>
		static string Style(string type, string id, string name, string basedOn, string properties)
		{
			return "<w:style w:type=\"" + type + "\" w:styleId=\"" + id + "\"><w:name w:val=\"" + name + "\"/>"
				+ (basedOn == null ? "" : "<w:basedOn w:val=\"" + basedOn + "\"/>") + properties + "</w:style>";
		}

		/// <summary>Writes the paragraphs (style id or null, text), then the table (rows of cells, in a table style), and a header.</summary>
		public static void Write(string path, IEnumerable<(string Style, string Text)> paragraphs, string[][] table = null, string header = null, string tableStyle = null)
		{
			// Body order follows WordprocessingML: all paragraphs, then the table if any, and
			// w:sectPr last.
			StringBuilder body = new StringBuilder();
			foreach ((string style, string text) in paragraphs)
				body.Append(Paragraph(style, text));
			// Each cell holds exactly one unstyled paragraph, since a w:tc must contain at least
			// one block; tblW 0/auto lets the table size to its content.
			if (table != null)
				body.Append("<w:tbl><w:tblPr>" + (tableStyle == null ? "" : "<w:tblStyle w:val=\"" + tableStyle + "\"/>") + "<w:tblW w:w=\"0\" w:type=\"auto\"/></w:tblPr>"
					+ string.Concat(table.Select(row => "<w:tr>" + string.Concat(row.Select(cell => "<w:tc>" + Paragraph(null, cell) + "</w:tc>")) + "</w:tr>")) + "</w:tbl>");
			// The header is referenced from the body's only w:sectPr as the default (odd-page)
			// header, through rIdH.
			body.Append("<w:sectPr>" + (header == null ? "" : "<w:headerReference w:type=\"default\" r:id=\"rIdH\"/>") + "<w:pgSz w:w=\"12240\" w:h=\"15840\"/></w:sectPr>");

			// The ZipArchive owns the FileStream from File.Create and closes the file when it is
			// disposed at the end of this block.
			using (ZipArchive zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
			{
				// Each entry is written and its stream closed before the next CreateEntry, because
				// an archive in Create mode lets only one entry stream be open at a time;
				// StreamWriter writes UTF-8 without a byte order mark, matching the declared
				// encoding.
				Action<string, string> add = (name, xml) => { using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open())) writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml); };
				string main = "application/vnd.openxmlformats-officedocument.wordprocessingml.";
				add("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
					+ "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
					+ "<Default Extension=\"png\" ContentType=\"image/png\"/><Override PartName=\"/word/document.xml\" ContentType=\"" + main + "document.main+xml\"/>"
					+ "<Override PartName=\"/word/styles.xml\" ContentType=\"" + main + "styles+xml\"/>" + (header == null ? "" : "<Override PartName=\"/word/header1.xml\" ContentType=\"" + main + "header+xml\"/>") + "</Types>");
				string rels = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">";
				add("_rels/.rels", rels + string.Format(Rel, "rId1", "officeDocument", "word/document.xml") + "</Relationships>");
				// Relationship targets are relative to word/, so "media/image1.png" resolves to
				// word/media/image1.png, the entry written below.
				add("word/_rels/document.xml.rels", rels + string.Format(Rel, "rIdS", "styles", "styles.xml") + string.Format(Rel, "rIdH", "header", "header1.xml")
					+ string.Format(Rel, "rIdI", "image", "media/image1.png") + "</Relationships>");
				add("word/styles.xml", Styles);
				add("word/document.xml", "<w:document" + Ns + "><w:body>" + body + "</w:body></w:document>");
				if (header != null)
					add("word/header1.xml", "<w:hdr" + Ns + ">" + Paragraph(null, header) + "</w:hdr>");
				byte[] png = Convert.FromBase64String(Png);
				using (Stream image = zip.CreateEntry("word/media/image1.png").Open())
					image.Write(png, 0, png.Length);
			}
		}

		static string Paragraph(string style, string text)
		{
			// Escaping comes first, so markup characters in the text become entities while braces
			// survive for the regex. The alternatives are tried in order: {image}, {page},
			// {Id:text}, then any stretch without "{". For example "Read the {Emphasis:important}
			// words." gives three runs: "Read the ", "important" with rStyle Emphasis, and "
			// words."; the id "b" gives direct w:b instead of a style reference.
			string runs = Regex.Replace(SecurityElement.Escape(text), @"\{image\}|\{page\}|\{(\w+):([^}]*)\}|[^{]+", m => m.Value == "{image}" ? Image
				: m.Value == "{page}" ? "<w:r><w:br w:type=\"page\"/></w:r>" : m.Groups[1].Success ? Run(m.Groups[1].Value == "b" ? "<w:rPr><w:b/></w:rPr>"
				: "<w:rPr><w:rStyle w:val=\"" + m.Groups[1].Value + "\"/></w:rPr>", m.Groups[2].Value) : Run("", m.Value));
			return "<w:p>" + (style == null ? "" : "<w:pPr><w:pStyle w:val=\"" + style + "\"/></w:pPr>") + runs + "</w:p>";
		}

		static string Run(string properties, string text)
		{
			// xml:space="preserve" keeps the leading and trailing spaces of pieces such as "Read
			// the ", which XML readers would otherwise be free to drop.
			return "<w:r>" + properties + "<w:t xml:space=\"preserve\">" + text + "</w:t></w:r>";
		}

		/// <summary>
		/// An inline DrawingML picture whose blip points at rIdI. The extent is 952500 EMU each
		/// way; at 12700 EMU per point that is 75pt, so DocxToWordML writes width:75pt;height:75pt.
		/// The wp and a prefixes are declared on the spot, while r comes from the document root's
		/// Ns declarations.
		/// </summary>
		const string Image = "<w:r><w:drawing><wp:inline xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\">"
			+ "<wp:extent cx=\"952500\" cy=\"952500\"/><wp:docPr id=\"1\" name=\"Picture 1\" descr=\"image1\"/>"
			+ "<a:graphic xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">"
			+ "<pic:pic xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:nvPicPr><pic:cNvPr id=\"1\" name=\"a\"/><pic:cNvPicPr/></pic:nvPicPr>"
			+ "<pic:blipFill><a:blip r:embed=\"rIdI\"/></pic:blipFill><pic:spPr/></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing></w:r>";
	}
}
