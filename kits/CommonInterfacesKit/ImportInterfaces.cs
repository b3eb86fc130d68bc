using System.Threading.Tasks;
using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit
{
	/// <summary>
	/// An import document: the source files and the settings of one import.
	/// </summary>
	public interface IImportFile
	{
		UrlList Files { get; }
		void Save(IUrl url);
	}

	/// <summary>
	/// Converts source documents into project files.
	/// </summary>
	public interface IImporter
	{
		Task ImportAsync();
	}

	/// <summary>
	/// Runs an import into a project: scan, convert, confirm and copy.
	/// </summary>
	public interface IImporterController
	{
		IUrl PrimaryCss { set; }
		Task<bool> ImportAsync();
		void CleanUp();
	}
}
