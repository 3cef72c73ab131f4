/*
 * Builds the steps that copy the running setup program's folder into the setup directory and
 * register it in Add/Remove Programs under the given uninstall key. All decisions are made in the
 * constructor; when it returns early the sequence stays empty and nothing is copied or registered.
 */
using System.IO;
using System.Reflection;
using ElviRa.Setup.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Setup.Install
{
    public class InstallArp : InstallSequence
    {
        private readonly ISetupContext _ctx;

        public InstallArp(string uninstallkey, string setupdir, string displayName, ISetupContext ctx)
        {
            _ctx = ctx;

            var sourceExe = Assembly.GetEntryAssembly().Location;
            var destExe = Path.Combine(setupdir, Path.GetFileName(sourceExe));

            // Running from the destination already, compared case-insensitively, means the files
            // are in place, so no steps are added.
            if (sourceExe.EqualsIgnoringCase(destExe))
                return;

            if (!ShouldInstallArp(sourceExe, destExe))
                return;

            // Quoted so a setup directory containing spaces still yields one command path.
            var unexe = $"\"{destExe}\"";

            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(sourceExe)))
            {
                var dest = Path.Combine(setupdir, Path.GetFileName(file));
                Add(new InstallFile(file, dest, false));
            }

            Add(new InstallReg(uninstallkey, "UninstallString", unexe, null));
            Add(new InstallReg(uninstallkey, "DisplayName", displayName, null));
            Add(new InstallReg(uninstallkey, "Publisher", "Northwind Labs Ltd.", null));
            Add(new InstallReg(uninstallkey, "HelpLink", "https://support.example/Setup/ARP/HelpLink", null));
            Add(new InstallReg(uninstallkey, "DisplayIcon", destExe, null));
            // NoModify and NoRepair set to 1 leave only the uninstall action offered.
            Add(new InstallReg(uninstallkey, "NoModify", 1, null));
            Add(new InstallReg(uninstallkey, "NoRepair", 1, null));
            Add(new InstallReg(uninstallkey, "SetupDir", setupdir, null));
        }

        /// <summary>
        /// True on the first instance, or when the copy being run is newer than the one already in
        /// the setup directory.
        /// </summary>
        private bool ShouldInstallArp(string sourceExe, string destExe)
        {
            return _ctx.InstalledInstanceCount == 0
                || FileSys.IsSourceFileNewer(sourceExe, destExe);
        }

        public override string Description => "Create Add/Remove Programs information";
    }
}
