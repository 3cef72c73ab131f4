/*
 * Installs and removes assemblies in the global assembly cache, tagging each with an opaque
 * install reference built from the given string, which uninstall must match; uninstall returns the
 * cache's result as text.
 */
using System.GACManagedAccess;

namespace ElviRa.Setup.Utility
{
	public static class Gac
	{
		public static void Install(string file, string reference)
		{
			var installReference = new InstallReference(InstallReferenceGuid.OpaqueGuid, reference, reference);
			AssemblyCache.InstallAssembly(file, installReference, AssemblyCommitFlags.Default);
		}

		public static string Uninstall(string name, string reference)
		{
			var installReference =
				new InstallReference(
					InstallReferenceGuid.OpaqueGuid,
					reference,
					reference);

			return AssemblyCache.UninstallAssembly(name, installReference).ToString();
		}
	}
}
