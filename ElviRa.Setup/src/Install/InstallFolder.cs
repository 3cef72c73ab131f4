/*
 * InstallFolder backs up the destination folder, copies the source over it minus the exclusions,
 * and then copies selected user files and folders back from the backup's Temp copy. Commit
 * discards the backup, and Rollback restores it. Preserve specs are split at the first directory
 * separator: leading parts pick subfolders one level at a time, and the last part is a wildcard
 * for files or folders. UninstallFolder deletes a folder. EnsureFolder creates a missing folder
 * and, on rollback, deletes it only if it created it.
 */
using System.Collections.Generic;
using System.IO;
using ElviRa.Setup.Configuration;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Utility.Extensions;
namespace ElviRa.Setup.Install {

    using Progress;
    using Utility;

    public class InstallFolder : InstallStep {
        private readonly string _source;
        private readonly string _destination;
        private bool _executed;

        private FileSys.Backup _backup;

        private readonly PreserveConfiguration _preserve;
        private readonly ICollection<string> _exclusions;

        public InstallFolder(string source, string destination, PreserveConfiguration preserve, ICollection<string> exclusions) {
            _source = source;
            _exclusions = exclusions;
            _destination = destination;
            _preserve = preserve;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message($"Install folder {_destination}");

            if (_source.EqualsIgnoringCase(_destination)) return;

            _backup = FileSys.MakeBackup(_destination);
            // This is set before the copy, so Rollback still restores the backup if CopyFolder
            // throws partway through.
            _executed = true;
            FileSys.CopyFolder(_source, _destination, _exclusions);
            // Preservation runs after the copy, so the user's old files overwrite the freshly
            // copied ones.
            Preserve();
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Commit folder " + _destination);
            if (!_executed) return;
            _backup.Discard();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Restore folder " + _destination);
            if (!_executed) return;
            _backup.Restore();
            FileSys.DeleteEmptyFolder(_destination);
        }

        private void Preserve() {
            // Returns with nothing to do if there is no preserve configuration or no backup.
            if (_preserve == null || _backup == null) return;
            foreach (string f in _preserve.Files)
                PreserveUserFiles(_backup.Temp, _destination, f);
            foreach (string d in _preserve.Folders)
                PreserveUserFolders(_backup.Temp, _destination, d);
        }

        /// <summary>
        /// When SplitPrefix gives an empty first part, the whole spec is a file wildcard applied in
        /// backupdir. Otherwise the first part filters subfolders and the rest is handled inside
        /// each one by recursion. For example, a spec split into "App_Data" and "*.xml" copies each
        /// backed-up App_Data\*.xml into destination\App_Data.
        /// </summary>
        private static void PreserveUserFiles(string backupdir, string destinationdir, string spec) {
            // If the old install had no matching folder at this level, this branch ends.
            if (!Directory.Exists(backupdir)) return;

            string first, later;
            spec.SplitPrefix(Path.DirectorySeparatorChar, out first, out later);

            if (first.Length == 0) {
                // no folders in spec: must be wildcard for files
                string[] files = Directory.GetFiles(backupdir, spec);
                foreach (string file in files) {
                    string filename = Path.GetFileName(file);
                    PreserveUserFile(backupdir, destinationdir, filename);
                }
            } else {
                // we've got folders in the spec: filter folder inclusion, recurse to deal with file wildcards in later part
                string[] folders = Directory.GetDirectories(backupdir, first);
                foreach (string folder in folders) {
                    string foldername = Path.GetFileName(folder);
                    string destfolder = Path.Combine(destinationdir, foldername);
                    PreserveUserFiles(Path.Combine(backupdir, foldername), destfolder, later);
                }
            }
        }

        /// <summary>
        /// Works like PreserveUserFiles, except the last part of the spec selects whole folders to
        /// copy back.
        /// </summary>
        private static void PreserveUserFolders(string backupdir, string destinationdir, string spec) {
            if (!Directory.Exists(backupdir)) return;

            string first, later;
            spec.SplitPrefix(Path.DirectorySeparatorChar, out first, out later);

            if (first.Length == 0) {
                // no folders in spec: wild chars for folders
                string[] folders = Directory.GetDirectories(backupdir, spec);
                foreach (string folder in folders) {
                    string foldername = Path.GetFileName(folder);
                    PreserveUserFolder(backupdir, destinationdir, foldername);
                }
            } else {
                // we've got folders in the spec: filter folder inclusion, recurse to deal with wildcards in later part
                string[] folders = Directory.GetDirectories(backupdir, first);
                foreach (string folder in folders) {
                    string foldername = Path.GetFileName(folder);
                    string destfolder = Path.Combine(destinationdir, foldername);
                    PreserveUserFolders(Path.Combine(backupdir, foldername), destfolder, later);
                }
            }
        }

        private static void PreserveUserFile(string backupdir, string destinationdir, string filename) {
            string backupfile = Path.Combine(backupdir, filename);
            string destfile = Path.Combine(destinationdir, filename);
            if (File.Exists(backupfile)) {
                FileSys.CopyFile(backupfile, destfile);
            }
        }

        private static void PreserveUserFolder(string backupdir, string destinationdir, string foldername) {
            string backupfolder = Path.Combine(backupdir, foldername);
            string destfolder = Path.Combine(destinationdir, foldername);
            if (Directory.Exists(backupfolder)) {
                FileSys.CopyFolder(backupfolder, destfolder);
            }
        }

    }

    public class UninstallFolder : UninstallStep {
        string _folder;

        public UninstallFolder(string folder) {
            _folder = folder;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Uninstall folder " + _folder);
            FileSys.DeleteFolder(_folder, true);
            FileSys.DeleteEmptyFolder(_folder);
        }
    }

    public class EnsureFolder : InstallStep {
        private readonly string _folder;
        /// <summary>
        /// Starts as true so Rollback deletes nothing if Execute never ran.
        /// </summary>
        private bool _folderAlreadyExists = true;

        public EnsureFolder(string folder) {
            _folder = folder;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message($"Ensure folder {_folder}");

            _folderAlreadyExists = Directory.Exists(_folder);
            if (!_folderAlreadyExists) {
                Directory.CreateDirectory(_folder);
            }
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            if (!_folderAlreadyExists) {
                // Directory.Delete without the recursive flag throws if anything was placed in the
                // folder.
                Directory.Delete(_folder);
            }
        }
    }
}
