/*
 * Copies one file as a reversible install step and deletes one file on uninstall.
 * InstallFile.Execute copies through FileSys.SafeCopyFile and keeps the backup path it returns.
 * Commit passes that backup to FileSys.CommitFile, and Rollback restores the destination from it.
 * Both do nothing unless Execute really copied.
 */
using System;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Install
{
    public class InstallFile : InstallStep
    {
        #region Private fields

        private string _source;

        private string _destination;

        private bool _checkversion;

        /// <summary>
        /// Set only after SafeCopyFile returns, so a copy that throws, or a skipped copy, leaves
        /// Commit and Rollback as no-ops.
        /// </summary>
        private bool _executed;

        private string _backup;

        #endregion

        #region Constructors

        public InstallFile(string source, string destination, bool checkversion)
        {
            _source = source;
            _destination = destination;
            _checkversion = checkversion;
        } 

        #endregion

        #region Overrides

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Install file {0}",_destination));

            // Case-insensitive; copying a file onto itself is skipped and counts as not executed.
            if (String.Compare(_source, _destination, true) == 0)
            {
                return;
            }

            // With version checking on, an equal or newer destination is left in place.
            if (_checkversion && !FileSys.IsSourceFileNewer(_source, _destination))
            {
                return;
            }

            _backup = FileSys.SafeCopyFile(_source, _destination);
            _executed = true;
        }

        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Commit file {0}", _destination));

            if (!_executed)
            {
                return;
            }
            FileSys.CommitFile(_backup);
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            // StepBackward mirrors the StepForward of Execute and Commit in the progress count.
            monitor.StepBackward();
            monitor.Message(String.Format("Restore file {0}", _destination));

            if (!_executed)
            {
                return;
            }
            FileSys.RollbackFile(_destination, _backup);
            // DeleteEmptyFolder receives the file path here, as in UninstallFile.Execute.
            FileSys.DeleteEmptyFolder(_destination);
        }        

        #endregion
    }

    public class UninstallFile : UninstallStep
    {
        private string _file;
       
        public UninstallFile(string file)
        {
            _file = file;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Uninstall file {0}", _file));
            // Uninstall has no backup or rollback; the file is deleted directly.
            FileSys.DeleteFile(_file, true);
            FileSys.DeleteEmptyFolder(_file);
        }
    }
}
