// Stand-in for System.GACManagedAccess (the managed wrapper over the Windows assembly cache, fusion.dll),
// which no registry serves: a plain cache folder, CommonApplicationData/assembly/GAC_MSIL/<name>/
// <version>__<token>/<file>, with one "<reference>.ref" file per install reference beside the assembly.
using System.IO;
using System.Linq;
using System.Reflection;

namespace System.GACManagedAccess
{
	public enum AssemblyCommitFlags { Default = 1, Force = 2 }

	public enum AssemblyCacheUninstallDisposition { Unknown = 0, Uninstalled = 1, StillInUse = 2, AlreadyUninstalled = 3, DeletePending = 4, HasInstallReference = 5, ReferenceNotFound = 6 }

	public static class InstallReferenceGuid
	{
		public static readonly Guid OpaqueGuid = new Guid("2EC93463-B0C3-45E1-8364-327E96AEA856");
	}

	public sealed class InstallReference
	{
		public InstallReference(Guid guid, string id, string data) { GuidScheme = guid; Identifier = id; Description = data; }
		public Guid GuidScheme { get; private set; }
		public string Identifier { get; private set; }
		public string Description { get; private set; }
	}

	public static class AssemblyCache
	{
		public static readonly string CacheRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "assembly", "GAC_MSIL");

		private static string Folder(AssemblyName name)
		{
			byte[] token = name.GetPublicKeyToken() ?? new byte[0];
			string hex = string.Concat(token.Select(b => b.ToString("x2")));
			// Every assembly lands under GAC_MSIL here, whatever its processor architecture; the
			// Windows cache keeps 32- and 64-bit assemblies in separate GAC_32 and GAC_64 folders.
			return Path.Combine(CacheRoot, name.Name, name.Version + "__" + hex);
		}

		public static void InstallAssembly(string assemblyPath, InstallReference reference, AssemblyCommitFlags flags)
		{
			AssemblyName name = AssemblyName.GetAssemblyName(assemblyPath);
			if (name.GetPublicKeyToken() == null || name.GetPublicKeyToken().Length == 0)
				throw new ArgumentException("Only assemblies with a strong name can be installed: " + assemblyPath);
			string folder = Folder(name);
			Directory.CreateDirectory(folder);
			// With Default, a file already in the folder makes File.Copy throw IOException; the
			// Windows cache, asked to refresh, instead replaces an installed assembly whose file
			// version is the same or older.
			File.Copy(assemblyPath, Path.Combine(folder, Path.GetFileName(assemblyPath)), flags == AssemblyCommitFlags.Force);
			File.WriteAllText(Path.Combine(folder, reference.Identifier + ".ref"), reference.Description ?? "");
		}

		/// <summary>assemblyName is a display name ("Name, Version=..., PublicKeyToken=..."); the
		/// assembly goes when its last install reference does.</summary>
		public static AssemblyCacheUninstallDisposition UninstallAssembly(string assemblyName, InstallReference reference)
		{
			string folder = Folder(new AssemblyName(assemblyName));
			if (!Directory.Exists(folder))
				return AssemblyCacheUninstallDisposition.AlreadyUninstalled;
			string refFile = Path.Combine(folder, reference.Identifier + ".ref");
			if (!File.Exists(refFile))
				return AssemblyCacheUninstallDisposition.ReferenceNotFound;
			File.Delete(refFile);
			if (Directory.GetFiles(folder, "*.ref").Length > 0)
				return AssemblyCacheUninstallDisposition.HasInstallReference;
			Directory.Delete(folder, true);
			return AssemblyCacheUninstallDisposition.Uninstalled;
		}

		/// <summary>The full name plus the processor architecture, as the cache names an assembly.</summary>
		public static string GetFullDisplayName(Assembly assembly)
		{
			ProcessorArchitecture arch = assembly.GetName().ProcessorArchitecture;
			return assembly.FullName + ", processorArchitecture=" + (arch == ProcessorArchitecture.None ? ProcessorArchitecture.MSIL : arch);
		}
	}
}
