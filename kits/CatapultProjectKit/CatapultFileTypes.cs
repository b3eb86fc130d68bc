namespace TELTATRO.CatapultProjectKit
{
	/// <summary>Topic files of a project.</summary>
	public static class CatapultTopicFile
	{
		public static string Extension => "htm";
		public static string ExtensionList => "htm;html";
		public static string FilePatterns => "*.htm;*.html";
	}

	/// <summary>Stylesheets of a project.</summary>
	public static class CatapultCssFile
	{
		public static string Extension => "css";
		public static string ExtensionList => "css";
		public static string FilePatterns => "*.css";
	}

	/// <summary>Table of contents files of a project.</summary>
	public static class CatapultTocFile
	{
		public static string Extension => "fltoc";
		public static string FilePatterns => "*.fltoc";
	}

	/// <summary>Master page files of a project.</summary>
	public static class CatapultMasterPageFile
	{
		public static string Extension => "flmsp";
		public static string FilePatterns => "*.flmsp";
	}

	/// <summary>Page layout files of a project.</summary>
	public static class CatapultPageLayoutFile
	{
		public static string Extension => "flpgl";
		public static string FilePatterns => "*.flpgl";
	}
}
