/*
 * Hands out one cached 16x16 ImageList per url text and draws its single image on the first
 * request, so repeated calls with the same url return the same list object.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// Supplies the program's images by url (e.g. "resources:Images/MoveRight.bmp"), one ImageList each.
	/// The arrow images are drawn here; other names give a blank image.
	/// </summary>
	public class ExternalImageManager
	{
		private static readonly ExternalImageManager sShared = new ExternalImageManager();
		private readonly Dictionary<string, ImageList> mLists = new Dictionary<string, ImageList>();

		public static ExternalImageManager Shared
		{
			get { return sShared; }
		}

		public ImageList GetImageList(Url url)
		{
			string key = url.ToString();
			ImageList list;
			// The url's string form is the cache key, so two Url objects with equal text share one
			// list.
			if (!mLists.TryGetValue(key, out list))
			{
				list = new ImageList { ImageSize = new Size(16, 16) };
				list.Images.Add(DrawImage(key));
				mLists[key] = list;
			}
			return list;
		}

		private static Bitmap DrawImage(string name)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.Transparent);
				// Right is tested before Left, so a name holding both, such as "LeftRight", gets
				// the right-pointing triangle.
				if (name.Contains("Right"))
				{
					g.FillPolygon(Brushes.Black, new[] { new Point(5, 3), new Point(11, 8), new Point(5, 13) });
				}
				else if (name.Contains("Left"))
				{
					g.FillPolygon(Brushes.Black, new[] { new Point(11, 3), new Point(5, 8), new Point(11, 13) });
				}
			}
			return bitmap;
		}
	}
}
