/*
 * Keeps user settings in a case-insensitive dictionary that is loaded once, when Shared is first
 * read, from a file of key=value lines. Every Set rewrites the whole file. Reads and writes lock
 * the dictionary, so the static GetString and Set can be called from several threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// User settings, kept as "key=value" lines in a file under the user's application-data folder.
	/// </summary>
	public class Registry
	{
		private static readonly Lazy<Registry> sShared = new Lazy<Registry>(() => new Registry(Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TELTATRO", "settings.txt")));

		private readonly string mFile;
		private readonly Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public static Registry Shared
		{
			get { return sShared.Value; }
		}

		private Registry(string file)
		{
			mFile = file;
			if (File.Exists(file))
			{
				// Lines without '=' are skipped, and a later line with the same key, in any letter
				// case, replaces an earlier one.
				foreach (string line in File.ReadAllLines(file).Where(l => l.Contains('=')))
				{
					// Only the first '=' splits the line, so "a=b=c" stores key "a" with value
					// "b=c"; a value may contain '=' but a key can't.
					mValues[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
			}
		}

		/// <summary>The stored "True"/"False" (or 1/0) value, or defaultValue.</summary>
		public bool GetBool(string key, bool defaultValue)
		{
			string value = Read(key);
			// bool.TryParse accepts only True/False text, so 1 and 0 are checked first. A missing
			// key reads as null, which TryParse rejects, so defaultValue is returned.
			if (value == "1" || value == "0")
			{
				return value == "1";
			}
			return bool.TryParse(value, out bool result) ? result : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Shared.Read(key) ?? defaultValue;
		}

		/// <summary>Stores the value (null removes the key) and saves the file.</summary>
		public static void Set(string key, string value)
		{
			Shared.Write(key, value);
		}

		private string Read(string key)
		{
			lock (mValues)
			{
				return mValues.TryGetValue(key, out string value) ? value : null;
			}
		}

		private void Write(string key, string value)
		{
			lock (mValues)
			{
				if (value == null)
				{
					mValues.Remove(key);
				}
				else
				{
					// Line breaks become spaces so the entry stays on one line and reads back as a
					// single value.
					mValues[key] = value.Replace("\r", " ").Replace("\n", " ");
				}
				// Creates the settings folder if needed, then writes every entry back, not just
				// the changed one.
				Directory.CreateDirectory(Path.GetDirectoryName(mFile));
				File.WriteAllLines(mFile, mValues.Select(p => p.Key + "=" + p.Value));
			}
		}
	}
}
