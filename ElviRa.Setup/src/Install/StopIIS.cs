/*
 * Stops IIS in Execute and starts it again only on rollback. Commit only advances the progress
 * monitor, so after a committed install IIS stays stopped.
 */
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {

    using Progress;

    public class StopIIS : InstallStep {
        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Suspend IIS");
            IIS.Stop();
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Resume IIS");
            IIS.Start();
        }
    }

}
