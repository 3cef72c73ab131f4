/*
 * Builds an install sequence from the "Setup.Registry" configuration section, adding one registry
 * write per setter and, under WOW64, a second write for the same setter.
 */
using System.Configuration;
using System.Diagnostics;
using ElviRa.Setup.Configuration;

namespace ElviRa.Setup.Install
{
	public class UpdateRegistry : InstallSequence
	{
		public UpdateRegistry()
			: base("Update Registry")
		{
			// Under WOW64 every setting is also written to the 64-bit registry view.
			var wow = CurrentProcess.IsWow64;

			var cfg = (RegistryConfiguration)ConfigurationManager.GetSection("Setup.Registry");
			// Steps follow section order, and each setter's plain write comes before its 64-bit
			// write.
			foreach (RegistryConfiguration.Setter setting in cfg.Setters)
			{
				Add(new InstallReg(setting.Path, setting.Key, setting.Value, null));

				if (wow)
				{
					Add(new InstallReg(setting.Path, setting.Key, setting.Value, Utility.Reg._64));
				}
			}
		}
	}
}
