/*
 * Represents the rows of one table, optionally narrowed by a where clause whose ? placeholders are
 * bound to arguments. Each operation builds a statement over the table name and appends that same
 * clause and its parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ElviRa.Morpheus.Sql {
	public class Records : IDeletableRecords {
		private readonly string _tableName;
		private readonly Connection _cn;
		private readonly ParameterizedSql _where;

		public Records(string tableName, Connection cn, string filterText, object[] args) {
			_tableName = tableName;
			_cn = cn;
			if (filterText!=null)
				_where = new ParameterizedSql(" where " + filterText, args);
		}
		
		private SqlCommand GetCommand(string code) {
			// GetCommand is the one place the filter is attached, so Count, Delete, Update and
			// every select honour it.
			if (_where == null) return _cn.GetCommand(code);
			var result = _cn.GetCommand(code + _where.Code);
			foreach (var argument in _where.Parameters)
				result.Parameters.Add(argument);
			return result;
		}

		public long Count() {
			var sql = "select COUNT_BIG(*) from " + _tableName;
			using (var command = GetCommand(sql))
				return (long)command.ExecuteScalar();
		}

		public int Delete() {
			// Without a filter, truncate empties the whole table; with a filter, only matching
			// rows are deleted.
			var sql = (_where==null ? "truncate table " : "delete ") + _tableName;
			using (var command = GetCommand(sql))
				return command.ExecuteNonQuery();
		}

		public int Update(string field, string value) {
			var sql = string.Format("update " + _tableName + " set [{0}] = @updateValue", field);
			using (var command = GetCommand(sql)) {
				command.Parameters.AddWithValue("@updateValue", value ?? "");
				return command.ExecuteNonQuery();
			}
		}

		public IDictionary<K, V> GetDictionary<K, V>(string keyField, string valueField) {
			var result = new Dictionary<K, V>();
			var sql = string.Format("select [{0}],[{1}] from {2}", keyField, valueField, _tableName);
			using (var command = GetCommand(sql))
			using (var reader = command.ExecuteReader(System.Data.CommandBehavior.SingleResult | System.Data.CommandBehavior.SequentialAccess)) {
				var getKey = reader.ValueGetter<K>(keyField);
				var getValue = reader.ValueGetter<V>(valueField);
				while (reader.Read()) {
					var key = getKey();
					// Rows with a null key are skipped; a duplicate key makes Dictionary.Add
					// throw.
					if (key != null)
						result.Add(key, getValue());
				}
			}
			return result;
		}

		public T GetMax<T>(string field) {
			return Select<T>("max([" + field + "])");
		}

		public T Get<T>(string field) {
			return Select<T>("[" + field + "]");
		}

		private T Select<T>(string selection) {
			object result;
			var sql = "select " + selection + " from " + _tableName;
			using (var command = GetCommand(sql))
				result = command.ExecuteScalar();
			if (result is DBNull) result = null;
			// An empty table or a NULL result becomes null, so T must be nullable there; for
			// example, GetMax<int?> on an empty table returns null.
			return (T)result;
		}
	}
}
