namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
	/// <summary>
	/// Strings used by more than one program; the ids here share the S table with the other strings
	/// in this assembly.
	/// </summary>
	public abstract class SharedStrings
	{
		/*local_localized:common to multiple programs*/
		/// <summary>
		/// Localized string representing the "Ms Word Import" string.
		/// </summary>
		public static string Subsystem
		{
			get { return S.Get(87, "Ms Word Import"); }
		}

		/// <summary>
		/// Localized string representing the "My Projects" string.
		/// </summary>
		public static string MyProjects
		{
			get { return S.Get(91, "My Projects"); }
		}

		/// <summary>
		/// Localized string representing the "Cancel" button text.
		/// </summary>
		public static string DialogCancel
		{
			get { return S.Get(240, "Cancel"); }
		}

	}
}
