using TELTATRO.CoreKit;

namespace TELTATRO.SharePointKit
{
	/// <summary>
	/// The file system for places that may be SharePoint libraries. SharePoint servers are provided by
	/// the host program; this one serves local paths only.
	/// </summary>
	public class SharePointFileSystem : FileSystem
	{
		public static new SharePointFileSystem Shared { get; } = new SharePointFileSystem();
	}
}
