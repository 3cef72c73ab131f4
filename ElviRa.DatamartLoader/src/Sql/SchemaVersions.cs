using System.Data;
using System.Data.SqlClient;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Sql
{
	/// <summary>
	/// Keeps one row per table in Meta.TableInfo holding the schema version string it was built
	/// with.
	/// </summary>
	public class SchemaVersions
	{
		// Table holding list of tables and version info about each one (Meta.TableInfo)
		private readonly Table InfoTable;

		// This schema (i.e. Meta.TableInfo) itself may potentially change and need a version
		// update.  The table won't initially exist.  Explicitly define it here.  If it's
		// correct, no backfilling operations are necessary in following to correct the version.
		// If it does need to be changed, backfill operations can be done in order to make that happen.
		private void EnsureExists()
		{
			var manager = InfoTable.GetSchemaManager();
			if (!manager.Exists())
			{
				manager.Create(Schema);
				manager.SetPrimaryKey(Schema);
			}
		}

		public string this[string tableName]
		{
			// Reads the stored version; a table without a row gives whatever Get returns for no
			// match.
			get { return InfoTable.Where("TableName=?", tableName).Get<string>("SchemaVersion"); }
			set
			{
				// Delete followed by insert replaces any existing row, keeping TableName unique
				// under its primary key.
				InfoTable.Where("TableName=?", tableName).Delete();
				InfoTable.Insert(new { TableName = tableName, SchemaVersion = value }.Properties());
			}
		}

		private static readonly TableSchema Schema = new TableSchema
		{
			new PKColumn("TableName", SqlDbType.NVarChar, 250), 
			new Column("SchemaVersion", SqlDbType.NVarChar, int.MaxValue)
		};

		/// <summary>
		/// Every call checks for, and creates if needed, the info table, so each version lookup
		/// costs extra queries.
		/// </summary>
		public static SchemaVersions GetInstance(Connection cn)
		{
			SchemaVersions instance = new SchemaVersions(cn);
			instance.EnsureExists();
			return instance;
		}

		private SchemaVersions(Connection cn)
		{
			InfoTable = cn.Table("Meta.TableInfo");
		}
	}
}
