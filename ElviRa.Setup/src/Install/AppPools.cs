/*
 * Sets up a dedicated IIS application pool for a web application in three steps: make sure the
 * pool exists, set its runtime version, then assign the application to it. Each step records
 * during Execute what it needs to undo itself in Rollback, such as whether the pool was newly
 * created or which configuration it replaced. The pool assignment waits until Commit, so it
 * happens in the commit phase rather than alongside the other changes. A separate step writes
 * pending IIS configuration changes in both its Execute and its Commit phase.
 */
using System;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;
using static ElviRa.Setup.Utility.IIS;

namespace ElviRa.Setup.Install {
    public class IsolateWebApp : InstallSequence {
        /// <summary>
        /// SequenceBase checks the condition; when IIS.VersionInstalled is below 700, none of the
        /// three steps executes, commits or rolls back. The order matters: the pool must exist
        /// before it is configured and before the application is pointed at it.
        /// </summary>
        public IsolateWebApp(string webSite, string webApp, string poolName, Version targetFrameworkVersion) : base("Isolate Web Application", () => IIS.VersionInstalled >= 700) {
            Add(new EnsureAppPool(poolName));
            Add(new ConfigureAppPool(poolName, targetFrameworkVersion));
            Add(new SetWebAppPool(webSite, webApp, poolName));
        }
    }

    public class EnsureAppPool : InstallStep {
        private readonly string _poolName;
        /// <summary>
        /// True only when Execute created the pool, so Rollback leaves a pool that already existed
        /// in place.
        /// </summary>
        private bool _createdAppPool;

        public EnsureAppPool(string poolName) {
            _poolName = poolName;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Ensure app-pool " + _poolName + " exists");
            _createdAppPool = IIS.GetOrCreateAppPool(_poolName);
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            if (_createdAppPool) {
                monitor.Message("Delete app-pool " + _poolName);
                IIS.DeleteAppPool(_poolName);
            }
        }
    }

    public class ConfigureAppPool : InstallStep {
        private readonly string _poolName;
        private AppPoolConfig _oldConfig;
        private readonly Version _runtimeVersion;

        public ConfigureAppPool(string poolName, Version targetFrameworkVersion) {
            _poolName = poolName;
            // Keeps only major and minor, e.g. a target of 4.7.2 becomes 4.7 for the pool's
            // runtime.
            _runtimeVersion = new Version(targetFrameworkVersion.Major, targetFrameworkVersion.Minor);
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Configure app-pool " + _poolName);
            // The configuration in effect before this call is returned and kept so Rollback can
            // reapply it.
            _oldConfig = IIS.ConfigureAppPool(_poolName, new AppPoolConfig {RuntimeVersion = _runtimeVersion});
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Restore app-pool " + _poolName);
            IIS.ConfigureAppPool(_poolName,_oldConfig);
        }
    }

    public class SetWebAppPool : InstallStep {
        private readonly string _webSite;
        private readonly string _webApp;
        private readonly string _poolName;

        public SetWebAppPool(string webSite, string webApp, string poolName) {
            _webSite = webSite;
            _webApp = webApp;
            _poolName = poolName;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        /// <summary>
        /// The assignment happens here rather than in Execute, so Rollback has nothing of its own
        /// to undo.
        /// </summary>
        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Assign web application " + _webApp + " to app-pool " + _poolName);
            IIS.IsolateWebApp(_webSite, _webApp, _poolName);
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
        }
    }

    public class CommitIISConfigChanges : InstallStep {
        /// <summary>
        /// Writes pending IIS changes at once and again on commit; Rollback only moves progress
        /// back and undoes nothing itself.
        /// </summary>
        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Commit IIS configuration changes");
            IIS.CommitChanges();
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Commit IIS configuration changes");
            IIS.CommitChanges();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
        }
    }
}
