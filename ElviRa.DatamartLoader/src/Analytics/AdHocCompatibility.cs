/*
 * Verifies that the Analytics metadata database reports the Analytics product at version 24.3 or
 * later, and throws IncompatibleVersionException otherwise. Check gets the Product and Version
 * settings from the SystemConfig table through GetAnalyticsVersionInformation, logs them, then
 * applies the edition test and the version test in that order.
 */
using System;
using System.Data.SqlClient;
using log4net;

namespace ElviRa.Morpheus.Analytics {
    public class AdHocCompatibility {
        private readonly ILog _logger;
        private const string NotInstalledMessage = "Analytics has not been installed.  Please install Analytics before running the Data Mart ETL.";

        public AdHocCompatibility(ILog logger) {
            _logger = logger;
        }

        public void Check() {
            var existingDatabaseInformation = GetAnalyticsVersionInformation();
            _logger.Info(existingDatabaseInformation.Edition + " Version: " + existingDatabaseInformation.Version.Major + "." + existingDatabaseInformation.Version.Minor);
            if (existingDatabaseInformation.Edition != "Analytics") {
                throw new IncompatibleVersionException("Invalid Product Code in Analytics Database. Has Analytics been installed?");
            }
            var baselineVersion = new Version("24.3");
            if (!CompatibleVersions(existingDatabaseInformation.Version, baselineVersion)) {
                throw new IncompatibleVersionException(string.Format("Analytics Version is incomptable with this Data Mart ETL. Upgrade Analytics to version {0}.{1}", baselineVersion.Major, baselineVersion.Minor));
            }
        }

        /// <summary>
        /// Versions compare component by component: 24.10 and 24.3.1 pass, while 24.2 fails.
        /// </summary>
        private static bool CompatibleVersions(Version analyticsVersion, Version baselineVersion) {
            return analyticsVersion >= baselineVersion;
        }

        private ExistingDatabaseInformation GetAnalyticsVersionInformation() {
            try {
                var adHocMetaConnection = new AdHocMetaConnection();
                // Reads every SystemConfig row into a Name-to-Value dictionary. A missing Product
                // gives an empty edition and a missing Version gives 0.0, and Check rejects both.
                System.Collections.Generic.IDictionary<string, string> systemConfig = adHocMetaConnection.Table("SystemConfig").AllRecords.GetDictionary<string, string>("Name", "Value");
                string edition;
                if (!systemConfig.TryGetValue("Product", out edition))
                    edition = "";
                string versionString;
                if (!systemConfig.TryGetValue("Version", out versionString))
                    versionString = "0.0";
                // A malformed version string throws from the Version constructor, and that
                // exception is not caught below.
                var version = new Version(versionString);
                return new ExistingDatabaseInformation { Edition = edition, Version = version };
            } catch (SqlException e) {
                // SQL Server error 208 means an invalid object name, such as a missing
                // SystemConfig table. It is logged at debug level and answered with an edition
                // that fails the Analytics test, so Check reports the install problem.
                if (e.Number == 208) {
                    _logger.Debug(NotInstalledMessage, e);
                    return new ExistingDatabaseInformation { Edition = "Unkown", Version = new Version() };
                }
                throw;
            }
        }
    }
}
