/*
 * InstallFile backs up the destination and copies the source over it in Execute. Commit discards
 * the backup, and Rollback restores it and calls DeleteEmptyFolder on the destination path. Both
 * do nothing when the copy was skipped. UninstallFile deletes the file and then calls
 * DeleteEmptyFolder on the same path.
 */
using ElviRa.Setup.Configuration;
using ElviRa.Utility.Extensions;
namespace ElviRa.Setup.Install {
    using Progress;
    using Utility;

    public class InstallFile : InstallStep {
        private string _source;
        private string _destination;
        private bool _checkversion;

        /// <summary>
        /// True only after both the backup and the copy finish. It stops Commit and Rollback from
        /// using a null _backup.
        /// </summary>
        private bool _executed;

        private FileSys.Backup _backup;

        public InstallFile(string source, string destination, bool checkversion) {
            _source = source;
            _destination = destination;
            _checkversion = checkversion;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message($"Install file {_destination}");

            // Source and destination are compared ignoring case; when they are the same path there
            // is nothing to copy.
            if (_source.EqualsIgnoringCase(_destination)) return;
            if (_checkversion) {
                // With version checking on, the copy happens only when the source is newer than
                // the destination.
                if (!FileSys.IsSourceFileNewer(_source, _destination)) {
                    return;
                }
            }

            _backup = FileSys.MakeBackup(_destination);
            FileSys.CopyFile(_source, _destination);
            _executed = true;
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Commit file " + _destination);
            if (!_executed) return;
            _backup.Discard();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Restore file " + _destination);
            if (!_executed) return;
            _backup.Restore();
            FileSys.DeleteEmptyFolder(_destination);
        }
    }

    public class UninstallFile : UninstallStep {
        string _file;

        public UninstallFile(string file) {
            _file = file;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Uninstall file " + _file);
            FileSys.DeleteFile(_file, true);
            FileSys.DeleteEmptyFolder(_file);
        }
    }
}
