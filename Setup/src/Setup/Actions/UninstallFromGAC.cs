using System;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;
namespace Setup.Actions {
	/// <summary>
	/// Each registry value name is the install cookie and its data is the assembly's full name, as
	/// written by InstallToGAC.
	/// </summary>
	public class UninstallFromGAC : UninstallSequence {
		public UninstallFromGAC(Version version) : base("Uninstall from Global Assembly Cache", null) {
			string regkey = version.VersionKey() + @"\GAC";
			foreach(string key in Extensions.RegValueNames(regkey)) {
				var cookie = key;
				var fullname = Extensions.RegValue(regkey, key);
				Add(new UninstallGac(cookie, fullname));
			}
			Add(new UninstallReg(regkey));
		}
	}
}
