using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// Automates Microsoft Word: saves a document in Word's XML format (WordML).
	/// </summary>
	public interface IMsWordWrapper
	{
		bool IsMinimumWordMLVersionInstalled(IWin32Window owner);
		void SaveAsXml(IUrl source, IUrl target);
		void Quit(bool saveChanges);
	}

	/// <summary>
	/// Loads components that the program finds at run time.
	/// </summary>
	public static class AppComponentLoader
	{
		/// <summary>
		/// The first IMsWordWrapper implementation among the assemblies beside the program, or null
		/// when there is none or the user chose to import without Word.
		/// </summary>
		public static IMsWordWrapper TryLoadMsWordWrapper(bool dontUseWord)
		{
			if (dontUseWord)
			{
				return null;
			}
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
			{
				try
				{
					Type type = Assembly.LoadFrom(file).GetTypes().FirstOrDefault(t => typeof(IMsWordWrapper).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);
					if (type != null)
					{
						return (IMsWordWrapper)Activator.CreateInstance(type);
					}
				}
				catch (Exception)
				{
					// Not a loadable assembly: look at the next one.
				}
			}
			return null;
		}
	}
}
