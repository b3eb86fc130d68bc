using System;
using System.IO;
using System.Linq;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A file-system path (either separator) or a scheme address such as "resources:Images/X.bmp",
	/// compared by value; ToString gives the string that new Url(string) reads back.
	/// </summary>
	public class Url : IUrl
	{
		private string mPath;

		/// <summary>Free payload, e.g. the source document of a converted file.</summary>
		public object Tag { get; set; }

		public Url(string url)
		{
			mPath = Normalize(url);
		}

		public Url(string url, UrlParseOptions options, UriKind kind)
		{
			mPath = (options == UrlParseOptions.Plain) ? (url ?? "") : Normalize(url);
		}

		public Url(IUrl url)
		{
			mPath = url.ToString();
			Tag = (url as Url)?.Tag;
		}

		#region Static members

		public static Url UserDocumentsPath
		{
			get
			{
				string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
				return new Url(path.Length > 0 ? path : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
			}
		}

		/// <summary>A new unique file name with that extension in the temp folder; not created.</summary>
		public static Url GenerateTemporary(string extension)
		{
			return GenerateTemporary(new Url(Path.GetTempPath()), "tmp", extension);
		}

		/// <summary>A new unique file name (prefix + unique part + extension) in the folder; not created.</summary>
		public static Url GenerateTemporary(IUrl folder, string prefix, string extension)
		{
			Url url;
			do
			{
				url = folder.ToUrl().Combine(prefix + Guid.NewGuid().ToString("N").Substring(0, 12) + "." + extension);
			}
			while (url.DoesFileExist() || url.DoesDirectoryExist());
			return url;
		}

		/// <summary>A new, empty work folder under the temp folder, named from the prefix.</summary>
		public static Url GenerateTemporaryDirectory(string prefix)
		{
			Url url = GenerateTemporary(new Url(Path.GetTempPath()), prefix + "_", "tmp");
			url.Extension = "";
			Directory.CreateDirectory(url.mPath);
			return url;
		}

		/// <summary>"png;jpg" gives "*.png;*.jpg".</summary>
		public static string ExtensionListToPatternList(string extensionList)
		{
			return string.Join(";", SplitExtensions(extensionList).Select(ext => "*." + ext));
		}

		#endregion

		#region Properties

		public bool IsEmpty
		{
			get { return mPath.Length == 0; }
		}

		/// <summary>The last part of the path, extension included.</summary>
		public string Name
		{
			get { return mPath.Substring(LastSeparator(mPath) + 1); }
		}

		/// <summary>The extension without the dot; setting it replaces it in place.</summary>
		public string Extension
		{
			get
			{
				string name = Name;
				int dot = name.LastIndexOf('.');
				return (dot < 0) ? "" : name.Substring(dot + 1);
			}
			set
			{
				string name = Name;
				int dot = name.LastIndexOf('.');
				string stem = (dot < 0) ? name : name.Substring(0, dot);
				mPath = mPath.Substring(0, mPath.Length - name.Length) + stem + (string.IsNullOrEmpty(value) ? "" : "." + value);
			}
		}

		private bool HasScheme
		{
			get
			{
				int colon = mPath.IndexOf(':');
				return colon > 1 && mPath.Take(colon).All(c => char.IsLetterOrDigit(c) || c == '+' || c == '-' || c == '.');
			}
		}

		private bool IsLocal
		{
			get { return !IsEmpty && !HasScheme; }
		}

		private bool IsRooted
		{
			get { return HasScheme || (mPath.Length > 0 && IsSeparator(mPath[0])) || (mPath.Length > 1 && mPath[1] == ':'); }
		}

		#endregion

		#region Path operations

		public IUrl AddFile(string name)
		{
			return Combine(name);
		}

		public IUrl AddFolder(string name)
		{
			return Combine(name);
		}

		/// <summary>Appends a file name to this url in place.</summary>
		public void AppendFile(string name)
		{
			mPath = Combine(name).mPath;
		}

		/// <summary>Appends a folder name to this url in place.</summary>
		public void AppendFolder(string name)
		{
			mPath = Combine(name).mPath;
		}

		public IUrl ToFolder()
		{
			int sep = LastSeparator(mPath);
			if (sep < 0)
			{
				return new Url("");
			}
			// Keep the separator of a root: "/" or "C:\".
			bool root = (sep == 0) || (sep == 2 && mPath[1] == ':');
			return new Url(mPath.Substring(0, root ? sep + 1 : sep));
		}

		public string ToFolderPath()
		{
			return ToFolder().ToFileSystemPath();
		}

		public Url ToUrl()
		{
			return Clone();
		}

		public Url Clone()
		{
			return new Url(this);
		}

		/// <summary>The path below baseFolder, or a copy of this url when it is not below it.</summary>
		public IUrl ToRelative(IUrl baseFolder)
		{
			string rel = RelativeTo(baseFolder);
			return (rel == null) ? Clone() : new Url(rel) { Tag = Tag };
		}

		/// <summary>This url resolved against baseFolder; a rooted url is returned as a copy.</summary>
		public IUrl ToAbsolute(IUrl baseFolder)
		{
			return IsRooted ? Clone() : new Url(baseFolder.ToString()).Combine(mPath);
		}

		/// <summary>The same place moved from under oldPrefix to under newPrefix, or this url itself.</summary>
		internal Url ReplacePrefix(IUrl oldPrefix, IUrl newPrefix)
		{
			string rel = RelativeTo(oldPrefix);
			return (rel == null) ? this : new Url(newPrefix.ToString()).Combine(rel).WithTag(Tag);
		}

		#endregion

		#region File system

		public bool DoesFileExist()
		{
			return IsLocal && File.Exists(mPath);
		}

		public bool DoesDirectoryExist()
		{
			return IsLocal && Directory.Exists(mPath);
		}

		public DateTime GetLastWriteTime()
		{
			if (DoesFileExist())
			{
				return File.GetLastWriteTime(mPath);
			}
			return DoesDirectoryExist() ? Directory.GetLastWriteTime(mPath) : DateTime.MinValue;
		}

		/// <summary>Case-insensitive test against a ';'-separated list such as "docx;doc;rtf".</summary>
		public bool HasExtensionIn(string extensionList)
		{
			string ext = Extension;
			return ext.Length > 0 && SplitExtensions(extensionList).Any(e => string.Equals(e, ext, StringComparison.OrdinalIgnoreCase));
		}

		public string ToFileSystemPath()
		{
			return mPath;
		}

		public string ToUIString()
		{
			return HasScheme ? Uri.UnescapeDataString(mPath) : mPath;
		}

		#endregion

		#region Equality

		public override string ToString()
		{
			return mPath;
		}

		public override bool Equals(object obj)
		{
			return obj is IUrl other && string.Equals(Key(mPath), Key(other.ToString()), Comparison);
		}

		public override int GetHashCode()
		{
			return (Comparison == StringComparison.Ordinal ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase).GetHashCode(Key(mPath));
		}

		#endregion

		#region Implementation

		private static StringComparison Comparison
		{
			get { return Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal; }
		}

		private static bool IsSeparator(char c)
		{
			return c == '/' || c == '\\';
		}

		private static int LastSeparator(string path)
		{
			return path.LastIndexOfAny(new[] { '/', '\\' });
		}

		private static string Key(string path)
		{
			return path.Replace('\\', '/');
		}

		private static string[] SplitExtensions(string extensionList)
		{
			return (extensionList ?? "").Split(';', ',').Select(e => e.Trim().TrimStart('*').TrimStart('.')).Where(e => e.Length > 0).ToArray();
		}

		/// <summary>Trims blanks, turns a file: uri into its path and drops a trailing separator.</summary>
		private static string Normalize(string url)
		{
			string path = (url ?? "").Trim();
			if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase) && Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && uri.IsFile)
			{
				path = uri.LocalPath;
			}
			while (path.Length > 1 && IsSeparator(path[path.Length - 1]) && !(path.Length == 3 && path[1] == ':'))
			{
				path = path.Substring(0, path.Length - 1);
			}
			return path;
		}

		/// <summary>The path part below baseFolder, "" for the folder itself, null when not below it.</summary>
		private string RelativeTo(IUrl baseFolder)
		{
			string root = Key(baseFolder.ToString());
			string self = Key(mPath);
			if (root.Length == 0 || string.Equals(root, self, Comparison))
			{
				return (root.Length == 0) ? null : "";
			}
			string prefix = root.EndsWith("/") ? root : root + "/";
			return self.StartsWith(prefix, Comparison) ? mPath.Substring(prefix.Length) : null;
		}

		/// <summary>A new url for a name below this one, using this path's separator.</summary>
		private Url Combine(string name)
		{
			name = (name ?? "").TrimStart('/', '\\');
			if (mPath.Length == 0)
			{
				return new Url(name);
			}
			char sep = (mPath.IndexOf('\\') >= 0 && mPath.IndexOf('/') < 0) ? '\\' : (mPath.IndexOf('/') >= 0 ? '/' : Path.DirectorySeparatorChar);
			return new Url(IsSeparator(mPath[mPath.Length - 1]) ? mPath + name : mPath + sep + name);
		}

		private Url WithTag(object tag)
		{
			Tag = tag;
			return this;
		}

		#endregion
	}
}
