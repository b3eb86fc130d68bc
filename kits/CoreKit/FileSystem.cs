using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TELTATRO.CoreKit
{
	/// <summary>How CopyContents treats existing targets: always overwritten.</summary>
	public enum FileCopy { OverwriteAlwaysNoCompare }

	/// <summary>CopyContents descends into sub-folders.</summary>
	public enum FileTreeOperation { IncludeSubdirs }

	/// <summary>CopyContents creates missing target folders.</summary>
	public enum FolderCopy { CreateMissing }

	/// <summary>A read-only target file stops CopyContents with an exception.</summary>
	public enum ReadOnlyAction { ThrowException }

	/// <summary>CopyContents creates the target folder even when there is nothing to copy.</summary>
	public enum PostCopyAction { CreateTargetDir }

	/// <summary>
	/// File operations on local paths.
	/// </summary>
	public class FileSystem
	{
		public static FileSystem Shared { get; } = new FileSystem();

		public bool DoesDirectoryExist(IUrl url)
		{
			return url.DoesDirectoryExist();
		}

		/// <summary>True for a web address (a SharePoint document library); local paths are not.</summary>
		public bool IsSharePointUrl(IUrl url)
		{
			string s = url.ToString();
			return s.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || s.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
		}

		public bool IsReadOnly(IUrl url)
		{
			return url.DoesFileExist() && (File.GetAttributes(LocalPath(url)) & FileAttributes.ReadOnly) != 0;
		}

		public void SetLastWriteTime(IUrl url, DateTime time)
		{
			File.SetLastWriteTime(LocalPath(url), time);
		}

		/// <summary>Writes the stream from its current position to its end, replacing the file.</summary>
		public void WriteToDisk(Stream stream, IUrl url)
		{
			string path = LocalPath(url);
			CreateFolderOf(path);
			using (FileStream file = File.Create(path))
			{
				stream.CopyTo(file);
			}
		}

		/// <summary>Opens the file with the application registered for the verb ("default": the default one); reports a file that can't be opened.</summary>
		public void SendFile(string verb, IUrl url)
		{
			ProcessStartInfo info = new ProcessStartInfo(LocalPath(url)) { UseShellExecute = true };
			if (verb != "default")
			{
				info.Verb = verb;
			}
			try
			{
				Process.Start(info);
			}
			catch (Exception ex)
			{
				UA.ReportException(ex.Message + "\n\n" + LocalPath(url));
			}
		}

		/// <summary>Copies a file, replacing the target and keeping the source's last-write time; a file copied onto itself stays as it is.</summary>
		public void CopyFile(IUrl source, IUrl target)
		{
			string src = LocalPath(source);
			string dst = LocalPath(target);
			if (new Url(Path.GetFullPath(src)).Equals(new Url(Path.GetFullPath(dst))))
			{
				return;
			}
			CreateFolderOf(dst);
			File.Copy(src, dst, true);
			File.SetLastWriteTimeUtc(dst, File.GetLastWriteTimeUtc(src));
		}

		public virtual void DeleteFile(IUrl url)
		{
			File.Delete(LocalPath(url));
		}

		/// <summary>Deletes the file if it can; returns whether it is gone.</summary>
		public bool TryDeleteFile(IUrl url)
		{
			try
			{
				DeleteFile(url);
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException)
			{
			}
			return !url.DoesFileExist();
		}

		/// <summary>Deletes the folder with everything in it.</summary>
		public virtual void DeleteFolder(IUrl url)
		{
			if (url.DoesDirectoryExist())
			{
				Directory.Delete(LocalPath(url), true);
			}
		}

		/// <summary>The files below the folder (sub-folders included) that match one of the ';'-separated patterns.</summary>
		public UrlList CollectFiles(IUrl folder, string patternList)
		{
			UrlList list = new UrlList();
			if (folder.DoesDirectoryExist())
			{
				foreach (string pattern in patternList.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
				{
					foreach (string file in Directory.EnumerateFiles(LocalPath(folder), pattern, SearchOption.AllDirectories))
					{
						list.AddUnique(new Url(file));
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Copies the files below source that match pattern and not excludePattern (null: none) to the
		/// same places below target, writing over existing files; a read-only target throws.
		/// </summary>
		public void CopyContents(FileCopy copy, IUrl source, IUrl target, string pattern, string excludePattern,
			FileTreeOperation tree, FolderCopy folders, ReadOnlyAction readOnly, PostCopyAction post)
		{
			string src = LocalPath(source);
			string[] excluded = (excludePattern == null) ? new string[0] : Directory.GetFiles(src, excludePattern, SearchOption.AllDirectories);
			foreach (string file in Directory.GetFiles(src, pattern, SearchOption.AllDirectories).Except(excluded))
			{
				Url from = new Url(file);
				Url to = from.ReplacePrefix(source, target);
				if (to.DoesFileExist() && IsReadOnly(to))
				{
					throw new UnauthorizedAccessException("The file is read-only: " + to.ToFileSystemPath());
				}
				CopyFile(from, to);
			}
			Directory.CreateDirectory(LocalPath(target));
		}

		/// <summary>The local path of the url.</summary>
		protected static string LocalPath(IUrl url)
		{
			return url.ToFileSystemPath();
		}

		private static void CreateFolderOf(string path)
		{
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
		}
	}
}
