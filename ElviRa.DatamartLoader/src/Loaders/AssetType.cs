/*
 * Builds the AssetType dimension from the private AssetTypeKey enum. AssetTypeRecords yields one
 * record per enum member, GetData wraps those records in a data reader, and a static two-column
 * schema describes them. The constructor excludes the table from ad hoc use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;
using Ookii.CommandLine;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class AssetType : TableLoaderBase
		{
			public AssetType(DatamartConnection loadToConnection) : base(loadToConnection)
			{
				ExcludeFromAdHoc();
			}

			public override TableSchema DesiredSchema
			{
				get { return Schema; }
			}

			protected override IDataReader GetData()
			{
				return AssetTypeRecords().AsDataReader();
			}

			private IEnumerable<AssetTypeRecord> AssetTypeRecords()
			{
				// Enum.GetValues returns the members in order of their values, so rows run from
				// Story (0) to TestSet (6). Adding a member to the enum adds a row with no other
				// change.
				var keys = Enum.GetValues(typeof(AssetTypeKey));

				foreach (var key in keys) 
				{
					var typeRecord = new AssetTypeRecord
					{
						AssetTypeKey = (int) key,
						AssetTypeName = key.ToString()
					};

					yield return typeRecord;
				}
			}

            private enum AssetTypeKey
            {
                Story =  0,
                Defect = 1,
                Task = 2,
                Test = 3,
                Request = 4,
                Issue = 5,
                TestSet = 6
            }

            private class AssetTypeRecord
            {
				public int AssetTypeKey { get; set; }
				public string AssetTypeName { get; set; }
			}

			private static readonly TableSchema Schema = new TableSchema
			                                             {
			                                                 new PKColumn("AssetTypeKey", SqlDbType.Int),
			                                                 new Column("AssetTypeName", SqlDbType.VarChar, 100)
			                                             };
		}
	}
}
