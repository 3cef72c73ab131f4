/*
 * Queues native image generation once per version and skips everything if its NGEN registry key
 * exists. A single CreateNgenRoot step, built from the assemblies' full names, is shared by the
 * 32-bit and 64-bit InstallNgen steps and by the registry write.
 */
using System;
using System.Linq;
using ElviRa.Setup;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;
namespace Setup.Actions {
	public class InstallToNGEN : InstallSequence {
		internal InstallToNGEN(Version version, string assembliesFolder, string sampleConfig)
				: base("Install to Native Image Cache") {
			string regkey = version.VersionKey() + @"\NGEN";
			if(!Extensions.RegKeyExists(regkey)) {
				var managedAssemblies = ManagedAssembly.GetManagedAssemblies(assembliesFolder);
				var createNgenRootStep = new CreateNgenRoot(assembliesFolder, version, managedAssemblies.Select(asm => asm.FullName), sampleConfig);
				Add(createNgenRootStep);
				Add(new InstallNgen(createNgenRootStep, 32));
				Add(new InstallNgen(createNgenRootStep, 64));
				// The lambdas defer reading the step's FullName and FileName until the registry
				// step uses them, rather than reading them now.
				Add(new InstallReg(regkey, () => createNgenRootStep.FullName, () => createNgenRootStep.FileName));
			}
		}
	}
}
