using System.Threading.Tasks;
using System.Windows;
using TELTATRO.AppKit;

namespace TELTATRO.WpfKit
{
	/// <summary>Sends an AppKit command from a WPF element up the responder chain (the element's IResponder ancestors).</summary>
	public static class WpfCommandRouter
	{
		public static IResponder FirstResponder(DependencyObject from)
		{
			return from as IResponder ?? CommandRouter.FindNextResponder(from);
		}

		/// <summary>Update pass: true when a responder handled it; cc.Enabled then tells whether the command is available.</summary>
		public static bool Update(DependencyObject from, CommandContext cc)
		{
			for (IResponder r = FirstResponder(from); r != null; r = r.GetNextResponder())
			{
				if ((r is IResponderAsync ra && ra.OnUpdateCommand(cc)) || r.OnCommand(cc))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Runs the command at the first responder that handles it (asynchronous responders are awaited).</summary>
		public static async Task<bool> ExecuteAsync(DependencyObject from, CommandContext cc)
		{
			for (IResponder r = FirstResponder(from); r != null; r = r.GetNextResponder())
			{
				if ((r is IResponderAsync ra && await ra.OnCommandAsync(cc)) || r.OnCommand(cc))
				{
					return true;
				}
			}
			return false;
		}
	}
}
