/*
 * Replaces an IIS web application in stages. Execute removes any existing app and records its name
 * and pool. Commit creates the new app with those values. Rollback recreates the old app only when
 * Execute actually removed one.
 */
using ElviRa.Setup.Configuration;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {

    using Progress;

    public class CreateWebApp : InstallStep {
        private readonly string _websiterootpath;
        private readonly string _appname;
        private string _webappname;
        private string _poolname;
        private bool _alreadyApp;

        public CreateWebApp(string websiterootpath, string appname) {
            _websiterootpath = websiterootpath;
            _appname = appname;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Remove existing web application " + _appname);
            // RemoveWebApp reports whether an app existed and outputs its app and pool names,
            // which Commit and Rollback reuse.
            _alreadyApp = IIS.RemoveWebApp(_websiterootpath, _appname, out _webappname, out _poolname);
            // IIS changes are committed only when something was removed.
            if (_alreadyApp) {
                IIS.CommitChanges();
            }
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Create new web application " + _appname);
            IIS.CreateWebApp(_websiterootpath, _appname, _webappname, _poolname);
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Restore previous web application " + _appname);
            if (_alreadyApp) {
                IIS.CreateWebApp(_websiterootpath, _appname, _webappname, _poolname);
            }
            // IIS changes are committed even when there was no old app to recreate.
            IIS.CommitChanges();
        }
    }

}
