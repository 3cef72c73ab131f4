/*
 * Fills EffectiveAssetState with one set-based SQL insert instead of a reader. LoadData logs the
 * statement, executes it on LoadToConnection, adds the affected row count to RecordCount and logs
 * that count. The select crosses every WorkitemStatus row and every EpicStatus row with every
 * AssetState row. Those three tables must therefore already be loaded when this runs.
 */
using System.Data;
using ElviRa.Morpheus.Specifications;
using log4net;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class EffectiveAssetState : TableLoaderBase
        {
            /// <summary>
            /// The name is the asset state name, with one exception: for the Active state (key 64),
            /// the status's reporting category is used. A status key of -2 always keeps the state
            /// name. For example, status 5 with state 64 gets status 5's category, while status 5
            /// with state 128 gets Closed. The insert has no column list, so the select columns
            /// must stay in Schema order: status key, state key, name.
            /// </summary>
            private const string InsertStatement =
                @"insert into Dim.EffectiveAssetState
                                                            select WorkitemStatusKey as StatusKey, 
                                                            AssetStateKey as StateKey, 
                                                            EffectiveAssetStateName = 
                                                            case when WorkitemStatusKey=-2 then AssetStateName else 
	                                                            case when AssetStateKey=64 then WorkitemStatusReportingCategory else AssetStateName end
                                                            end
                                                            from Dim.WorkitemStatus, Dim.AssetState
                                                            union
                                                            select EpicStatusKey as StatusKey, 
                                                            AssetStateKey as StateKey, 
                                                            AssetStateName = 
                                                            case when EpicStatusKey=-2 then AssetStateName else 
	                                                            case when AssetStateKey=64 then EpicStatusReportingCategory else AssetStateName end
                                                            end
                                                            from Dim.EpicStatus, Dim.AssetState";

            public EffectiveAssetState(DatamartConnection loadToConnection)
                : base(loadToConnection, "Effective State")
            {
            }

            public override TableSchema DesiredSchema
            {
                get { return Schema; }
            }

            protected override void LoadData()
            {
                Log.Debug(InsertStatement);

                // The value returned by Execute is taken as the number of inserted rows.
                var insertRecords = LoadToConnection.Execute(InsertStatement);
                RecordCount += insertRecords;

                Log.InfoFormat("\tInserted {0} records", insertRecords);
            }

            /// <summary>
            /// The primary key spans StatusKey and AssetStateKey, which gives one row per status
            /// and state pair from the cross join.
            /// </summary>
            private static readonly TableSchema Schema = new TableSchema
                                                             {
                                                                 new PKColumn("StatusKey", SqlDbType.Int),
                                                                 new PKColumn("AssetStateKey", SqlDbType.Int),
                                                                 new Column("EffectiveAssetStateName", SqlDbType.VarChar, 10)
                                                             };
        }
    }
}
