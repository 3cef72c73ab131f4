/*
 * Queues the steps that replace the deployed web DLLs with symlinks into a per-version catalog,
 * the steps that undo this at uninstall, and a step that writes a trial license file. Install
 * records the catalog directory and reference in the registry under the version key, and uninstall
 * reads those same values back to find the catalog. A symlink failure is logged as a warning and
 * rolled back locally rather than failing setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using ElviRa.Setup.Install;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;
using ElviRa.Utility.Extensions;

namespace Setup.Actions
{
    public class InstallSymlinks : InstallSequence
    {
        /// <summary>
        /// XPath to the shadowCopyBinAssemblies attribute in web.config, used as the key in the
        /// fixup dictionary.
        /// </summary>
        private const string ShadowCopy = "/configuration/system.web/hostingEnvironment/@shadowCopyBinAssemblies";

        public InstallSymlinks(Version version, string programDir, string webSource, string webDir,
            IDictionary webconfigFixups)

            : base("Symlink binaries")
        {
            string regkey = version.VersionKey() + @"\Symlinks";
            // An existing registry value wins, so a rerun keeps the earlier catalog directory and
            // writes it back unchanged. Otherwise the catalog defaults to the cat folder under
            // programDir.
            string catalogDir = regkey.RegValue("CatalogDir") ?? Path.Combine(programDir, "cat");
            
            Add(new InstallReg(regkey, "CatalogDir", catalogDir));
            string reference = regkey.RegValue("Reference") ?? version.ToString();
            Add(new InstallReg(regkey, "Reference", reference));

            SymlinkCatalog catalog = new SymlinkCatalog(catalogDir, version.ToString());
            // The catalog-opening step is queued before every InstallSymlink step that uses it.
            Add(new OpenSymlinkCatalog(catalog));
            
            foreach (string path in SourceFiles(webSource))
            {
                // Each DLL found under webSource is mapped onto the same relative path under
                // webDir, so the symlink is made for the deployed file.
                string dllpath = webDir + path.WithoutLeading(webSource);
                Add(new InstallSymlink(dllpath, catalog));
            }

            // The third delegate removes the key that the first one adds; no second delegate is
            // given.
            Add(new LambdaInstallStep("Disable shadow-copy",
                () => webconfigFixups.Add(ShadowCopy, "false"), null, () => webconfigFixups.Remove(ShadowCopy)));
        }

        private static IEnumerable<string> SourceFiles(string webSource)
        {
            return FileSys.GetFiles(webSource, @"bin\*.dll", false);
        }

        protected override void _Execute(ProgressMonitor monitor)
        {
            try
            {
                // Exceptions are not rethrown. The warning is logged, only this sequence's own
                // steps roll back, and the enclosing install carries on.
                ExecuteSteps(monitor);
            }
            catch (Exception rollbackReason)
            {
                // roll back ourselves - this is not a cross-transaction rollback
                monitor.Message("Cannot create symlinks", ProgressMonitor.Severity.Warning, rollbackReason);
                RollbackSteps(monitor);
            }
        }
    }

    public class UninstallSymlinks : CommitSequence
    {
        public UninstallSymlinks(Version version)
        {
            string regkey = version.VersionKey() + @"\Symlinks";
            if (regkey.RegKeyExists())
            {
                Add(new UninstallReg(regkey));

                // These values are read now, at construction, before the queued UninstallReg step
                // runs, so deleting the key later does not lose them.
                var catalogDir = regkey.RegValue("CatalogDir");
                var reference = regkey.RegValue("Reference");
                var catalog = new SymlinkCatalog(catalogDir, reference);
                // UnreferenceSymlinks is queued only if the catalog is found.
                if (catalog.Exists())
                {
                    Add(new UnreferenceSymlinks(catalog));
                }
            }
        }

        public override string Description {
            get { return "Uninstall symlinks"; }
        }
    }

    internal class InstallTrialLicense : InstallStep
    {
        private const string LicenseName = "ElviRa.Trial.lic";
        private readonly string _destination;

        public InstallTrialLicense(string webDir)
        {
            _destination = Path.Combine(webDir, @"bin\ElviRa.Trial.lic");
        }

        /// <summary>
        /// Nothing is written here. The file is created only at Commit, so Rollback has nothing to
        /// delete and only moves progress back.
        /// </summary>
        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
        }

        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message("Install trial license file " + _destination);
            using (Stream copyFrom = ResourceLoader.LoadClassStream(LicenseName, GetType()))
            {
                // FileMode.Create overwrites any license file already at the destination.
                using (Stream copyTo = new FileStream(_destination, FileMode.Create, FileAccess.Write))
                {
                    copyFrom.CopyTo(copyTo);
                }
            }
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
        }
    }
}
