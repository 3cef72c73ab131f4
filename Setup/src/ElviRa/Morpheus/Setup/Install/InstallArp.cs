/*
 * Registers the setup program in Add/Remove Programs and removes that registration on uninstall.
 * InstallArp copies every file from the running executable's folder into setupDir and writes the
 * uninstall registry values. It adds no steps if the executable already runs from setupDir, or if
 * this is not a fresh install and the source executable is not newer. UninstallArp deletes the
 * uninstall key and the setup folder only when that key has no subkeys.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Install
{
	public class InstallArp : InstallSequence {
        #region Constructor

        public InstallArp(string setupDir, bool freshInstall)
            : base("Create Add/Remove Programs information")
        {
            string key = Constants.UninstallKey;

            string srcexe = Assembly.GetEntryAssembly().Location;
            string destexe = Path.Combine(setupDir, Path.GetFileName(srcexe));

            // Comparison ignores case; when the program already runs from setupDir, the sequence
            // is left empty.
            if (String.Compare(srcexe, destexe, true) == 0)
            {
                return;
            }

            if (!ShouldInstallArp(srcexe, destexe, freshInstall))
            {
                return;
            }

            //first, copy all the stuff in our folder over
            string[] files = Directory.GetFiles(Path.GetDirectoryName(srcexe));
            // checkversion is false, so each file is copied at execute time without a
            // newer-version test.
            foreach (string source in files)
            {
                string destination = Path.Combine(setupDir, Path.GetFileName(source));
                Add(new InstallFile(source, destination, false));
            }

            // Quoting keeps a destination path with spaces a single command.
            string cmdline = String.Format("\"{0}\"", destexe);
            Add(new InstallReg(key, "UninstallString", cmdline));
            Add(new InstallReg(key, "DisplayName", Constants.AppCompleteName));
            Add(new InstallReg(key, "Publisher", "Alvotia Software, Inc."));
            Add(new InstallReg(key, "HelpLink", "http://go.elvira.com/CustomerSupport/"));
            Add(new InstallReg(key, "DisplayIcon", destexe));
            // Windows reads NoModify and NoRepair set to 1 as hiding the Modify and Repair actions
            // for this entry.
            Add(new InstallReg(key, "NoModify", 1));
            Add(new InstallReg(key, "NoRepair", 1));
            Add(new InstallReg(key, "SetupDir", setupDir));
        }

        private bool ShouldInstallArp(string sourceExe, string destExe, bool freshInstall)
        {
            return freshInstall || FileSys.IsSourceFileNewer(sourceExe, destExe);
        }

        #endregion
	}

    public class UninstallArp : UninstallStep
    {
        #region Constructor and Overrides

        private readonly string _setupdir;

        public UninstallArp(string setupdir)
        {
            _setupdir = setupdir;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message("Delete Add/Remove Programs information");
            // If the uninstall key has subkeys, it returns before deleting the key or the folder,
            // though the step was already counted by StepForward.
            if (Reg.Default.GetSubKeyNames(Constants.UninstallKey).Length > 0)
            {
                return;
            }
            Reg.Default.DeleteKey(Constants.UninstallKey);
            FileSys.DeleteFolder(_setupdir, true);
        } 

        #endregion
    }
}
