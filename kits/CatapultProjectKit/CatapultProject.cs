using System.IO;
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultProjectKit
{
	/// <summary>
	/// A help project: its file (SourceUrl) lies in the project root, which holds the Content folder and
	/// the project-data folder (TOCs, import files). Every folder is worked out from SourceUrl.
	/// </summary>
	public class CatapultProject
	{
		public static string Extension => "flprj";
		public static string ProjectDataFolderName => "Project";
		public static string ImageFileExtensionList => "png;jpg;jpeg;gif;bmp;tif;tiff;svg;emf;wmf";
		public static string MediaFileExtensionList => ImageFileExtensionList + ";mp3;mp4;wav;avi;wmv";

		public IUrl SourceUrl { get; set; }
		/// <summary>The host's source-control binding, or null (no source control).</summary>
		public ISourceControlProvider SourceControlProvider { get; set; }
		/// <summary>The project's master stylesheet, or null.</summary>
		public IUrl MasterStylesheet { get; set; }

		public IUrl BaseUrl => SourceUrl.ToFolder();
		public IUrl ContentFolder => BaseUrl.AddFolder("Content");
		public IUrl ProjectDataFolder => BaseUrl.AddFolder(ProjectDataFolderName);
		public IUrl TocFolder => ProjectDataFolder.AddFolder("TOCs");
		public IUrl TempFolder => BaseUrl.AddFolder("Temporary");

		public IUrl GetMasterStylesheetUrl()
		{
			return MasterStylesheet;
		}

		/// <summary>The project's import files (Project/Imports/*.flimp).</summary>
		public UrlList CollectImports()
		{
			IUrl folder = ProjectDataFolder.AddFolder(CatapultImportFile.TypeFolder);
			UrlList list = new UrlList();
			if (folder.DoesDirectoryExist())
			{
				foreach (string file in Directory.GetFiles(folder.ToFileSystemPath(), "*." + CatapultImportWordFile.Extension))
				{
					list.Add(new Url(file));
				}
			}
			return list;
		}

		/// <summary>Writes the project file, with the master stylesheet relative to the project root.</summary>
		public void Save()
		{
			string root = BaseUrl.ToFileSystemPath();
			XmlDocument doc = new XmlDocument();
			XmlElement elem = doc.CreateElement("CatapultProject");
			if (MasterStylesheet != null && !MasterStylesheet.IsEmpty)
			{
				elem.SetAttribute("MasterStylesheet", MakeRelative(root, MasterStylesheet.ToFileSystemPath()));
			}
			doc.AppendChild(elem);
			Directory.CreateDirectory(root);
			doc.Save(SourceUrl.ToFileSystemPath());
		}

		private static string MakeRelative(string root, string path)
		{
			string prefix = root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return path.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase) ? path.Substring(prefix.Length) : path;
		}
	}
}
