using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Localized strings. No string tables ship, so every lookup gives the English text passed in.
	/// </summary>
	public class StringManager
	{
		public static string Get(Type owner, int id, string text)
		{
			return text;
		}

		public static string Get(StringList languages, Type owner, int id, string text)
		{
			return text;
		}

		public static string GetSL(Type owner, int id, string text)
		{
			return text;
		}

		/// <summary>Translates by the text itself.</summary>
		public static string _(string text)
		{
			return text;
		}
	}

	/// <summary>
	/// Texts that name the product, as this product shows them: unchanged.
	/// </summary>
	public static class Branding
	{
		public static string GetBrandedString(string text)
		{
			return text;
		}
	}

	/// <summary>
	/// Value conversions.
	/// </summary>
	public static class Value
	{
		/// <summary>The integer in the text, or defaultValue when it is missing or not a number.</summary>
		public static int GetIntValue(string text, int defaultValue)
		{
			return int.TryParse((text ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
		}
	}

	/// <summary>
	/// One shared, lazily created instance per type.
	/// </summary>
	public static class Singleton
	{
		private static readonly ConcurrentDictionary<Type, object> sInstances = new ConcurrentDictionary<Type, object>();

		public static T FromType<T>() where T : class, new()
		{
			return (T)sInstances.GetOrAdd(typeof(T), t => new T());
		}
	}
}
