using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The WinForms pages run on one thread at a time under Mono and Xvfb.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
	/// <summary>Known to the compiler by name; net48 does not define it.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace TELTATRO.Tests
{
	internal static class TestSettings
	{
		/// <summary>Before any test runs: the settings file goes into a fresh folder of the tests' own (Mono reads XDG_CONFIG_HOME), not the user's.</summary>
		[ModuleInitializer]
		internal static void UseOwnSettingsFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "TELTATRO.Tests.settings");
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
		}
	}
}
