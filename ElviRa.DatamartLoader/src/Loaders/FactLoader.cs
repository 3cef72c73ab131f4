/*
 * Loads a fact table from the enterprise database into the datamart, either in full or
 * incrementally from the last loaded date key. ExtractionSql selects the slices, measures and
 * optional-table flags and passes the select through FromDay with the timezone offset, moment and
 * extraction-day limit. It then appends source, extra, slice and measure joins, all versioned
 * against LastAuditID, followed by the spec's where clause, an AssetState filter and a lower bound
 * on the date key. LastLoaded is computed once and shared by the extraction filter and
 * RecordsToDelete, so both use the same date-key bound. Slice transforms then add computed
 * columns.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
    public class FactLoader : ExtractTransformLoader
    {
        private readonly FactSpecification _spec;
        private readonly Options _options;
        private readonly Timezone _timezone;
        private readonly Moment _moment;
        private readonly PurgeSetting _purgeSetting;
        /// <summary>
        /// Caches LastLoaded after its first read, so the output table's maximum is queried at most
        /// once. The extraction filter and the delete range therefore agree, even after rows are
        /// deleted.
        /// </summary>
        private DateKey? _lastLoaded;

        public FactLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, FactSpecification spec, Options options, Timezone timezone, Moment moment, PurgeSetting purgeSetting)
            : base(extractFromConnection, loadToConnection)
        {
            _spec = spec;
            _options = options;
            _timezone = timezone;
            _moment = moment;
            _purgeSetting = purgeSetting;
        }

        public override string OutputTableName => _spec.TableName;

        public override string Description => _spec.Description;

        public override bool ExcludedFromAdHoc => _spec.ExcludedFromAdHoc;
        public override bool HiddenInAdHoc => _spec.HiddenInAdHoc;

        public override TableSchema DesiredSchema => _spec.GetSchema();

        protected override bool SupportsIncrementalSchemaChanges => true;

        protected override ParameterizedSql ExtractionSql
        {
            get
            {
                // Slices come first. A comma is added only when measures exist, because the slice
                // list has no trailing comma. Optional selects carry their own leading comma.
                var sql = new ParameterizedSql("select");
                sql += GetSliceSelects(_spec.Slices);
                if (_spec.Measures.Any())
                {
                    sql += ",";
                    sql += GetMeasureSelects(_spec.Measures);
                }
                sql += GetOptionalSelects(_spec.OptionalTables);
                sql = sql.FromDay(_timezone.Offset, _moment, _purgeSetting.ExtractionDayLimit);
                sql += GetMainJoins(_spec.SourceTables, _spec.OptionalTables);
                sql += GetExtraJoins(_spec.Joins);
                sql += GetSliceJoins(_spec.Slices);
                sql += GetMeasureJoins(_spec.Measures);
                sql += _spec.WhereClause;
                // With an empty where clause in the spec, this starts the where clause; otherwise
                // it is and-ed onto it. Rows with BaseAsset.AssetState of 192 or more are
                // excluded.
                var whereOrAnd = string.Format("{0} BaseAsset.AssetState < 192", string.IsNullOrEmpty(_spec.WhereClause.Code) ? "where" : "and");
                // Appends the lower bound on the date key, taken from LastLoaded as an int.
                sql += whereOrAnd.AndDateKeyAtLeast((int)LastLoaded);
                return sql;
            }
        }

        /// <summary>
        /// For each optional table, adds a bit column Is&lt;Table&gt; that is 1 when the left join
        /// found a row. "Story" gives ",\nIsStory=cast(case when Story.ID is null ...)". Returns
        /// null when there are no optional tables.
        /// </summary>
        private ParameterizedSql GetOptionalSelects(IEnumerable<string> optionalTables)
        {
            return optionalTables.HasValue() ?
                (ParameterizedSql)optionalTables.Select(table => string.Format(",\nIs{0}=cast(case when {0}.ID is null then 0 else 1 end as bit)", table)).Join("") :
                null;
        }


        private string GetSliceSelects(IEnumerable<SliceSpecification> slices)
        {
            return string.Join(",\n",
                slices.Select(m => m.SelectExpression).Where(s => !string.IsNullOrEmpty(s)).ToArray());
        }

        private string GetMeasureSelects(IEnumerable<MeasureSpecification> measures)
        {
            return string.Join(",\n", measures.Select(m => m.SelectExpression).ToArray());
        }

        /// <summary>
        /// Each table is joined to the version whose audit range holds LastAuditID, with a null
        /// AuditEnd replaced by 2000000000. With LastAuditID 120, a row with AuditBegin 100 and no
        /// AuditEnd matches. Later and optional tables also match the first table on ID. Optional
        /// tables use a left join, leaving the nulls that the Is flags test.
        /// </summary>
        private static string GetMainJoins(IEnumerable<string> assetTypes, IEnumerable<string> optionalAssetTypes)
        {
            var sb = new StringBuilder();
            string baseTable = null;
            foreach (var type in assetTypes)
            {
                if (baseTable == null)
                {
                    baseTable = type;
                    sb.AppendFormat("join {0} on {0}.AuditBegin<=LastAuditID and LastAuditID<isnull({0}.AuditEnd,2000000000)", type).AppendLine();
                }
                else
                    sb.AppendFormat("join {0} on {0}.AuditBegin<=LastAuditID and LastAuditID<isnull({0}.AuditEnd,2000000000) and {0}.ID={1}.ID", type, baseTable).AppendLine();
            }
            if (optionalAssetTypes != null)
                foreach (var type in optionalAssetTypes)
                    sb.AppendFormat("left join {0} on {0}.AuditBegin<=LastAuditID and LastAuditID<isnull({0}.AuditEnd,2000000000) and {0}.ID={1}.ID", type, baseTable).AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Each spec join becomes a left join under its alias, versioned the same way and matched
        /// on PKColumn = FKColumn.
        /// </summary>
        private static string GetExtraJoins(IEnumerable<JoinSpecification> joins)
        {
            var sb = new StringBuilder();
            foreach (var join in joins)
                sb.AppendFormat(@"left join {0} {1} on {1}.AuditBegin<=LastAuditID and LastAuditID<isnull({1}.AuditEnd,2000000000) and {2}={3}",
                    join.Table, join.Alias, join.PKColumn, join.FKColumn).AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Slices without a join clause add nothing.
        /// </summary>
        private static ParameterizedSql GetSliceJoins(IEnumerable<SliceSpecification> slices)
        {
            var joins = new ParameterizedSql();
            foreach (var slice in slices)
            {
                var joinClause = slice.JoinClause;
                if (joinClause != null)
                    joins += joinClause;
            }
            return joins;
        }

        /// <summary>
        /// Null or empty measure joins are skipped; each of the others goes on its own line.
        /// </summary>
        private static string GetMeasureJoins(IEnumerable<MeasureSpecification> measures)
        {
            var sb = new StringBuilder();
            foreach (var measure in measures)
            {
                var join = measure.JoinClause;
                if (!string.IsNullOrEmpty(join))
                    sb.AppendLine(join);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Falls back to 20021001 when MaxDateKey is null: in any mode other than Incremental, or
        /// when the output table has no DateKey values.
        /// </summary>
        private DateKey LastLoaded
        {
            get { return (_lastLoaded ?? (_lastLoaded = MaxDateKey ?? (DateKey)20021001)).Value; }
        }

        /// <summary>
        /// Only incremental mode reads the current maximum DateKey of the output table; a null
        /// maximum yields null.
        /// </summary>
        private DateKey? MaxDateKey
        {
            get
            {
                if (_options.Mode == Options.Modes.Incremental)
                {
                    var maxDateKey = OutputTable.AllRecords.GetMax<int?>("DateKey");
                    if (maxDateKey != null)
                    {
                        var result = maxDateKey;
                        return result == null ? null : (DateKey)result.Value;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Replaces the default Oid conversion; only slices extend the output here, and measures
        /// get no transform step.
        /// </summary>
        protected override void Transform(IDataReader inputReader, TransformReader outputReader)
        {
            foreach (var slice in _spec.Slices)
                slice.ExtendTransform(inputReader, outputReader);
        }

        /// <summary>
        /// Full mode clears the whole table. Any other mode deletes rows with DateKey at or above
        /// LastLoaded, the same bound the extraction uses. If the current maximum is K, rows at K
        /// are deleted and then extracted again.
        /// </summary>
        protected override IDeletableRecords RecordsToDelete
        {
            get
            {
                return _options.Mode == Options.Modes.Full ?
                    OutputTable.AllRecords :
                    OutputTable.Where("DateKey >= ?", (int)LastLoaded);
            }
        }

        public override IEnumerable<ForeignKeySpecification> GetForeignKeys()
        {
            return _spec.ForeignKeys;
        }
    }
}
