/*
 * Copies an application folder into place as a reversible install step, and deletes a folder as an
 * uninstall step. Execute copies source to destination through FileSys.SafeCopyFolder, which
 * returns a backup of the earlier contents. Commit hands that backup to FileSys.CommitFolder, and
 * Rollback restores the destination from it. The _executed flag ties the three together: Commit
 * and Rollback act only if Execute really copied. After the copy, the preserve rules walk wildcard
 * path specs and copy chosen user files and folders back from the backup over the new ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Install
{
    public class InstallFolder : InstallStep
    {
        #region Private fileds

        private readonly string _source;

        private readonly string _destination;

        private bool _executed;

        /// <summary>
        /// Null when Execute has not copied yet; per the Preserve check, it can also be null after
        /// a copy.
        /// </summary>
        private string _backup;

        private readonly PreserveConfiguration _preserve;

        /// <summary>
        /// Passed unchanged to SafeCopyFolder to select entries that are not copied.
        /// </summary>
        private readonly ICollection<string> _exclusions;

        #endregion
        #region Constructors

        public InstallFolder(string source, string destination, PreserveConfiguration preserve, ICollection<string> exclusions)
        {
            _source = source;
            _exclusions = exclusions;
            _destination = destination;
            _preserve = preserve;
        } 

        #endregion

        #region Overrides

        public override void Execute(ProgressMonitor monitor)
        {
            // The monitor is stepped before the early return, so progress moves by one step
            // whether or not anything is copied.
            monitor.StepForward();
            monitor.Message(String.Format("Install folder {0}", _destination));

            // The case-insensitive match means installing a folder onto itself, e.g. "C:\App" onto
            // "c:\app", copies nothing and leaves _executed false.
            if (String.Compare(_source, _destination, true) == 0)
            {
                return;
            }

            // Copies the folder and keeps a backup of the old contents. Preserve then copies
            // chosen user files back from that backup over the new ones.
            _backup = FileSys.SafeCopyFolder(_source, _destination, _exclusions);
            // Set only after SafeCopyFolder returns, so a failure inside the copy leaves Rollback
            // with nothing to restore. It is set before Preserve, so a failure while preserving
            // still rolls back.
            _executed = true;
            Preserve();
        }

        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Commit folder {0}", _destination));

            // Covers the skipped self-copy case, where there is no backup to commit.
            if (!_executed)
            {
                return;
            }
            FileSys.CommitFolder(_backup);
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            monitor.Message(String.Format("Restore folder {0}", _destination));

            if (!_executed)
            {
                return;
            }
            // The destination is restored from the backup first, then deleted only if it ends up
            // empty, e.g. when it did not exist before this step.
            FileSys.RollbackFolder(_destination, _backup);
            FileSys.DeleteEmptyFolder(_destination);
        }

        private void Preserve()
        {
            // With no preserve rules, or no backup because the destination did not exist, there is
            // nothing to keep.
            if (_preserve == null || _backup == null)
            {
                return;
            }

            // Files are restored before folders, so a folder spec that covers a preserved file
            // copies that folder's backup version over it again.
            foreach (string spec in _preserve.Files)
            {
                PreserveUserFiles(_backup, _destination, spec);
            }

            foreach (string spec in _preserve.Folders)
            {
                PreserveUserFolders(_backup, _destination, spec);
            }
        }

        /// <summary>
        /// spec is a relative path that may hold wildcards in each segment. The first segment is
        /// matched against backup subfolders and the rest recursed on, so "*\web.config" restores
        /// web.config from every first-level subfolder.
        /// </summary>
        private static void PreserveUserFiles(string backupdir, string destinationdir, string spec)
        {
            // A spec segment that matches no backup subfolder ends the walk quietly instead of
            // failing.
            if (Directory.Exists(backupdir))
            {
                string first; string rest;
                // Example: "a\b\*.x" splits into "a" and "b\*.x", then "b" and "*.x", and at that
                // level first is empty, so "*.x" is matched as file names.
                StringExtensions.SplitPrefix(spec, Path.DirectorySeparatorChar, out first, out rest);
                
                // An empty first part means spec is the final file-name pattern at this level.
                if (first.Length == 0)
                {
                    foreach (string fullfilepath in Directory.GetFiles(backupdir, spec))
                    {
                        string filename = Path.GetFileName(fullfilepath);
                        PreserveUserFile(backupdir, destinationdir, filename);
                    }
                }
                else
                {
                    foreach (string backupsubdir in Directory.GetDirectories(backupdir, first))
                    {
                        string folder = Path.GetFileName(backupsubdir);
                        // The destination path is built from the backup folder's name, which keeps
                        // the two trees in step as the walk goes deeper.
                        string destinationsubdir = Path.Combine(destinationdir, folder);
                        PreserveUserFiles(Path.Combine(backupdir, folder), destinationsubdir, rest);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as PreserveUserFiles, but the final segment matches folders, which are copied
        /// back whole.
        /// </summary>
        private static void PreserveUserFolders(string backupdir, string destinationdir, string spec)
        {
            if (Directory.Exists(backupdir))
            {
                string first;
                string rest;
                StringExtensions.SplitPrefix(spec, Path.DirectorySeparatorChar, out first, out rest);

                if (first.Length == 0)
                {
                    foreach (string fullfolderpath in Directory.GetDirectories(backupdir, spec))
                    {
                        string foldername = Path.GetFileName(fullfolderpath);
                        PreserveUserFolder(backupdir, destinationdir, foldername);
                    }
                }
                else
                {
                    foreach (string backupsubdir in Directory.GetDirectories(backupdir, first))
                    {
                        string folder = Path.GetFileName(backupsubdir);
                        string destinationsubdir = Path.Combine(destinationdir, folder);
                        PreserveUserFolders(Path.Combine(backupdir, folder), destinationsubdir, rest);
                    }
                }
            }
        }

        private static void PreserveUserFile(string backupdir, string destinationdir, string filename)
        {
            string backupfile = Path.Combine(backupdir, filename);
            string destinationfile = Path.Combine(destinationdir, filename);
            // The file found in the backup is copied onto the same relative name in the new
            // install, replacing the newly copied file.
            if (File.Exists(backupfile))
            {
                FileSys.CopyFile(backupfile, destinationfile);
            }
        }

        private static void PreserveUserFolder(string backupdir, string destinationdir, string foldername)
        {
            string backupfolder = Path.Combine(backupdir, foldername);
            string destinationfolder = Path.Combine(destinationdir, foldername);
            if (Directory.Exists(backupfolder))
            {
                FileSys.CopyFolder(backupfolder, destinationfolder);
            }
        }
        
        #endregion
    }

    public class UninstallFolder : UninstallStep
    {
        private string _folder;

        public UninstallFolder(string folder)
        {
            _folder = folder;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Uninstall folder {0}", _folder));
            // The folder is deleted with the recursive flag set, then removed by DeleteEmptyFolder
            // if it remains as an empty shell.
            FileSys.DeleteFolder(_folder, true);
            FileSys.DeleteEmptyFolder(_folder);
        }
    }
}
