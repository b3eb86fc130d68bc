using System.Collections.Generic;

namespace TELTATRO.CssKit
{
	/// <summary>A stylesheet taking part in a computed cascade.</summary>
	public class CssStylesheetLink
	{
		public CssStylesheet Stylesheet { get; }

		public CssStylesheetLink(CssStylesheet stylesheet)
		{
			Stylesheet = stylesheet;
		}
	}

	/// <summary>Stylesheets in priority order (see CssComputedStylesheet.Compute).</summary>
	public class CssStylesheetLinkList : List<CssStylesheetLink>
	{
	}
}
