/*
 * Holds the ordered columns of a table and tracks the primary-key columns as they are added.
 * Version serializes the columns into a string that is stored per table. GetSchemaChanges parses
 * such a stored string back to decide whether the table can be altered in place by adding and
 * dropping columns.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElviRa.Morpheus.Sql
{
	public class TableSchema : IEnumerable<Column>
	{
		public IEnumerator<Column> GetEnumerator()
		{
			return _columns.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Add(Column column)
		{
			_columns.Add(column);
			// Key membership is read only when the column is added; setting IsInPrimaryKey
			// afterwards does not update PrimaryKey.
			if (column.IsInPrimaryKey)
				_pkColumns.Add(column);
		}

		private readonly IList<Column> _columns = new List<Column>();

		private readonly IList<Column> _pkColumns = new List<Column>();

		public string Version
		{
			get
			{
				// With key column TableName (NVarChar, 250) and SchemaVersion (NVarChar, max) this
				// yields "TableName NVarChar(250) not null;SchemaVersion NVarChar(max) not
				// null;PK=TableName".
				TextWriter writer = new StringWriter();
				foreach (var column in _columns)
					writer.Write(column + ";");
				if (_pkColumns.Count > 0)
				{
					writer.Write("PK=");
					writer.Write(string.Join(",", _pkColumns.Select(pk => pk.Name).ToArray()));
				}
				return writer.ToString();
			}
		}

		public IEnumerable<Column> PrimaryKey { get { return _pkColumns; } }

		public IList<Column> Columns {get {return _columns;}}

		public bool Contains(string columnName)
		{
			return _columns.Select(c => c.Name).Contains(columnName);
		}

		/// <summary>
		/// Returns null whenever no in-place change applies: there is no old version, the key set
		/// differs, nothing was added or dropped, or a kept column's rendered definition differs in
		/// type, size, nullness or identity.
		/// </summary>
		public SchemaChanges GetSchemaChanges(string oldVersion)
		{
			if (string.IsNullOrEmpty(oldVersion)) return null;		// We always load tables initially

			// if the primary key has changed, then those columns need to be dropped.  we can't do that.
			var oldPkColumnNames = GetPkColumnNamesFromVersion(oldVersion);
			var pkColumnNames = new HashSet<string>(_pkColumns.Select(c => c.Name));
			if (!pkColumnNames.SetEquals(oldPkColumnNames)) return null;

			// Columns might have been added, removed, or both.  In any case, add and/or remove them.
			Dictionary<string, string> oldColumns = GetColumnDefinitionsFromVersion(oldVersion);
			var oldColumnNames = new HashSet<string>(oldColumns.Keys);
			var desiredNames = new HashSet<string>(_columns.Select(c => c.Name));
			var colsToAdd = _columns.Where(c => !oldColumnNames.Contains(c.Name)).ToList();
			var colsToDrop = oldColumnNames.Where(name => !desiredNames.Contains(name)).ToList();
			if (colsToAdd.Count == 0 && colsToDrop.Count == 0)
				return null;
			// Now that we have a correct set of column names, check that the ones that exist already are the same
			foreach(var c in _columns.Where(c => oldColumnNames.Contains(c.Name)))
			{
				string olddef;
				if (oldColumns.TryGetValue(c.Name, out olddef) && olddef != c.ToString())
					return null;
			}
			return new SchemaChanges { AddedColumns = colsToAdd.Count > 0 ? colsToAdd : null, RemovedColumns = colsToDrop.Count > 0 ? colsToDrop : null };
		}

		private static Dictionary<string, string> GetColumnDefinitionsFromVersion(string version)
		{
			// Each entry is keyed by its text up to the first space, which is the column name; a
			// repeated name makes ToDictionary throw.
			return version.Split(';').Where(s => !s.StartsWith("PK=")).ToDictionary(s => s.Split(' ')[0], s => s);
		}

		private static HashSet<string> GetPkColumnNamesFromVersion(string version)
		{
			string pkpart = version.Split(';').FirstOrDefault(s => s.StartsWith("PK="));
			// Substring(3) strips the "PK=" prefix before splitting the names on commas.
			return (pkpart == null) ? new HashSet<string>() : new HashSet<string>(pkpart.Substring(3).Split(','));
		}
	}

	public class SchemaChanges
	{
		public IList<Column> AddedColumns { get; set; }
		public IList<string> RemovedColumns { get; set; }
	}
}
