/*
 * Defines two datamart views that flatten each asset's tags into one comma-separated string. One
 * is keyed by RequestKey over Dim.Request, the other by RegressionTestKey over Dim.RegressionTest.
 * Each declares its two-column schema with descriptive metadata and its create statement, and both
 * report themselves as neither excluded from nor hidden in ad hoc use.
 */
using System.Data;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Loaders
{
    public class RequestTagListView : View
    {

        public RequestTagListView()
            : base("Dim.RequestTagListView", "Request Tag List")
        {
        }

        public override TableSchema DesiredSchema
        {
            get
            {
                // The key column is declared non-nullable; the tag list is nullable, up to 4000
                // characters.
                return new TableSchema
                {
                    new Column("RequestKey", SqlDbType.Int),
                    new NullableColumn("RequestTagList", SqlDbType.NVarChar, 4000)
                    {
                        Description = "Tags",
                        Explanation = "Tag values as a comma separated list."
                    }
                };
            }
        }

        public override string CreateSql
        {
            get
            {
                // FOR XML PATH('') concatenates ',' + Value for every Bridge.Tags row whose
                // AssetKey matches the request. .value('.') turns the XML back into text, and
                // STUFF drops the first character, the leading comma: tags a and b give ",a,b",
                // then "a,b". A request with no tags gets NULL.
                return @"create view [Dim].[RequestTagListView] as 
							SELECT RequestKey
							, STUFF( (SELECT ',' + Value FROM Bridge.Tags t WHERE t.AssetKey = d.RequestKey FOR XML PATH(''), TYPE).value('.', 'varchar(max)'),1,1,'') AS RequestTagList 
							FROM Dim.Request d";
            }
        }

        public override bool ExcludedFromAdHoc => false;

        public override bool HiddenInAdHoc => false;
    }

    public class RegressionTestTagListView : View
    {

        public RegressionTestTagListView()
            : base("Dim.RegressionTestTagListView", "Regression Test Tag List")
        {
        }

        public override TableSchema DesiredSchema
        {
            get
            {
                return new TableSchema
                {
                    new Column("RegressionTestKey", SqlDbType.Int),
                    new NullableColumn("RegressionTestTagList", SqlDbType.NVarChar, 4000)
                    {
                        Description = "Tags",
                        Explanation = "Tag values as a comma separated list."
                    }
                };
            }
        }

        public override string CreateSql
        {
            get
            {
                // Built the same way as the request view, matching Bridge.Tags.AssetKey against
                // RegressionTestKey over Dim.RegressionTest.
                return @"create view [Dim].[RegressionTestTagListView] as 
							SELECT RegressionTestKey
							, STUFF( (SELECT ',' + Value FROM Bridge.Tags t WHERE t.AssetKey = d.RegressionTestKey FOR XML PATH(''), TYPE).value('.', 'varchar(max)'),1,1,'') AS RegressionTestTagList 
							FROM Dim.RegressionTest d";
            }
        }

        public override bool ExcludedFromAdHoc => false;

        public override bool HiddenInAdHoc => false;
    }
}
