// A STAND-IN for Microsoft Word's "save as XML" automation. Microsoft Word is a host program that is not
// here; this class does the one job the import asks of it: it reads a .docx itself and writes the Word 2003 XML
// (WordprocessingML 2003) that Word's "Save as XML" would write (see DocxToWordML.cs).
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Linq;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.MsWordStub
{
	/// <summary>
	/// Stand-in for Microsoft Word: converts a .docx into Word 2003 XML; anything else (.doc, .rtf, a broken file) throws.
	/// </summary>
	public class MsWordStandIn : IMsWordWrapper
	{
		public bool IsMinimumWordMLVersionInstalled(IWin32Window owner)
		{
			return true;
		}

		public void SaveAsXml(IUrl source, IUrl target)
		{
			XDocument xml;
			using (FileStream stream = File.OpenRead(source.ToFileSystemPath()))
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Read))
			{
				xml = new DocxToWordML(zip).Convert();
			}
			xml.Save(target.ToFileSystemPath(), SaveOptions.DisableFormatting);
		}

		public void Quit(bool saveChanges)
		{
			// Nothing to close: the stand-in starts no program.
		}
	}
}
