using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TELTATRO.CoreKit;

namespace TELTATRO.CssKit
{
	/// <summary>
	/// A stylesheet as a list of rules. Reads plain rulesets (a rule with several selectors becomes one
	/// rule per selector) and skips at-rules (@import, @media and their blocks) and comments.
	/// </summary>
	public class CssStylesheet
	{
		public IUrl SourceUrl { get; set; }
		public List<CssRulesetItem> Rules { get; } = new List<CssRulesetItem>();

		public bool TryLoad(IUrl url)
		{
			try
			{
				Rules.Clear();
				Parse(File.ReadAllText(url.ToFileSystemPath()));
				SourceUrl = url;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void Parse(string text)
		{
			text = Regex.Replace(text ?? "", @"/\*.*?\*/", " ", RegexOptions.Singleline);
			int pos = 0;
			while (pos < text.Length)
			{
				int open = text.IndexOf('{', pos);
				int semi = text.IndexOf(';', pos);
				string head = (open < 0 ? text.Substring(pos) : text.Substring(pos, open - pos)).Trim();
				if (head.StartsWith("@") && semi >= 0 && (open < 0 || semi < open))
				{
					pos = semi + 1;		// @import ...; @charset ...;
					continue;
				}
				if (open < 0)
				{
					break;
				}
				int close = FindBlockEnd(text, open);
				if (!head.StartsWith("@"))
				{
					string body = text.Substring(open + 1, close - open - 1);
					foreach (string selector in head.Split(','))
					{
						if (selector.Trim().Length > 0)
						{
							CssRulesetItem rule = new CssRulesetItem(selector);
							rule.ParseBody(body);
							Rules.Add(rule);
						}
					}
				}
				pos = close + 1;
			}
		}

		public void Add(CssRulesetItem rule)
		{
			Rules.Add(rule);
		}

		/// <summary>The rules whose subject is the element, such as "p" and "p.Note" for "p".</summary>
		public List<CssRulesetItem> CollectRules(string tag)
		{
			return Rules.Where(r => string.Equals(r.Tag, tag, StringComparison.OrdinalIgnoreCase)).ToList();
		}

		/// <summary>Adds the classes used with the element (once each).</summary>
		public void CollectClasses(string tag, StringList classes)
		{
			foreach (CssRulesetItem rule in CollectRules(tag))
			{
				if (rule.CssClass.Length > 0 && !classes.Contains(rule.CssClass))
				{
					classes.Add(rule.CssClass);
				}
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (CssRulesetItem rule in Rules)
			{
				sb.Append(rule.ToString()).Append("\r\n");
			}
			return sb.ToString();
		}

		/// <summary>Writes the stylesheet to the file, creating its folder.</summary>
		public void Save(IUrl url)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(url.ToFileSystemPath()));
			File.WriteAllText(url.ToFileSystemPath(), ToString(), Encoding.UTF8);
			SourceUrl = url;
		}

		private static int FindBlockEnd(string text, int open)
		{
			int depth = 0;
			char quote = '\0';
			for (int i = open; i < text.Length; i++)
			{
				char c = text[i];
				if (quote != '\0')
				{
					if (c == quote) quote = '\0';
				}
				else if (c == '"' || c == '\'') quote = c;
				else if (c == '{') depth++;
				else if (c == '}' && --depth == 0) return i;
			}
			return text.Length;
		}
	}
}
