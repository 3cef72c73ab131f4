using System.Collections;

namespace ElviRa.Morpheus.Sql {
	/// <summary>
	/// This is an empty delete set that reports zero rows and never touches the database.
	/// </summary>
	internal class NoRecords : IDeletableRecords {
		public int Delete() { return 0; }
	}

	/// <summary>
	/// Holds a set of keys so that we can perform discrete delete operations on them one at a time.
	/// </summary>
	public class DeletableRecords : IDeletableRecords {
		private readonly string _tableName;
		private readonly Connection _connection;
		private readonly string _keyColumnName;
		private readonly IEnumerable _keys;

		public DeletableRecords(string tableName, Connection connection, string keyColumnName, IEnumerable keys) {
			_tableName = tableName;
			_connection = connection;
			_keyColumnName = keyColumnName;
			_keys = keys;
		}

		/// <summary>
		/// Delete the records for each key, one at a time, and return the number of deleted records.
		/// </summary>
		public int Delete() {
			var count = 0;
			// One statement runs per key, so N keys cost N round trips, and the total is the sum
			// of the rows each one affects. An empty key list deletes nothing and returns 0.
			foreach (var key in _keys)
				count += _connection.Execute(
					string.Format("delete {0} where {1}=?", _tableName, _keyColumnName),
					key
				);
			return count;
		}
	}
}
