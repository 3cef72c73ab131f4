/*
 * Runs ngen for an assembly at a given bitness as a reversible step, and removes native images by
 * name as an uninstall step.
 */
using System;
using ElviRa.Setup.Utility;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
    public class InstallNgen : InstallStep
    {
        /// <summary>
        /// Read lazily: FileName and FullName are taken only when Execute or Rollback runs, so an
        /// object such as CreateNgenRoot can be passed in before it has produced them.
        /// </summary>
        private readonly IAssemblyName _asmName;
        private readonly int _bitness;

        public InstallNgen(IAssemblyName asmName, int bitness)
        {
            _asmName = asmName;
            _bitness = bitness;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            Ngen.Install(_asmName.FileName, _bitness, monitor);
        }

        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            // Rollback uninstalls by full assembly name, while Execute installed by file path.
            Ngen.Uninstall(_asmName.FullName, _bitness, monitor);
        }
    }

    public class UninstallNgen : UninstallStep
    {
        private readonly string _rootName;
        private readonly int _bitness;

        public UninstallNgen(string rootName, int bitness)
        {
            _rootName = rootName;
            _bitness = bitness;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            try
            {
                Ngen.Uninstall(_rootName, _bitness, monitor);
            }
            catch (Exception e)
            {
                monitor.Message($"Failed to uninstall {_rootName}", ProgressMonitor.Severity.Warning, e);
            }
        }
    }
}
