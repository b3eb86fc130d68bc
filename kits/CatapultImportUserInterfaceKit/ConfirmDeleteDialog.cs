using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportUserInterfaceKit
{
	/// <summary>
	/// Before a re-import: lists the earlier outputs changed since, each checked to keep it;
	/// unchecked ones are deleted and generated again.
	/// </summary>
	public class ConfirmDeleteDialog : Dialog
	{
		private readonly CheckedListBox mList = new CheckedListBox { IntegralHeight = false, CheckOnClick = true, HorizontalScrollbar = true };
		private readonly List<Url> mUrls = new List<Url>();

		/// <summary>The changed outputs to confirm.</summary>
		public UrlTimeStampList OutUrls { get; set; }

		/// <summary>The checked outputs: the ones not to delete.</summary>
		public UrlList FilesToKeep
		{
			get
			{
				UrlList keep = new UrlList();
				for (int i = 0; i < mUrls.Count; i++)
				{
					if (mList.GetItemChecked(i))
					{
						keep.Add(mUrls[i]);
					}
				}
				return keep;
			}
		}

		public ConfirmDeleteDialog(string importType)
		{
			DialogLayout.Build(this, "Re-import " + importType + " Documents",
				"These files from the last import were changed since. Checked files are kept; unchecked files are deleted and generated again.",
				mList, true, true);
			Load += (sender, e) => FillList();
		}

		private void FillList()
		{
			mList.Items.Clear();
			mUrls.Clear();
			if (OutUrls != null)
			{
				foreach (UrlTimeStamp item in OutUrls)
				{
					mUrls.Add(item.Url.ToUrl());
					mList.Items.Add(item.Url.ToFileSystemPath(), true);
				}
			}
		}
	}
}
