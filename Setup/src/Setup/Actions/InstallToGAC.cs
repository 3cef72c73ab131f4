/*
 * Installs each managed assembly in the folder into the GAC once per version, and adds nothing if
 * the version's GAC registry key exists. Each full name is recorded under that key with the cookie
 * as data.
 */
using System;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;
namespace Setup.Actions {
	public class InstallToGAC : InstallSequence	{
		internal InstallToGAC(Version version, string assembliesFolder)
				: base("Install into Global Assembly Cache") {
			string regkey = version.VersionKey() + @"\GAC";
			if(!Extensions.RegKeyExists(regkey)) {
				string cookie = "Agility-Core-" + version;
				foreach(ManagedAssembly assembly in ManagedAssembly.GetManagedAssemblies(assembliesFolder)) {
					Add(new InstallGac(assembly.FileName, assembly.FullName, cookie));
					Add(new InstallReg(regkey, assembly.FullName, cookie));
				}
			}
		}
	}
}
