using System.Threading.Tasks;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A menu or button command; responders test its type.
	/// </summary>
	public class Command
	{
		/// <summary>The menu text: the type name without "Command".</summary>
		public virtual string MenuTitle
		{
			get
			{
				string name = GetType().Name;
				return name.EndsWith("Command") ? name.Substring(0, name.Length - "Command".Length) : name;
			}
		}
	}

	/// <summary>Edit > Delete.</summary>
	public class EditDeleteCommand : Command
	{
		public override string MenuTitle
		{
			get { return "Delete"; }
		}
	}

	/// <summary>
	/// A command on its way down the responder chain: an update pass (InUpdate, set Enabled) or the execution.
	/// </summary>
	public class CommandContext
	{
		public CommandContext(Command command, bool inUpdate = false)
		{
			Command = command;
			InUpdate = inUpdate;
		}

		public Command Command { get; private set; }

		public bool InUpdate { get; private set; }

		public bool Enabled { get; set; }
	}

	/// <summary>
	/// An object in the responder chain; OnCommand returns false to pass the command on.
	/// </summary>
	public interface IResponder
	{
		IResponder GetNextResponder();

		IResponder GetFirstResponder();

		void UpdateUI();

		bool OnCommand(CommandContext cc);
	}

	/// <summary>
	/// A responder that executes commands asynchronously; the update pass stays synchronous.
	/// </summary>
	public interface IResponderAsync
	{
		Task<bool> OnCommandAsync(CommandContext cc);

		bool OnUpdateCommand(CommandContext cc);
	}

	/// <summary>
	/// Walks the responder chain.
	/// </summary>
	public static class CommandRouter
	{
		/// <summary>Offers the command to first and its next responders until one handles it.</summary>
		public static bool Route(IResponder first, CommandContext cc)
		{
			for (IResponder r = first; r != null; r = r.GetNextResponder())
			{
				if (r.OnCommand(cc))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The nearest IResponder above from: up the WinForms parents of a control, or up the WPF tree
		/// of an element and on through the WinForms control that hosts it.
		/// </summary>
		public static IResponder FindNextResponder(object from)
		{
			Control control = from as Control;
			return control != null ? FindInControls(control.Parent) : WpfResponderFinder.Find(from);
		}

		internal static IResponder FindInControls(Control c)
		{
			while (c != null && !(c is IResponder))
			{
				c = c.Parent;
			}
			return c as IResponder;
		}
	}
}
