/*
 * Tries to free a web application's folder before files are replaced, by touching its web.config
 * and waiting for the folder to stop being in use. It waits at most about ten seconds and only
 * logs a message if the folder is still busy, so installation goes on either way.
 */
using System.IO;
using System.Threading;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {
    public class StopWebApp : InstallStep {
        private readonly string _webdir;
        private readonly string _webapp;

        public StopWebApp(string webdir, string webapp) {
            _webdir = webdir;
            _webapp = webapp;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            using (monitor.Section("Stop WebApp " + _webapp)) {
                if (FileSys.FolderInUse(_webdir)) {
                    // Changing web.config makes ASP.NET restart the application, which is how the
                    // step tries to release the folder.
                    FileSys.Touch(Path.Combine(_webdir, "web.config"));
                    int i;
                    // Up to 20 checks 500 ms apart, about 10 seconds in all.
                    for (i = 0; i < 20; i++) {
                        Thread.Sleep(500);
                        if (!FileSys.FolderInUse(_webdir)) {
                            break;
                        }
                    }
                    // i reaches 20 only when no check found the folder free.
                    if (i == 20) {
                        monitor.Message("Folder still in use " + _webdir);
                    }
                }
            }
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
        }
    }
}
