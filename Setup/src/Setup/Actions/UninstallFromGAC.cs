using System;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;
namespace Setup.Actions {
	/// <summary>
	/// Each registry value name is the assembly's full name and its data is the install cookie, as
	/// written by InstallToGAC.
	/// </summary>
	public class UninstallFromGAC : UninstallSequence {
		public UninstallFromGAC(Version version) : base("Uninstall from Global Assembly Cache", null) {
			string regkey = version.VersionKey() + @"\GAC";
			foreach(string key in Extensions.RegValueNames(regkey)) {
				var fullname = key;
				var cookie = Extensions.RegValue(regkey, key);
				Add(new UninstallGac(fullname, cookie));
			}
			Add(new UninstallReg(regkey));
		}
	}
}
