/*
 * Removes the Add/Remove Programs registration and the setup directory, but only once no installed
 * instance remains.
 */
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
    public class UninstallArp : UninstallStep
    {
        private readonly string _uninstallkey;
        private readonly string _setupdir;
        private readonly ISetupContext _ctx;

        public UninstallArp(string uninstallkey, string setupdir, ISetupContext ctx)
        {
            _uninstallkey = uninstallkey;
            _setupdir = setupdir;
            _ctx = ctx;
        }
        
        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message("Delete Add/Remove Programs information");
            // A count of zero or less means this was the last instance; otherwise key and folder
            // are left in place.
            if (_ctx.InstalledInstanceCount <= 0)
            {
                Reg.Default.DeleteKey(_uninstallkey);
                FileSys.DeleteFolder(_setupdir, true);
            }
        }
    }
}
