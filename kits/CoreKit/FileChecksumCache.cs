using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A snapshot of a file list with each file's checksum; two snapshots are equal when they hold the
	/// same files in the same order with the same contents.
	/// </summary>
	public class FileChecksumCache
	{
		private readonly List<KeyValuePair<Url, string>> mEntries = new List<KeyValuePair<Url, string>>();

		public FileChecksumCache(IUrlList files)
		{
			foreach (Url url in files)
			{
				mEntries.Add(new KeyValuePair<Url, string>(url.Clone(), Checksum(url)));
			}
		}

		public override bool Equals(object obj)
		{
			return obj is FileChecksumCache other && other.mEntries.Count == mEntries.Count
				&& mEntries.Zip(other.mEntries, (a, b) => a.Key.Equals(b.Key) && a.Value == b.Value).All(same => same);
		}

		public override int GetHashCode()
		{
			return mEntries.Aggregate(17, (hash, e) => hash * 31 + e.Key.GetHashCode() + (e.Value ?? "").GetHashCode());
		}

		/// <summary>The SHA-256 of the file's content, or null when it does not exist.</summary>
		private static string Checksum(Url url)
		{
			if (!url.DoesFileExist())
			{
				return null;
			}
			using (SHA256 sha = SHA256.Create())
			using (FileStream stream = File.OpenRead(url.ToFileSystemPath()))
			{
				return Convert.ToBase64String(sha.ComputeHash(stream));
			}
		}
	}
}
