/*
 * Checks the source database before loading. It must be an Enterprise or Ultimate edition, and its
 * major and minor version must match this assembly's. Check reads Product and Version from the
 * SystemConfig table and logs the edition and both versions. It throws
 * IncompatibleVersionException on a wrong edition or a version mismatch.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using log4net;

namespace ElviRa.Morpheus {
	public class EnterpriseCompatibility {
		private readonly ILog _logger;

		public EnterpriseCompatibility(ILog logger) {
			_logger = logger;
		}

		public void Check() {
			var databaseInformation = RetrieveEditionAndVersion();
			var edition = databaseInformation.Edition;
			var databaseVersion = databaseInformation.Version;
			var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
			var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
			_logger.Info("V1 Edition: " + edition);
			_logger.Info(edition + " Version: " + databaseVersion.Major + "." + databaseVersion.Minor);
			_logger.Info(assemblyName + " Version: " + assemblyVersion.Major + "." + assemblyVersion.Minor);
			if (edition != "Enterprise" && edition != "Ultimate") {
				throw new IncompatibleVersionException(
					string.Format(
						"The Agility Datamart Loader is not supported with Agility {0} Edition. Please upgrade to Agility Enterprise or Ultimate.",
						edition));
			}
			if (!CompatibleVersions(databaseVersion, assemblyVersion))
				throw new IncompatibleVersionException("Enterprise and Datamart Loader are incomptable");
		}

		private ExistingDatabaseInformation RetrieveEditionAndVersion() {
			try {
				var connection = new EnterpriseConnection();
				IDictionary<string, string> config =
					connection.Table("SystemConfig").AllRecords.GetDictionary<string, string>("Name", "Value");

				string edition;
				// A missing Product entry is taken to mean Enterprise.
				if (!config.TryGetValue("Product", out edition)) {
					edition = "Enterprise";
				}

				string versionString;
				config.TryGetValue("Version", out versionString);
				var version = new System.Version(versionString);

				return new ExistingDatabaseInformation {
					Edition = edition,
					Version = version
				};
			}
			catch (SqlException e) {
				// SQL Server error 208 means an invalid object name, here a missing table. Only
				// that error is logged and turned into an unknown edition with version 0.0, which
				// makes Check fail the edition test. Any other SQL error is rethrown.
				if (e.Number != 208)
					throw;

				_logger.Error("Error discovering Database Edition/Version", e);
				return new ExistingDatabaseInformation {
					Edition = "Unkown",
					Version = new System.Version()
				};
			}
		}

		/// <summary>
		/// Build and revision are ignored: database 17.2.5 and assembly 17.2.0 pass, but 17.3
		/// against 17.2 fails.
		/// </summary>
		private bool CompatibleVersions(System.Version databaseVersion, System.Version requiredVersion) {
			return (databaseVersion.Major == requiredVersion.Major &&
			        databaseVersion.Minor == requiredVersion.Minor);
		}
	}
}
