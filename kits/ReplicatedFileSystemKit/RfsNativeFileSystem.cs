using TELTATRO.CoreKit;

namespace TELTATRO.ReplicatedFileSystemKit
{
	/// <summary>
	/// The local file system seen from a root folder: relative urls are resolved against Root.
	/// </summary>
	public class RfsNativeFileSystem : FileSystem
	{
		public IUrl Root { get; }

		public RfsNativeFileSystem(IUrl root)
		{
			Root = root;
		}

		public override void DeleteFile(IUrl url)
		{
			base.DeleteFile(url.ToAbsolute(Root));
		}

		public override void DeleteFolder(IUrl url)
		{
			base.DeleteFolder(url.ToAbsolute(Root));
		}
	}
}
