using System;
using System.IO;
using ElviRa.Morpheus.Setup;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;
using Xunit;

// The tests share Mono's emulated registry and the setup's static caches.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.Morpheus.Setup.Tests
{
	/// <summary>
	/// A scratch folder and an empty instance list. Under Mono, HKLM is moved to a temporary folder
	/// before the first registry access, so no test touches the machine's own registry.
	/// </summary>
	public abstract class SetupTestBase : IDisposable
	{
		static SetupTestBase()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "elvira-setup-registry-" + Guid.NewGuid().ToString("N")));
		}

		protected readonly string Dir = Path.Combine(Path.GetTempPath(), "elvira-setup-" + Guid.NewGuid().ToString("N"));
		protected readonly ProgressMonitor Monitor = new InvisibleProgressMonitor("test", new Logger("unused.log"));

		protected SetupTestBase()
		{
			Directory.CreateDirectory(Dir);
			Reg.Default.DeleteKey(Constants.UninstallKey, true);
		}

		public void Dispose()
		{
			Directory.Delete(Dir, true);
		}

		/// <summary>
		/// Registers an installed instance; values come in name/value pairs.
		/// </summary>
		protected static string AddInstance(string name, params string[] values)
		{
			var key = Constants.UninstallKey + @"\" + name;
			for (var i = 0; i < values.Length; i += 2)
				Reg.Default.SetValue(key, values[i], values[i + 1]);
			return key;
		}

		protected string WriteFile(string relativePath, string text)
		{
			var path = Path.Combine(Dir, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			return path;
		}

		protected string Read(string relativePath)
		{
			return File.ReadAllText(Path.Combine(Dir, relativePath));
		}
	}
}
