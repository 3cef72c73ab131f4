/*
 * Represents a database view by name and reads its column names on demand; ViewSchemaManager
 * checks whether that name refers to a view.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ElviRa.Morpheus.Sql
{
	public class View
	{
		protected readonly Connection _cn;

		private List<string> _fieldNames;

		public string FullName { get; private set; }

		public View(string name, Connection connection)
		{
			FullName = name;
			_cn = connection;
		}

		public IList<string> FieldNames
		{
			get
			{
				// Names are fetched once with a schema-only select and cached, so later changes to
				// the view are not seen by this instance.
				if (_fieldNames == null)
				{
					string selectstar = "select * from " + FullName;
					// Disposing the command also closes the connection that Connection.GetCommand
					// opened for it.
					using (var cm = GetCommand(selectstar))
					using (var reader = cm.ExecuteReader(CommandBehavior.SchemaOnly))
						_fieldNames = reader.GetFieldNames().ToList();
				}
				return _fieldNames;
			}
		}

		private SqlCommand GetCommand(string sql)
		{
			return _cn.GetCommand(sql);
		}

		public ViewSchemaManager GetSchemaManager()
		{
			return new ViewSchemaManager(FullName, _cn);
		}

		public int ColumnCount()
		{
			return FieldNames.Count;
		}
	}

	public class ViewSchemaManager
	{
		protected string FullName;
		protected Connection _connection;

		public ViewSchemaManager(string fullName, Connection cn)
		{
			FullName = fullName;
			_connection = cn;
		}

		public bool Exists()
		{
			// Same check as for tables, but with the IsView property; a missing object gives NULL
			// and so false.
			string sql = string.Format("select OBJECTPROPERTY(OBJECT_ID('{0}'), 'IsView')", FullName);
			return _connection.GetValue<int?>(sql) == 1;
		}
	}
}
