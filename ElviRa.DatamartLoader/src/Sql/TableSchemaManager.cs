/*
 * Adds version bookkeeping to table management: Version reads and writes this table's entry in
 * Meta.TableInfo, and Create stores the schema's version right after creating the table.
 */
using System;
using System.Data.SqlClient;

namespace ElviRa.Morpheus.Sql
{
	public class TableSchemaManager : TableSchemaManagerBase
	{
		public string Version
		{
			get
			{
				return SchemaVersions.GetInstance(_connection)[FullName];
			}
			set{
				SchemaVersions.GetInstance(_connection)[FullName] = value;
			}
		}
		
		public TableSchemaManager(string fullName, Connection connection)
			: base(fullName, connection) { }

		public override void Create(TableSchema schema)
		{
			base.Create(schema);
			Version = schema.Version;
		}
	}
}
