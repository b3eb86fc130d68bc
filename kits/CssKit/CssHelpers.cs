using System.Collections.Generic;
using System.Text;

namespace TELTATRO.CssKit
{
	/// <summary>Small CSS text helpers.</summary>
	public static class CssHelpers
	{
		/// <summary>A valid CSS class name for a style name: "Body Text" gives "BodyText", "1 Title!" gives "_1Title_".</summary>
		public static string MakeValidCssClassName(string name)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in name ?? "")
			{
				if (char.IsWhiteSpace(c))
				{
					continue;
				}
				sb.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' || c > 127 ? c : '_');
			}
			if (sb.Length == 0 || char.IsDigit(sb[0]) || (sb[0] == '-' && (sb.Length == 1 || char.IsDigit(sb[1]) || sb[1] == '-')))
			{
				sb.Insert(0, '_');
			}
			return sb.ToString();
		}

		/// <summary>Splits at the separator where it is outside quotes and parentheses; parts are trimmed, empty ones dropped.</summary>
		public static List<string> SplitOutside(string text, char separator)
		{
			List<string> parts = new List<string>();
			StringBuilder current = new StringBuilder();
			char quote = '\0';
			int depth = 0;
			foreach (char c in text ?? "")
			{
				if (quote != '\0')
				{
					if (c == quote) quote = '\0';
				}
				else if (c == '"' || c == '\'') quote = c;
				else if (c == '(') depth++;
				else if (c == ')' && depth > 0) depth--;
				else if (c == separator && depth == 0)
				{
					AddPart(parts, current);
					continue;
				}
				current.Append(c);
			}
			AddPart(parts, current);
			return parts;
		}

		private static void AddPart(List<string> parts, StringBuilder current)
		{
			string part = current.ToString().Trim();
			if (part.Length > 0)
			{
				parts.Add(part);
			}
			current.Clear();
		}
	}
}
