using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.CssKit
{
	/// <summary>
	/// The stylesheets of a link list merged into one rule per selector. Links come in priority order:
	/// a property set by an earlier stylesheet wins over the same property of a later one.
	/// </summary>
	public class CssComputedStylesheet
	{
		public List<CssRulesetItem> Rules { get; } = new List<CssRulesetItem>();

		public void Compute(CssStylesheetLinkList links)
		{
			Rules.Clear();
			Dictionary<string, CssRulesetItem> bySelector = new Dictionary<string, CssRulesetItem>(StringComparer.Ordinal);
			foreach (CssStylesheetLink link in links.Where(l => l?.Stylesheet != null))
			{
				foreach (CssRulesetItem rule in link.Stylesheet.Rules)
				{
					if (!bySelector.TryGetValue(rule.SelectorString, out CssRulesetItem merged))
					{
						merged = new CssRulesetItem(rule.SelectorString);
						bySelector.Add(rule.SelectorString, merged);
						Rules.Add(merged);
					}
					foreach (KeyValuePair<string, string> p in rule.Properties)
					{
						if (merged[p.Key] == null)
						{
							merged[p.Key] = p.Value;
						}
					}
				}
			}
		}
	}
}
