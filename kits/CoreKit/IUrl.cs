using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A file, folder or resource address (see Url).
	/// </summary>
	public interface IUrl
	{
		string Name { get; }
		string Extension { get; }
		bool IsEmpty { get; }
		IUrl AddFile(string name);
		IUrl AddFolder(string name);
		IUrl ToFolder();
		Url ToUrl();
		Url Clone();
		IUrl ToRelative(IUrl baseFolder);
		IUrl ToAbsolute(IUrl baseFolder);
		bool DoesFileExist();
		bool DoesDirectoryExist();
		DateTime GetLastWriteTime();
		bool HasExtensionIn(string extensionList);
		string ToFileSystemPath();
		string ToUIString();
	}

	/// <summary>
	/// A read-only sequence of urls.
	/// </summary>
	public interface IUrlList : IEnumerable<Url>
	{
		int Count { get; }
	}

	/// <summary>
	/// How a url string is parsed: Plain takes it literally.
	/// </summary>
	public enum UrlParseOptions
	{
		None,
		Plain
	}
}
