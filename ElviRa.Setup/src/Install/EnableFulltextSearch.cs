/*
 * Turns on full-text search for the current database and remembers whether it was already on.
 * Rollback then disables it only if this step enabled it.
 */
using System;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install {

    using Progress;

    public class EnableFulltextSearch : InstallStep {
        private readonly object _cn;
        private bool _succeeded;
        private bool _alreadyEnabled;

        public EnableFulltextSearch(object cn) {
            _cn = cn;
        }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Enable Fulltext Search");
            // One batch reads the flag and then calls sp_fulltext_database only when the flag is
            // not 1. The returned scalar is the value read before enabling.
            _alreadyEnabled = Convert.ToBoolean(Utility.Database.ScalarSql("select DATABASEPROPERTY(DB_NAME(), 'IsFullTextEnabled'); if DATABASEPROPERTY(DB_NAME(), 'IsFullTextEnabled') <> 1 exec sp_fulltext_database @action='enable'", _cn));
            // This is set only after the SQL returns without throwing, so a failed Execute leaves
            // nothing for Rollback to undo.
            _succeeded = true;
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            if (_succeeded && !_alreadyEnabled) {
                monitor.Message("Disable Fulltext Search");
                try {
                    Utility.Database.ExecuteSql("exec sp_fulltext_database @action='disable'", _cn, null);
                }
                catch {}
            }
        }

    }

}
