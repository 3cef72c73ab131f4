/*
 * Helpers for locating .NET Framework files under the Windows folder and for reading an assembly's
 * full display name.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.GACManagedAccess;

namespace ElviRa.Setup.Utility
{
    public static class DotNet
    {
        public static string GetLatestFrameworkFilePath(int bitness, string fileName)
        {
            string winRoot = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            // Exactly 64 picks Framework64; any other value picks the 32-bit Framework folder.
            string frameworkRel = bitness == 64 ? @"Microsoft.NET\Framework64" : @"Microsoft.NET\Framework";
            string frameworkBase = Path.Combine(winRoot, frameworkRel);
            if (!Directory.Exists(frameworkBase))
            {
                return null;
            }

            // Version folders are tried newest first, and the first one that holds the file wins;
            // for example, v4.0.30319 is checked before v2.0.50727. Returns null if none holds it.
            return Directory.GetDirectories(frameworkBase, "v*")
				.OrderByDescending(VersionFromPath)
                .Select(path => Path.Combine(path, fileName))
                .FirstOrDefault(File.Exists);
        }

        private static Version VersionFromPath(string path)
        {
            // Strips the leading 'v'; folder names that do not parse as a version count as 0.0 and
            // so sort last.
            var version = Path.GetFileName(path).TrimStart(new [] {'v'});
            var thisversion = new Version();
            try
            {
                thisversion = new Version(version);
            }
            catch (Exception)
            {
                thisversion = new Version("0.0");
            }
            return thisversion;
        }
		
        public static string GetAssemblyFullName(string filename)
        {
            // Reflection-only loading reads the assembly's metadata without running its code; the
            // display name is then built from it.
            Assembly assembly = Assembly.ReflectionOnlyLoadFrom(filename);
            return AssemblyCache.GetFullDisplayName(assembly);
        }
    }
}
