using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A url with the last-write time recorded for its file.
	/// </summary>
	public class UrlTimeStamp
	{
		public Url Url { get; }
		public DateTime TimeStamp { get; }

		/// <summary>Records the file's current last-write time.</summary>
		public UrlTimeStamp(IUrl url) : this(url, url.GetLastWriteTime())
		{
		}

		public UrlTimeStamp(IUrl url, DateTime timeStamp)
		{
			Url = UrlList.AsUrl(url);
			TimeStamp = timeStamp;
		}

		/// <summary>True when the file's last-write time is no longer the recorded one (to file-system precision).</summary>
		public bool HasChanged
		{
			get { return Math.Abs((Url.GetLastWriteTime() - TimeStamp).TotalSeconds) >= 1; }
		}
	}

	/// <summary>
	/// Generated files with their recorded last-write times.
	/// </summary>
	public class UrlTimeStampList : List<UrlTimeStamp>
	{
		public UrlTimeStampList()
		{
		}

		/// <summary>Records each url with its file's current last-write time.</summary>
		public UrlTimeStampList(IEnumerable<IUrl> urls)
		{
			AddRange(urls.Select(u => new UrlTimeStamp(u)));
		}

		public UrlList ToUrlList()
		{
			return new UrlList(this.Select(ts => ts.Url));
		}

		/// <summary>Moves each entry below oldPrefix to below newPrefix, keeping its time, in place.</summary>
		public void ReplacePrefix(IUrl oldPrefix, IUrl newPrefix)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i] = new UrlTimeStamp(this[i].Url.ReplacePrefix(oldPrefix, newPrefix), this[i].TimeStamp);
			}
		}

		/// <summary>The entries whose file's current last-write time differs from the recorded one.</summary>
		public UrlTimeStampList ToChangedList()
		{
			UrlTimeStampList list = new UrlTimeStampList();
			list.AddRange(this.Where(ts => ts.HasChanged));
			return list;
		}
	}
}
