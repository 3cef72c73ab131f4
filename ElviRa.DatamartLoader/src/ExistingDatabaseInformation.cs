/*
 * Holds the edition name and version read from the source database.
 */
using System.Data.SqlClient;

namespace ElviRa.Morpheus {
	public class ExistingDatabaseInformation {
		public string Edition { get; set; }
		public System.Version Version { get; set; }
	}
}
