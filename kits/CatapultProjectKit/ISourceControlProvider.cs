using System.Collections.Generic;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultProjectKit
{
	/// <summary>
	/// A source-control binding the host hands to a project (CatapultProject.SourceControlProvider).
	/// Without one, the import checks the target files for read-only instead.
	/// </summary>
	public interface ISourceControlProvider
	{
		bool IsSubversion { get; }
		bool IsGit { get; }
		IUrl WorkingFolder { get; }
		/// <summary>The provider's item per bound file.</summary>
		IDictionary<Url, object> ItemMap { get; }

		/// <summary>Checks the files out for editing; false stops the caller's write step.</summary>
		bool CheckOut(UrlList urls, bool showDialogs, bool includeNewFiles, ExecContext context);
		void RefreshWatch(Url url);
		object GetItem(Url url);
		void GetPendingChanges(IUrl folder, bool refresh);
	}
}
