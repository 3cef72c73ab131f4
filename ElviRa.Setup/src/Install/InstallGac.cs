/*
 * Installs an assembly into the global assembly cache under a named reference as a reversible
 * step, and removes it again as an uninstall step. Install failures that surface as
 * FileLoadException are reported as warnings with the file name and fusion log, and the step does
 * not fail; other exceptions pass through. Rollback and uninstall both remove by assembly name and
 * the same reference, and log whatever text the removal returns.
 */
using System.IO;
using ElviRa.Setup.Utility;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
    public class InstallGac : InstallStep
    {
        private readonly string _assemblyFile;
        private readonly string _assemblyName;
        private readonly string _reference;

        public InstallGac(string assemblyFile, string assemblyName, string reference)
        {
            _assemblyFile = assemblyFile;
            _assemblyName = assemblyName;
            _reference = reference;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            using (monitor.Section($@"GAC install ""{_assemblyName}"" <{_reference}>"))
            {
                try
                {
                    Gac.Install(_assemblyFile, _reference);
                }
                catch (FileLoadException e)
                {
                    monitor.Message("GAC install failed", ProgressMonitor.Severity.Warning, e);
                    
                    if (e.FileName != null)
                        monitor.Message(e.FileName, ProgressMonitor.Severity.Warning);

                    if (e.FusionLog != null)
                        monitor.Message(e.FusionLog, ProgressMonitor.Severity.Warning);
                }
            }
        }

        /// <summary>
        /// Nothing to finalize; only the progress count advances.
        /// </summary>
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            using (monitor.Section($@"GAC rollback ""{_assemblyName}"" <{_reference}>"))
            {
                var result = Gac.Uninstall(_assemblyName, _reference);
                // A null result is logged as an empty message.
                monitor.Message(result ?? "");
            }
        }
    }

    public class UninstallGac : UninstallStep
    {
        private readonly string _assemblyName;
        private readonly string _reference;

        public UninstallGac(string assemblyName, string reference)
        {
            _assemblyName = assemblyName;
            _reference = reference;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            using (monitor.Section($@"GAC uninstall ""{_assemblyName}"" <{_reference}>"))
            {
                var result = Gac.Uninstall(_assemblyName, _reference);
                monitor.Message(result ?? "");
            }
        }
    }
}
