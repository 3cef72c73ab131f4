/*
 * Supplies the fixed AssetState dimension. GetData turns eight hard-coded rows into a data reader,
 * and DesiredSchema returns a static schema with three columns: key, Oid and name. The constructor
 * excludes the table from ad hoc use.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class AssetState : TableLoaderBase
		{
			public AssetState(DatamartConnection loadToConnection) : base(loadToConnection)
			{
				ExcludeFromAdHoc();
			}

			public override TableSchema DesiredSchema
			{
				get { return Schema; }
			}

			protected override IDataReader GetData()
			{
				// Every row gives Key and Oid the same value, from -2 for N/A up to 255 for
				// Deleted, so a match on either column finds the same name.
				return new[]
						   {
							   new { Key = -2, Oid = -2, Name = "N/A" },
							   new { Key = 0, Oid = 0, Name = "Future" },
							   new { Key = 64, Oid = 64, Name = "Active" },
							   new { Key = 128, Oid = 128, Name = "Closed" },
							   new { Key = 192, Oid = 192, Name = "Dead" },
							   new { Key = 200, Oid = 200, Name = "Template" },
							   new { Key = 208, Oid = 208, Name = "Epic" },
							   // if you add a new case, make sure to update OidToKey in AssetMaterializer
							   new { Key = 255, Oid = 255, Name = "Deleted" },
						   }.AsDataReader();
			}

			/// <summary>
			/// Names must fit VarChar(10); at eight characters, Template is the longest name in the
			/// current list.
			/// </summary>
			private static readonly TableSchema Schema = new TableSchema
			                                             {
			                                                 new PKColumn("AssetStateKey", SqlDbType.Int),
			                                                 new Column("AssetStateOid", SqlDbType.Int),
			                                                 new Column("AssetStateName", SqlDbType.VarChar, 10)
			                                             };
		}
	}
}
