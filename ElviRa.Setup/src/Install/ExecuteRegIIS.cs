/*
 * Runs aspnet_regiis.exe from a given framework folder to register ASP.NET for one web application
 * path. The registration happens entirely in Execute, and neither Commit nor Rollback undoes it.
 */
using System;
using System.IO;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {
    public class ExecuteRegIIS : InstallStep {
        private readonly string _websiterootpath;
        private readonly string _appname;
        private readonly string _frameworkpath;


        public ExecuteRegIIS(string websiterootpath, string appname, string frameworkpath) {
            _websiterootpath = websiterootpath;
            _appname = appname;
            _frameworkpath = frameworkpath;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();

            string aspNetRegIisPath = Path.Combine(_frameworkpath, "aspnet_regiis.exe");
            // The step fails before any process is started if the framework folder has no
            // aspnet_regiis.exe.
            if(!File.Exists(aspNetRegIisPath)) throw new Exception("aspnet_regiis not found");
            // Only the path part of the combined URI is passed on, with escapes such as %20 turned
            // back into spaces.
            string webAppPath = Uri.UnescapeDataString(new Uri(_websiterootpath + "/" + _appname).AbsolutePath);;
            // Embedded double quotes are escaped as \" so the path stays a single quoted -s
            // argument.
            ExternalProcess.Spawn(aspNetRegIisPath, string.Format(@"-s ""{0}"" -norestart", webAppPath.Replace("\"", "\\\"")), monitor);
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
        }
    }
}
