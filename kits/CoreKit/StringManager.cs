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
	/// Puts the product name into texts that name the product.
	/// </summary>
	public static class Branding
	{
		private const string DefaultProductName = "Flare";

		/// <summary>The name shown for the product; texts are written with the default name.</summary>
		public static string ProductName { get; set; } = DefaultProductName;

		public static string GetBrandedString(string text)
		{
			return (text == null || ProductName == DefaultProductName) ? text : text.Replace(DefaultProductName, ProductName);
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
