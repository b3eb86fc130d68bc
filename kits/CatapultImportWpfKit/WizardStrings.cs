namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>
	/// Strings shared by the import wizards. Heading1-6 and Hyperlink are Word's built-in style names,
	/// used as keys in the style maps, so they are never translated.
	/// </summary>
	public static class WizardStrings
	{
		public static string Heading1 => "Heading 1";
		public static string Heading2 => "Heading 2";
		public static string Heading3 => "Heading 3";
		public static string Heading4 => "Heading 4";
		public static string Heading5 => "Heading 5";
		public static string Heading6 => "Heading 6";
		public static string Hyperlink => "Hyperlink";
		public static string SampleText => "AaBbCcXxYyZz";
		public static string ApplySelectedTableStylesheet => "Apply selected table stylesheet";
		public static string Finish => "Finish";
		public static string Cancel => "Cancel";
		public static string SelectStylesheet => "Select Stylesheet...";
	}
}
