/*
 * Builds an optional optimization sequence for one version from three flags: symlinking the web
 * binaries, installing them into the GAC, and NGEN compilation. Enabled steps are queued in that
 * order, and with all three flags false the sequence stays empty.
 */
using System;
using System.Collections;
using System.IO;
using ElviRa.Setup.Install;
using ElviRa.Setup.Progress;

namespace Setup.Actions
{
    public class InstallOptimizations : InstallSequence
    {
        public InstallOptimizations(Version version, string programDir, string webSource, 
            string webDir, IDictionary webconfigFixups, bool doSymlink, bool doGac, bool doNgen) 
            : base(String.Format("Optimize {0}", version))
        {
            // The bin folder under webSource is the input for both the GAC and NGEN steps; NGEN
            // also receives the source web.config.
            string binSource = Path.Combine(webSource, "bin");
            if (doSymlink)
            {
                Add(new InstallSymlinks(version, programDir, webSource, webDir, webconfigFixups));
            }

            if (doGac)
            {
                Add(new InstallToGAC(version, binSource));
            }

            if (doNgen)
            {
                Add(new InstallToNGEN(version, binSource, Path.Combine(webSource, "web.config")));
            }
        }
    }
}
