using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A list of strings.
	/// </summary>
	public class StringList : List<string>
	{
		public void AddUnique(string value)
		{
			if (!Contains(value))
			{
				Add(value);
			}
		}

		public void AddUnique(IEnumerable<string> values)
		{
			foreach (string value in values)
			{
				AddUnique(value);
			}
		}
	}

	/// <summary>
	/// A string list stored as one delimited string.
	/// </summary>
	public class ValueStringList : StringList
	{
		public ValueStringList()
		{
		}

		/// <summary>Splits the string, skipping empty parts; null gives an empty list.</summary>
		public ValueStringList(string list, char delimiter)
		{
			foreach (string part in (list ?? "").Split(delimiter))
			{
				if (part.Length > 0)
				{
					Add(part);
				}
			}
		}

		/// <summary>The entries joined with the delimiter.</summary>
		public string Save(string delimiter)
		{
			return string.Join(delimiter, this);
		}
	}

	/// <summary>
	/// Case-insensitive string tests.
	/// </summary>
	public static class StringExtensions
	{
		public static bool ContainsIgnoreCase(this string text, string value)
		{
			return text != null && value != null && text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public static bool EqualsIgnoreCase(this string text, string value)
		{
			return string.Equals(text, value, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// Helpers for CSS selector strings.
	/// </summary>
	public static class StringHelpers
	{
		/// <summary>"p.Note" returns "p" and sets cssClass to "Note"; without a dot cssClass becomes "".</summary>
		public static string SplitTagAndClass(string selector, ref string cssClass)
		{
			selector = selector ?? "";
			int dot = selector.IndexOf('.');
			cssClass = (dot < 0) ? "" : selector.Substring(dot + 1);
			return (dot < 0) ? selector : selector.Substring(0, dot);
		}
	}
}
