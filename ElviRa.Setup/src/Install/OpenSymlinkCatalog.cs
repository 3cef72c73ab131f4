/*
 * Ties a symlink catalog's lifetime to the install transaction: Execute opens it and holds its
 * index file locked, Commit saves any changes, and Rollback closes it discarding them. Steps that
 * install into the same catalog must run after this Execute.
 */
using ElviRa.Setup.Utility;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
    public class OpenSymlinkCatalog : InstallStep
    {
        private readonly SymlinkCatalog _catalog;

        public OpenSymlinkCatalog(SymlinkCatalog catalog)
        {
            _catalog = catalog;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message($"Open {_catalog}");
            _catalog.Open();
        }

        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message($"Save {_catalog}");
            _catalog.Close(true);
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            monitor.Message($"Close without saving {_catalog}");
            _catalog.Close(false);
        }
    }
}
