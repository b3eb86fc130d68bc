using System.Collections.Generic;
using System.Linq;
using TELTATRO.CssKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>Lists the source styles of an import and the stylesheet styles they can map to.</summary>
	public abstract class ImportCssStyle
	{
		/// <summary>Marks a target that keeps the source style as a class ("p.(MS Word Style)").</summary>
		public const string SourceStyleMarker = "(MS Word Style)";

		/// <summary>The source style names to show, each once, in the order the documents use them.</summary>
		public List<string> LoadImportCss(List<string> usedStyles)
		{
			return (usedStyles ?? new List<string>()).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
		}

		/// <summary>
		/// Target selectors for each supported tag: the tag, its source-style variant (unless the
		/// document type is Unknown) and the tag's classes in the stylesheet.
		/// </summary>
		public virtual List<string> LoadFlareCss(CssComputedStylesheet sheet, List<string> supportedTags, DocumentType documentType)
		{
			var selectors = sheet?.Rules.Select(r => r.SelectorString).ToList() ?? new List<string>();
			var result = new List<string>();
			foreach (string tag in supportedTags)
			{
				result.Add(tag);
				if (documentType != DocumentType.Unknown)
				{
					result.Add(tag + "." + SourceStyleMarker);
				}
				result.AddRange(selectors.Where(s => s.StartsWith(tag + ".") && s.IndexOfAny(new[] { ' ', '>', '+', '~', ':', ',' }) < 0).OrderBy(s => s));
			}
			return result.Distinct().ToList();
		}
	}

	/// <summary>Paragraph (block) styles.</summary>
	public class ImportBlockStyle : ImportCssStyle
	{
	}

	/// <summary>Character (inline) styles; the empty target means "no character tag".</summary>
	public class ImportInlineStyle : ImportCssStyle
	{
		public override List<string> LoadFlareCss(CssComputedStylesheet sheet, List<string> supportedTags, DocumentType documentType)
		{
			var result = base.LoadFlareCss(sheet, supportedTags, documentType);
			result.Insert(0, string.Empty);
			return result;
		}
	}
}
