/*
 * Builds two setup steps: a sequence that records an instance directory in the registry and copies
 * the application folder into it, and a step that turns on full-text search for the current
 * database. The full-text step only switches the feature off again on rollback when it was the one
 * that switched it on.
 */
using System;
using System.Configuration;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Morpheus.Setup.Install;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Actions
{
    /// <summary>
    /// Loader application installation.
    /// </summary>
    public class InstallDatamartLoader : InstallSequence
    {
        
        public InstallDatamartLoader(string sourceDir, string instanceDir, string instance, string instanceKey)
            : base(String.Format("Create application {0}", instance))
        {
            // The Setup.Preserve section of the setup's own configuration file is passed to the
            // folder copy; a section of any other type makes this cast throw.
            var pc = (PreserveConfiguration)ConfigurationManager.GetSection("Setup.Preserve");

            // Save instance dir in the registry
            Add(new InstallReg(instanceKey, "InstanceDir", instanceDir));

            // Install web dir
            Add(new InstallFolder(sourceDir, instanceDir, pc, null));
        }
    }

    public class EnableFulltextSearch : InstallStep
    {
        private readonly object _cn;
        private bool _succeeded;
        private bool _alreadyEnabled;

        /// <summary>
        /// The connection is kept as a plain object and handed unchanged to the Database helpers.
        /// </summary>
        public EnableFulltextSearch(object cn)
        {
            _cn = cn;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message("Enable Fulltext Search");
            // One batch reads the property before touching it and enables full text only when the
            // value is not 1. The scalar is therefore the state before this step, so
            // _alreadyEnabled is true exactly when nothing was changed.
            _alreadyEnabled = Convert.ToBoolean(Database.ScalarSql("select DATABASEPROPERTY(DB_NAME(), 'IsFullTextEnabled'); if DATABASEPROPERTY(DB_NAME(), 'IsFullTextEnabled') <> 1 exec sp_fulltext_database @action='enable'", _cn));
            // Reached only when the batch did not throw, so Rollback never disables after a failed
            // enable.
            _succeeded = true;
        }

        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
        }


        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            // Disables only what this step enabled, and swallows errors so a failed disable does
            // not escape from Rollback.
            if (_succeeded && !_alreadyEnabled)
            {
                monitor.Message("Disable Fulltext Search");
                try { Database.ExecuteSql("exec sp_fulltext_database @action='disable'", _cn); }
                catch { }
            }
        }
    }
}
