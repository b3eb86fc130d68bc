using System.Collections.Generic;
using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit
{
	/// <summary>
	/// Named values shared by the pages of a dialog. Keys are paths: "attribute_X", "attribute/X" and
	/// new PropertyPath("attribute", "X") name the same entry (separators become the bag's delimiter).
	/// </summary>
	public class PropertyBag
	{
		private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

		public char Delimiter { get; }

		public PropertyBag(char delimiter)
		{
			Delimiter = delimiter;
		}

		/// <summary>The value, or null when absent; setting null removes the entry.</summary>
		public object this[string key]
		{
			get
			{
				return mValues.TryGetValue(Normalize(key), out object value) ? value : null;
			}
			set
			{
				if (value == null)
				{
					mValues.Remove(Normalize(key));
				}
				else
				{
					mValues[Normalize(key)] = value;
				}
			}
		}

		/// <summary>The value as text (ToString of a non-string value), or null when absent.</summary>
		public string GetString(string key)
		{
			return this[key]?.ToString();
		}

		public string GetString(PropertyPath path)
		{
			return GetString(path.ToString(Delimiter));
		}

		/// <summary>A bool value, or a "True"/"False" text; otherwise defaultValue.</summary>
		public bool GetBoolean(string key, bool defaultValue = false)
		{
			object value = this[key];
			if (value is bool b)
			{
				return b;
			}
			return bool.TryParse(value as string, out bool parsed) ? parsed : defaultValue;
		}

		private string Normalize(string key)
		{
			key = key.Replace('/', Delimiter);
			return (Delimiter == '_') ? key : key.Replace('_', Delimiter);
		}
	}
}
