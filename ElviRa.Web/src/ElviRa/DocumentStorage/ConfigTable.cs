/*
 * Stores configuration values as text in a single Config table, where MemberID, Type and Instance
 * identify a row and a null MemberID marks a global entry. Every operation builds one statement,
 * wraps it in a batch and runs it against a data store resolved from the locator at that moment.
 * Reads go through Query, which reads the statement's result rows. Stores and deletes go through
 * the virtual Update, which NonupdatingConfigTable overrides to do nothing, so writes are dropped
 * while reads still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Web;

namespace ElviRa.DocumentStorage {
	public class ConfigTable : IConfigTable {
		private const string TableName = "Config";

		private readonly ILocatorFor<IDataStore> _dataStoreLocator;
		public ConfigTable(ILocatorFor<IDataStore> dataStoreLocator) {
			_dataStoreLocator = dataStoreLocator;
		}

		/// <summary>
		/// Resolved on every access rather than cached, so each call uses whatever store the
		/// locator returns at that time.
		/// </summary>
		private IDataStore DataStore {
			get { return _dataStoreLocator.Resolve(); }
		}

		private Batch Enbatch(Statement stmt) {
			var batch = new Batch();
			batch.Statements.Add(stmt);
			return batch;
		}

		private IEnumerable<System.Data.DataRow> Query(SelectStatement stmt) {
			// Execute must run first, because the rows are then read from the statement's own
			// Result. The query runs at call time, while the row projection done by callers stays
			// lazy.
			DataStore.Execute(Enbatch(stmt));
			return stmt.Result.Rows.Cast<System.Data.DataRow>();
		}

		protected virtual void Update(Statement stmt) {
			DataStore.Execute(Enbatch(stmt));
		}

		public string RetrieveGlobal(string type, string instance) {
			var stmt = new SimpleSelectStatement();
			var row = stmt.From(TableName);
			// Global entries are the rows whose MemberID is null. The personal reads below match
			// the member id instead.
			stmt.WhereIsNull(row["MemberID"]);
			stmt.WhereEqual(row["Type"], Expression.Ansi(type));
			stmt.WhereEqual(row["Instance"], Expression.Ansi(instance));

			var column = stmt.Select(row["Value"]);
			var extractor = Extract(column.Index);
			// No matching row gives null; if several rows match, only the first one returned is
			// used.
			return Query(stmt).Select(extractor).FirstOrDefault();
		}

		public IEnumerable<KeyValuePair<string, string>> RetrieveGlobal(string type) {
			var stmt = new SimpleSelectStatement();
			var row = stmt.From(TableName);
			stmt.WhereIsNull(row["MemberID"]);
			stmt.WhereEqual(row["Type"], Expression.Ansi(type));

			var instanceColumn = stmt.Select(row["Instance"]);
			var json = stmt.Select(row["Value"]);
			var extractor = Extract(instanceColumn.Index, json.Index);

			return Query(stmt).Select(extractor);
		}

		public string RetrievePersonal(int member, string type, string instance) {
			var stmt = new SimpleSelectStatement();
			var row = stmt.From(TableName);
			stmt.WhereEqual(row["MemberID"], member);
			stmt.WhereEqual(row["Type"], Expression.Ansi(type));
			stmt.WhereEqual(row["Instance"], Expression.Ansi(instance));

			var column = stmt.Select(row["Value"]);
			var extractor = Extract(column.Index);
			return Query(stmt).Select(extractor).FirstOrDefault();
		}

		public IEnumerable<KeyValuePair<string, string>> RetrievePersonal(int member, string type) {
			var stmt = new SimpleSelectStatement();
			var row = stmt.From(TableName);
			stmt.WhereEqual(row["MemberID"], member);
			stmt.WhereEqual(row["Type"], Expression.Ansi(type));

			var instanceColumn = stmt.Select(row["Instance"]);
			var json = stmt.Select(row["Value"]);
			var extractor = Extract(instanceColumn.Index, json.Index);

			return Query(stmt).Select(extractor);
		}

		private static Func<System.Data.DataRow, string> Extract(int index) {
			// The as cast turns a database null or any non-string column value into null instead
			// of throwing.
			return row => row[index] as string;
		}

		private static Func<System.Data.DataRow, KeyValuePair<string, string>> Extract(int keyIndex, int valueIndex) {
			return row => new KeyValuePair<string, string>(row[keyIndex] as string, row[valueIndex] as string);
		}

		public void StoreGlobal(string type, string instance, string json) {
			// Keyed on the same three columns the reads filter on, with MemberID set to null; only
			// Value is written.
			var stmt = new UpdateOrInsertStatement(TableName);
			stmt.Key("MemberID", Expression.Null());
			stmt.Key("Type", Expression.Ansi(type));
			stmt.Key("Instance", Expression.Ansi(instance));
			stmt.Update("Value", json);
			Update(stmt);
		}

		public void StorePersonal(int member, string type, string instance, string json) {
			var stmt = new UpdateOrInsertStatement(TableName);
			stmt.Key("MemberID", member);
			stmt.Key("Type", Expression.Ansi(type));
			stmt.Key("Instance", Expression.Ansi(instance));
			stmt.Update("Value", json);
			Update(stmt);
		}

		public void DeleteGlobal(string type, string instance) {
			var stmt = new DeleteStatement(TableName);
			stmt.WhereFieldIsNull("MemberID");
			stmt.WhereFieldEqual("Type", Expression.Ansi(type));
			stmt.WhereFieldEqual("Instance", Expression.Ansi(instance));
			Update(stmt);
		}

		public void DeletePersonal(int member, string type, string instance) {
			var stmt = new DeleteStatement(TableName);
			stmt.WhereFieldEqual("MemberID", member);
			stmt.WhereFieldEqual("Type", Expression.Ansi(type));
			stmt.WhereFieldEqual("Instance", Expression.Ansi(instance));
			Update(stmt);
		}
	}

	public class NonupdatingConfigTable : ConfigTable {
		public NonupdatingConfigTable(ILocatorFor<IDataStore> dataStoreLocator) : base(dataStoreLocator) {
		}

		/// <summary>
		/// Stores and deletes end here and never reach the data store. Query does not pass through
		/// this method, so reads still work.
		/// </summary>
		protected override void Update(Statement stmt) {
		}
	}
}
