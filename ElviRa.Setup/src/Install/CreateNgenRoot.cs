/*
 * Generates a stub executable whose only content is references to the given assemblies, plus a
 * config file holding the assembly binding section of a sample config, as one reversible install
 * step. Execute creates both files through Ngen and keeps a backup of whatever each path held
 * before; Commit discards those backups and Rollback restores them. The step also exposes the
 * generated assembly's file name and full name, so a later step such as InstallNgen can be handed
 * this object and read them once Execute has run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ElviRa.Setup.Utility;
using ElviRa.Setup.Progress;
using ElviRa.Utility;

namespace ElviRa.Setup.Install
{
    public class CreateNgenRoot : InstallStep, IAssemblyName
    {
        private readonly Version _version;
        private readonly IEnumerable<string> _referencedAssemblies;
        private readonly string _sampleConfig;
        private readonly string _outputFolder;

        private ManagedAssembly _root;
        private FileSys.Backup _rootBackup;
        private FileSys.Backup _configBackup;

        private string ModuleName => @"Agility.NgenRoot-" + _version?.ToString();

        public CreateNgenRoot(string outputFolder, Version version, IEnumerable<string> referencedAssemblies, string sampleConfig)
        {
            _version = version;
            _referencedAssemblies = referencedAssemblies;
            _sampleConfig  = sampleConfig;
            _outputFolder  = Path.GetFullPath(outputFolder);
        }

        /// <summary>
        /// Both read _root, which is set only by Execute, so they are valid only after it has run.
        /// </summary>
        public string FileName => _root.FileName;
        public string FullName => _root.FullName;
        
        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            using (monitor.Section($"Generating {ModuleName}"))
            {
                monitor.Message($"in folder {_outputFolder}");
                FileSys.CreateFolder(_outputFolder);
                _rootBackup   = Ngen.CreateRoot(_outputFolder, ModuleName, _version, _referencedAssemblies, out _root);
                _configBackup = Ngen.CreateConfig(_root.FileName, _sampleConfig);
                monitor.Message(_root.FileName);
                monitor.Message(_root.FullName);
            }
        }

        /// <summary>
        /// Discards both backups taken in Execute, keeping the generated root and config.
        /// </summary>
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message($"Remove file {_rootBackup.Temp}");
            _rootBackup?.Discard();
            monitor.Message($"Remove file {_configBackup.Temp}");
            _configBackup?.Discard();
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            monitor.Message($"Remove file {_rootBackup?.Original}");
            _rootBackup?.Restore();
            monitor.Message($"Remove file {_configBackup?.Original}");
            _configBackup?.Restore();
        }
    }
}
