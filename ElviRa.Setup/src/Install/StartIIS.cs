/*
 * An uninstall step that starts IIS again through IIS.Start.
 */
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {

    using Progress;

    public class StartIIS : UninstallStep {
        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Resume IIS");
            IIS.Start();
        }
    }

}
