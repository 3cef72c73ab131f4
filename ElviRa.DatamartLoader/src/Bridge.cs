/*
 * Defines Tags, a bridge loader that copies the asset tag values valid at a given moment into a
 * table keyed by asset and tag value.
 */
using System.Data;
using ElviRa.Morpheus;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus
{
    public static class Bridge
    {
        public class Tags : BridgeLoader
        {
            public Tags(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment) : 
                base(extractFromConnection, loadToConnection, moment) { }

            public override TableSchema DesiredSchema
            {
                get
                {
                    // Both columns form the primary key, so an asset can carry many tags but each
                    // tag value only once.
                    return new TableSchema
                           {
                               new PKColumn("AssetKey", SqlDbType.Int),
                               new PKColumn("Value", SqlDbType.NVarChar, 1000)
                           };
                }
            }

            protected override ParameterizedSql ExtractionSql
            {
                get
                {
                    // Moment.Id is formatted into the SQL and selects tag rows whose audit span
                    // contains the moment. For example, a row with AuditBegin 5 and AuditEnd 9 is
                    // included for moments 5 to 8, and a row with a null AuditEnd is included from
                    // its AuditBegin onward.
                    return (ParameterizedSql)
                        string.Format(
                            @"SELECT Tags.ID AssetKey, Value
                          FROM BaseAssetTaggedWith Tags
                          where Tags.AuditBegin<={0} and (Tags.[AuditEnd] is null or {0} < Tags.[AuditEnd])", Moment.Id);
                }
            }
        }
    }
}
