using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// The WPF half of CommandRouter.FindNextResponder (kept apart: it names WPF types).
	/// </summary>
	internal static class WpfResponderFinder
	{
		public static IResponder Find(object from)
		{
			DependencyObject top = from as DependencyObject;
			for (DependencyObject d = Parent(top); d != null; d = Parent(d))
			{
				if (d is IResponder)
				{
					return (IResponder)d;
				}
				top = d;
			}
			// At the top of the WPF tree: go on from the WinForms ElementHost that shows it, if any.
			Visual visual = top as Visual;
			HwndSource source = visual == null ? null : PresentationSource.FromVisual(visual) as HwndSource;
			return source == null ? null : CommandRouter.FindInControls(System.Windows.Forms.Control.FromChildHandle(source.Handle));
		}

		private static DependencyObject Parent(DependencyObject d)
		{
			if (d == null)
			{
				return null;
			}
			DependencyObject parent = (d is Visual) ? VisualTreeHelper.GetParent(d) : null;
			return parent ?? LogicalTreeHelper.GetParent(d);
		}
	}
}
