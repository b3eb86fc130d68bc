using System;
using TELTATRO.CoreKit;


namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
	/// <summary>
	/// Strings are looked up under typeof(S), so ids belong to this assembly's string table and
	/// must stay unique within it.
	/// </summary>
	internal abstract class S : StringManager
	{
		public static string Get(int id, string s)
		{
			return StringManager.Get(typeof(S), id, s);
		}

		/// <summary>
		/// This overload looks the string up for the given list of languages.
		/// </summary>
		public static string Get(StringList langs, int id, string s)
		{
			return StringManager.Get(langs, typeof(S), id, s);
		}

		/// <summary>Localize a string with <c>S.GetSL(id, string)</c></summary>
		/// <param name="id">Unique identifier for this string</param>
		/// <param name="s">String to localize</param>
		/// <returns>Localized string</returns>
		public static string GetSL(int id, string s)
		{
			return StringManager.GetSL(typeof(S), id, s);
		}
	} // class S
} // namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
