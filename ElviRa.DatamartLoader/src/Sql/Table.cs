/*
 * Wraps one named table for a loader. It reads the column list once from a schema-only query and
 * hands out Records views, for all rows or filtered ones, for counting, deleting and reading. It
 * bulk-copies reader data in by matching column names and inserts single parameterized rows.
 * Ninject can inject a logger; without one, debug messages are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

using log4net;

using Ninject;

namespace ElviRa.Morpheus.Sql {
	public class Table {
		protected readonly Connection _cn;
		private List<string> _fieldNames;

		public Table(string fullName, Connection cn) {
			FullName = fullName;
			_cn = cn;
		}

		public string FullName { get; private set; }

		private SqlCommand GetCommand(string sql) { return _cn.GetCommand(sql); }

		/// <summary>
		/// Reads only the schema portion of the table to get its list of columns
		/// </summary>
		public IList<string> FieldNames {
			get {
				// The column list is read on first use and cached, so later schema changes to the
				// table are not seen by this instance.
				if (_fieldNames==null) {
					var sql = "select * from " + FullName;
					using (var command = GetCommand(sql))
					using (var reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
						_fieldNames = reader.GetFieldNames().ToList();
				}
				return _fieldNames;
			}
		}

		public Records AllRecords {
			get { return new Records(FullName,_cn,null,null); }
		}

		public IDeletableRecords WhereFieldIn(string columnName, IEnumerable values) {
			return new DeletableRecords(FullName, _cn, columnName, values);
		}

		public Records Where(string filterText, params object[] args) {
			return new Records(FullName, _cn, filterText, args);
		}

		public long Import(IDataReader source) {
			return Import(source, null);
		}

		public long Import(IDataReader source, SqlRowsCopiedEventHandler rowsCopiedHandler) {
			// The returned figure is the row count after the copy minus the count before it.
			var counterBefore = AllRecords.Count();
			using (var copier = _cn.GetCopier()) {
				if (rowsCopiedHandler != null) {
					// With a handler, progress is reported every 100,000 rows.
					copier.NotifyAfter = 100000;
					copier.SqlRowsCopied += rowsCopiedHandler;
				}
				copier.DestinationTableName = FullName;
				// Only source columns whose names also appear in the destination list are mapped,
				// by exact string comparison; other source columns are ignored.
				CreateByNameMapping(source.GetFieldNames(), FieldNames, copier);
				Debug("Write To Server...");
				copier.WriteToServer(source);
				Debug("Done");
			}
			return AllRecords.Count() - counterBefore;
		}

		private static void CreateByNameMapping(IEnumerable<string> sourceFieldNames, ICollection<string> destinationFieldNames,
												SqlBulkCopy copier) {
			foreach (var columnName in sourceFieldNames)
				if (destinationFieldNames.Contains(columnName))
					copier.ColumnMappings.Add(columnName, columnName);
		}

		/// <summary>
		/// Inserts a batch of weakly typed values into the table.
		/// </summary>
		/// <param name="properties">Colleciton of column names and values to attempt to insert</param>
		public void Insert(IEnumerable<KeyValuePair<string,object>> properties) {
			var names = new StringBuilder();
			var values = new StringBuilder();
			var args = new List<object>();
			var afterFirst = false;
			foreach (var pair in properties) {
				if (afterFirst) {
					names.Append(",");
					values.Append(",");
				} else {
					afterFirst = true;
				}
				names.Append(pair.Key);
				// One ? per pair keeps the nth value bound to the nth column name.
				values.Append("?");
				args.Add(pair.Value);
			}
			var sql = string.Format("insert {0} ({1}) values ({2})", FullName, names, values);
			Debug("Begin Insert");
			Debug(sql);
			_cn.Execute(sql, args);
			Debug("Done");
		}

		/// <summary>
		/// Returns a dictionary from the first column value to the second, for the entire table.
		/// </summary>
		public IDictionary<K, V> GetDictionary<K, V>() {
			// Keys come from the table's first column and values from its second, in the order the
			// schema query reported them.
			return AllRecords.GetDictionary<K, V>(FieldNames[0], FieldNames[1]);
		}

		public TableSchemaManager GetSchemaManager() {
			return new TableSchemaManager(FullName, _cn);
		}

		private void Debug(string message) {
			if (Log!=null)
				Log.Debug(message);
		}

		protected ILog Log { get; private set; }

		[Inject]
		public void SetLogger(ILog log) {
			Log = log;
		}
	}
}
