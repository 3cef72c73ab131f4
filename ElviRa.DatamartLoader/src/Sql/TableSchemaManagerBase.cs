/*
 * Issues DDL for one table named by FullName: existence checks, create, drop, primary key, and
 * adding or dropping columns. Every statement is built by string formatting and run through the
 * shared Connection. Creating the table and adding its primary key are separate steps, so a caller
 * creating a table calls Create and then SetPrimaryKey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ElviRa.Morpheus.Sql
{
	public class TableSchemaManagerBase
	{
		protected string FullName;
		protected Connection _connection;

		public TableSchemaManagerBase(string fullName, Connection connection)
		{
			FullName = fullName;
			_connection = connection;
		}

		private string TableName
		{
			get
			{
				// Expects a schema-qualified name such as "Meta.TableInfo" and returns the part
				// after the first dot, which is used in the key constraint name.
				return FullName.Split('.')[1];
			}
		}

		public bool Exists()
		{
			// OBJECTPROPERTY yields 1 for a table, 0 for another object type and NULL when no
			// object has that name, so only 1 counts.
			string sql = string.Format("select OBJECTPROPERTY(OBJECT_ID('{0}'), 'IsTable')", FullName);
			return _connection.GetValue<int?>(sql) == 1;
		}

		private bool ColumnExists(string columnName)
		{
			string sql = string.Format("select COL_LENGTH('{0}', '{1}')", FullName, columnName);
			// COL_LENGTH returns a smallint, or NULL when the column is absent.
			return _connection.GetValue<short?>(sql).HasValue;
		}

		public void Drop()
		{
			_connection.Execute("drop table " + FullName);
		}

		public virtual void Create(TableSchema schema)
		{
			CreateTable(schema);
		}

		public void AddColumns(IList<Column> columns)
		{
			foreach (var column in columns)
			{
				if (!ColumnExists(column.Name))
				{
					if(column.IsNullable) // don't require specification of Backfill if it's nullable.
					{
						string addcolumnsql = string.Format("alter table {0} add {1}", FullName, column);
						_connection.Execute(addcolumnsql);
					}
					else
					{
						// add null column
						string nullablecolumnsql = string.Format("alter table {0} add {1} {2}{3} null", FullName, column.Name, column.Type, DataSize(column));
						_connection.Execute(nullablecolumnsql);

						// use backfill to fill in non-null values in the column.
						try
						{
							if (column.BackfillSqlProvider != null)
							{
								string sql = column.BackfillSqlProvider(FullName, column.Name);
								if (sql != null)
									_connection.Execute(sql);
							}

							// Set defaults
							string updatesql = string.Format("update {0} set {1} = -2 where {1} is null", FullName, column.Name);
							// Rows the backfill left null get -2, so the column can then be made
							// not null.
							_connection.Execute(updatesql);
							string modifycolumnsql = string.Format("alter table {0} alter column {1} {2}{3} not null", FullName, column.Name, column.Type,
																   DataSize(column));
							_connection.Execute(modifycolumnsql);
						}
						catch (Exception)
						{
							// Any failure after the column was added removes it again and
							// rethrows, so a retry starts from a table without the column.
							string dropsql = string.Format("alter table {0} drop column {1}", FullName, column.Name);
							_connection.Execute(dropsql);
							throw;
						}
					}
				}
			}
		}

		private static string DataSize(Column column)
		{
			if (column.Size <= 0) return "";

			if (column.Size == int.MaxValue) return "(max)";

			return "(" + column.Size + ")";
		}

		public void DropColumns(IList<string> columnNames)
		{
			foreach (string column in columnNames)
			{
				// Names that are not present in the table are skipped.
				if (ColumnExists(column))
				{
					string sql = string.Format("alter table {0} drop column {1}", FullName, column);
					_connection.Execute(sql);
				}
			}
		}

		private void CreateTable(TableSchema schema)
		{
			StringBuilder sql = new StringBuilder();
			sql.AppendFormat("create table {0} (", FullName);
			bool afterFirst = false;
			// Columns appear in schema order, separated by commas, with no key constraint;
			// SetPrimaryKey adds the key afterwards.
			foreach (Column column in schema)
			{
				if (afterFirst)
					sql.Append(",");
				else
					afterFirst = true;
				sql.Append(column.ToString());
			}
			sql.Append(")");
			_connection.Execute(sql.ToString());
		}

		public void SetPrimaryKey(TableSchema schema)
		{
			if (schema.PrimaryKey.Any())
			{
				StringBuilder builder = new StringBuilder();
				// The sys.indexes check skips the statement when a constraint named PK_<table>
				// already exists, so the call can be repeated.
				builder.AppendFormat("if not exists(select * from sys.indexes where object_id=OBJECT_ID('{0}') and name='PK_{1}') " +
					"alter table {0} add constraint PK_{1} primary key (", FullName, TableName);
				bool afterFirst = false;
				foreach (Column column in schema.PrimaryKey)
				{
					if (afterFirst)
						builder.Append(",");
					else
						afterFirst = true;
					builder.Append(column.Name);
				}
				builder.Append(") with (fillfactor=100)");
				_connection.Execute(builder.ToString());
			}
		}
	}
}
