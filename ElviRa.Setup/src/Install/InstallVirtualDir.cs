/*
 * InstallVirtualDir points an IIS virtual directory at a folder and saves the change at once,
 * recording the old path if the directory existed. Rollback puts back the old path or removes a
 * newly added directory. UninstallVirtualDir removes the directory, also deletes the website when
 * the app name equals the site root path, and then commits.
 */
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {

    using Progress;

    public class InstallVirtualDir : InstallStep {
        private readonly string _websiterootpath;
        private readonly string _appname;
        private readonly string _folder;
        private bool _alreadyExists;
        private string _oldPath;

        public InstallVirtualDir(string websiterootpath, string appname, string folder) {
            _websiterootpath = websiterootpath;
            _appname = appname;
            _folder = folder;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Install virtual directory " + _appname);
            // Existence is checked first so _oldPath is read only from a directory that was
            // already there.
            _alreadyExists = IIS.DoesVirtualDirExist(_websiterootpath, _appname);

            // The returned object is disposed only after IIS.CommitChanges has saved the new path.
            using (var virtualDir = IIS.GetVirtualDir(_websiterootpath, _appname)) {
                if (_alreadyExists) {
                    _oldPath = virtualDir.Path;
                }
                virtualDir.Path = _folder;
                IIS.CommitChanges();
            }
        }

        /// <summary>
        /// There is nothing to do here because Execute has already saved the change.
        /// </summary>
        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Commit virtual directory " + _appname);
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Remove virtual directory " + _appname);

            // An existing directory gets its old path back, and a new one is removed. The
            // change is then committed.
            if (_alreadyExists) {
                using (var virtualDir = IIS.GetVirtualDir(_websiterootpath, _appname)) {
                    virtualDir.Path = _oldPath;
                }
            } else {
                IIS.RemoveVirtualDir(_websiterootpath, _appname);
            }
            IIS.CommitChanges();
        }
    }

    public class UninstallVirtualDir : UninstallStep {
        private readonly string _websiterootpath;
        private readonly string _appname;

        public UninstallVirtualDir(string websiterootpath, string appname) {
            _websiterootpath = websiterootpath;
            _appname = appname;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Remove virtual directory " + _appname);
            IIS.RemoveVirtualDir(_websiterootpath, _appname);
            if (_appname.Equals(_websiterootpath)) { // this is a website
                monitor.Message("Remove website " + _appname);
                IIS.DeleteWebsite(_websiterootpath);
            }
            // One commit covers both the directory removal and any website deletion.
            IIS.CommitChanges();
        }
    }

}
