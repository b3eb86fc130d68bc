using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// An ordered list of urls; membership tests use Url's value equality.
	/// </summary>
	public class UrlList : List<Url>, IUrlList
	{
		public UrlList()
		{
		}

		/// <summary>Splits a delimited string, skipping empty parts; null gives an empty list.</summary>
		public UrlList(string list, char delimiter)
		{
			foreach (string part in (list ?? "").Split(delimiter))
			{
				if (part.Trim().Length > 0)
				{
					Add(new Url(part));
				}
			}
		}

		public UrlList(IEnumerable<string> list)
		{
			AddRange(list.Select(s => new Url(s)));
		}

		public UrlList(IUrl url)
		{
			Add(AsUrl(url));
		}

		public UrlList(IEnumerable<IUrl> urls)
		{
			AddRange(urls.Select(AsUrl));
		}

		/// <summary>A deep copy: every url is cloned.</summary>
		public static UrlList Duplicate(IEnumerable<IUrl> urls)
		{
			UrlList list = new UrlList();
			list.AddRange(urls.Select(u => u.Clone()));
			return list;
		}

		public void AddUnique(Url url)
		{
			if (!Contains(url))
			{
				Add(url);
			}
		}

		public void AppendUnique(IEnumerable<IUrl> urls)
		{
			foreach (IUrl url in urls)
			{
				AddUnique(AsUrl(url));
			}
		}

		/// <summary>Removes every entry equal to an entry of urls.</summary>
		public void RemoveEqual(IEnumerable<IUrl> urls)
		{
			List<IUrl> remove = urls.ToList();
			RemoveAll(u => remove.Any(r => u.Equals(r)));
		}

		/// <summary>Makes each entry below baseUrl relative to it, in place.</summary>
		public void MakeRelative(IUrl baseUrl)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i] = (Url)this[i].ToRelative(baseUrl);
			}
		}

		/// <summary>Moves each entry below oldPrefix to the same place below newPrefix, in place.</summary>
		public void ReplacePrefix(IUrl oldPrefix, IUrl newPrefix)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i] = this[i].ReplacePrefix(oldPrefix, newPrefix);
			}
		}

		public StringList ToStringList()
		{
			StringList list = new StringList();
			list.AddRange(this.Select(u => u.ToString()));
			return list;
		}

		public StringList ToFileSystemPathStringList()
		{
			StringList list = new StringList();
			list.AddRange(this.Select(u => u.ToFileSystemPath()));
			return list;
		}

		/// <summary>The urls joined with the delimiter; read back by UrlList(string, char).</summary>
		public string ToString(string delimiter)
		{
			return string.Join(delimiter, this);
		}

		internal static Url AsUrl(IUrl url)
		{
			return (url as Url) ?? url.ToUrl();
		}
	}
}
