/*
 * Replaces a file with a symbolic link to a copy placed by a symlink catalog, and removes catalog
 * entries on uninstall. Installing records the catalog target and a backup of the original. Commit
 * can then discard the backup, and Rollback can restore the file and remove the target from the
 * catalog.
 */
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {
    public class InstallSymlink : InstallStep {
        private readonly string _originFile;
        private readonly SymlinkCatalog _catalog;

        private string _targetFile;
        private FileSys.Backup _backup;

        public InstallSymlink(string originFile, SymlinkCatalog catalog) {
            _originFile = originFile;
            _catalog = catalog;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            using (monitor.Section("Symlink " + _originFile)) {
                // The target is stored before the backup and link are made, so Rollback can remove
                // it from the catalog even if a later line throws.
                _targetFile = _catalog.Install(_originFile);
                monitor.Message("-> " + _targetFile);
                _backup = FileSys.MakeBackup(_originFile);
                FileSys.CreateSymbolicLink(_originFile, _targetFile);
            }
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Commit symlink " + _originFile);
            // Null when Execute failed before the backup was made.
            if (_backup != null) _backup.Discard();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Un-symlink " + _originFile);
            // The original file is restored first, then the catalog copy is removed.
            if (_backup != null) _backup.Restore();
            if (_targetFile != null) _catalog.Uninstall(_targetFile);
        }
    }

    public class UnreferenceSymlinks : UninstallStep {
        private readonly SymlinkCatalog _catalog;

        public UnreferenceSymlinks(SymlinkCatalog catalog) {
            _catalog = catalog;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            using (monitor.Section(string.Format("Unreference {0}", _catalog))) {
                // Open, UninstallAll and Close(true) run in that order, and the callback reports
                // each deletion.
                _catalog.Open();
                _catalog.UninstallAll(OnDeleted(monitor));
                _catalog.Close(true);
            }
        }

        private static System.Action<string, System.Exception>OnDeleted(ProgressMonitor monitor) {
            // Successful deletions are logged as Info; failed ones are logged as Warning with
            // their exception.
            return delegate(string target, System.Exception e) {
                monitor.Message(
                    "Delete " + target,
                    (e == null ? ProgressMonitor.Severity.Info : ProgressMonitor.Severity.Warning),
                    e
                );
            };
        }
    }
}
