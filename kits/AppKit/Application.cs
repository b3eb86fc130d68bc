using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// The running program. Shared is null until the host creates one; the host also sets the open editors.
	/// </summary>
	public class Application
	{
		public Application()
		{
			Shared = this;
		}

		public static Application Shared { get; private set; }

		/// <summary>The main window's editor, which contains the document editors; null when none is open.</summary>
		public Editor PrimaryMdiEditor { get; set; }

		/// <summary>The active document editor; null when none is open.</summary>
		public Editor PrimaryEditor { get; set; }
	}

	/// <summary>
	/// An open document editor of the host.
	/// </summary>
	public abstract class Editor
	{
		/// <summary>The document edited.</summary>
		public IUrl Url { get; set; }

		/// <summary>Editors held by this one (an MDI editor's documents).</summary>
		public System.Collections.Generic.List<Editor> ContainedEditors { get; } = new System.Collections.Generic.List<Editor>();

		/// <summary>Writes the document to disk.</summary>
		public abstract void Save();

		/// <summary>Checks the files out of source control before they are changed.</summary>
		public abstract DialogAllResult TryCheckOut(UrlList urls, CheckOutAction action);

		/// <summary>The editor (this one or a contained one, searched in depth) that has url open; null when none.</summary>
		public Editor FindContainedEditor(IUrl url)
		{
			if (Url != null && Url.Equals(url))
			{
				return this;
			}
			foreach (Editor editor in ContainedEditors)
			{
				Editor found = editor.FindContainedEditor(url);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	/// <summary>Why files are checked out.</summary>
	public enum CheckOutAction
	{
		EditDocuments,
	}

	/// <summary>Answer of a check-out prompt: go on, or cancel.</summary>
	public enum DialogAllResult
	{
		Yes,
		Cancel,
	}
}
