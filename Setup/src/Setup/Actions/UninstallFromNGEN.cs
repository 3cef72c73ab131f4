/*
 * Removes native images for each value name recorded under the version's NGEN key, for both 32 and
 * 64 bits, then deletes the key itself.
 */
using System;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;
namespace Setup.Actions {
	public class UninstallFromNGEN : UninstallSequence {
		public UninstallFromNGEN(Version version) : base("Uninstall from Native Image Cache", null) {
			string regkey = version.VersionKey() + @"\NGEN";
			foreach(string key in Extensions.RegValueNames(regkey)) {
				Add(new UninstallNgen(key, 32));
				Add(new UninstallNgen(key, 64));
			}
			Add(new UninstallReg(regkey));
		}
	}
}
