/*
 * Runs analytics metadata work only when a non-empty AnalyticsConnectionString app setting exists
 * for CompatibilityCheck, which then delegates to AdHocCompatibility. Populate synchronizes users,
 * then tables, then relations.
 */
using System.Configuration;

namespace ElviRa.Morpheus.Analytics {
    public class AnalyticsMetadata : IAnalyticsMetadata {
        private readonly UserSynchronizer _userSynchronizer;
        private readonly TableSyncronizer _tableSyncronizer;
        private readonly RelationSyncronizer _relationSyncronizer;
        private readonly AdHocCompatibility _adHocCompatibility;

        public AnalyticsMetadata(UserSynchronizer userSynchronizer, TableSyncronizer tableSyncronizer, RelationSyncronizer relationSyncronizer, AdHocCompatibility adHocCompatibility) {
            _userSynchronizer = userSynchronizer;
            _tableSyncronizer = tableSyncronizer;
            _relationSyncronizer = relationSyncronizer;
            _adHocCompatibility = adHocCompatibility;
        }

        public static bool IsEnabled {
            get { return !string.IsNullOrEmpty(ConfigurationManager.AppSettings.Get("AnalyticsConnectionString")); }
        }

        /// <summary>
        /// Populate does not test IsEnabled itself, and the order of users, tables, then relations
        /// is fixed.
        /// </summary>
        public void Populate() {
            _userSynchronizer.Synchronize();
            _tableSyncronizer.Synchronize();
            _relationSyncronizer.Synchronize();
        }

        public void CompatibilityCheck() {
            if (IsEnabled) {
                _adHocCompatibility.Check();
            }
        }
    }
}
