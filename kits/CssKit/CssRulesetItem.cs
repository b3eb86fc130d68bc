using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TELTATRO.CssKit
{
	/// <summary>One CSS rule: a selector (such as "p" or "p.Note") and its declarations in order.</summary>
	public class CssRulesetItem
	{
		private readonly List<KeyValuePair<string, string>> mProperties = new List<KeyValuePair<string, string>>();

		public string SelectorString { get; private set; } = "";
		/// <summary>Element of the selector's subject ("" when none), e.g. "p" for "div p.Note:hover".</summary>
		public string Tag { get; private set; } = "";
		/// <summary>First class of the selector's subject, or "".</summary>
		public string CssClass { get; private set; } = "";
		public IEnumerable<KeyValuePair<string, string>> Properties => mProperties;

		public CssRulesetItem()
		{
		}

		public CssRulesetItem(string selector)
		{
			SetSelector(selector);
		}

		/// <summary>Value of a property (name case-insensitive), or null; setting null removes it.</summary>
		public string this[string name]
		{
			get
			{
				int i = IndexOf(name);
				return i < 0 ? null : mProperties[i].Value;
			}
			set
			{
				int i = IndexOf(name);
				if (value == null)
				{
					if (i >= 0) mProperties.RemoveAt(i);
				}
				else if (i >= 0)
				{
					mProperties[i] = new KeyValuePair<string, string>(mProperties[i].Key, value);
				}
				else
				{
					mProperties.Add(new KeyValuePair<string, string>(name.Trim().ToLowerInvariant(), value));
				}
			}
		}

		public void SetSelector(string tag, string cssClass)
		{
			SetSelector(string.IsNullOrEmpty(cssClass) ? tag : tag + "." + cssClass);
		}

		public void SetSelector(string selector)
		{
			SelectorString = string.Join(" ", (selector ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
			string subject = SelectorString.Split(' ', '>', '+', '~').Last();
			int end = subject.IndexOfAny(new[] { ':', '[' });
			if (end >= 0)
			{
				subject = subject.Substring(0, end);
			}
			string[] parts = subject.Split('.');
			Tag = parts[0].Split('#')[0].ToLowerInvariant();
			CssClass = parts.Length > 1 ? parts[1].Split('#')[0] : "";
		}

		/// <summary>Adds the declarations of a CSS body ("a: b; c: d"), replacing properties already set.</summary>
		public void ParseBody(string body)
		{
			foreach (string declaration in CssHelpers.SplitOutside(body, ';'))
			{
				int colon = declaration.IndexOf(':');
				if (colon > 0 && declaration.Substring(colon + 1).Trim().Length > 0)
				{
					this[declaration.Substring(0, colon)] = declaration.Substring(colon + 1).Trim();
				}
			}
		}

		/// <summary>The declarations only, for a style attribute: double quotes become single quotes.</summary>
		public string ToBodyString()
		{
			return string.Join(" ", mProperties.Select(p => p.Key + ": " + p.Value.Replace('"', '\'') + ";"));
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(SelectorString).Append("\r\n{\r\n");
			foreach (KeyValuePair<string, string> p in mProperties)
			{
				sb.Append('\t').Append(p.Key).Append(": ").Append(p.Value).Append(";\r\n");
			}
			return sb.Append("}\r\n").ToString();
		}

		private int IndexOf(string name)
		{
			name = name.Trim();
			return mProperties.FindIndex(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
		}
	}
}
