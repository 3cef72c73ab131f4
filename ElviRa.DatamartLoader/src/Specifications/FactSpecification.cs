/*
 * Abstract base that describes a fact table named "Fact." plus FactName. Subclasses register
 * slices, measures, joins and foreign keys, mostly through the fluent SliceAdder, MeasureAdder and
 * CalculatedAdder. Slices and measures are checked for duplicate column names separately, and a
 * duplicate throws ArgumentException. Foreign keys are collected alongside slices and point at
 * dimension tables. Query building reads SourceID, Joins and WhereClause, and GetSchema emits
 * slice columns before measure columns. AddCustomSlicesAndMeasures appends configured list slices,
 * numeric measures and boolean slices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
    public abstract class FactSpecification
    {
        /// <summary>
        /// Resolves dimension types or names to their specifications, which supply foreign-key
        /// targets.
        /// </summary>
        private readonly IDimensionRegistry _dimensions;
        private string _description;
        private readonly IList<SliceSpecification> _slices = new List<SliceSpecification>();
        private readonly IList<MeasureSpecification> _measures = new List<MeasureSpecification>();
        private readonly IList<JoinSpecification> _joins = new List<JoinSpecification>();
        private readonly IList<ForeignKeySpecification> _foreignKeys = new List<ForeignKeySpecification>();
        /// <summary>
        /// Filled by CalculatedAdder.From; one updater per From call.
        /// </summary>
        private readonly IList<IUpdate> _calculatedMeasureUpdaters = new List<IUpdate>();
        /// <summary>
        /// Starts as an empty ParameterizedSql through the implicit conversion from string that
        /// this assignment relies on.
        /// </summary>
        private ParameterizedSql _whereClause = "";

        protected FactSpecification(IDimensionRegistry dimensions)
        {
            _dimensions = dimensions;
        }

        public string FactName { get; protected set; }
        /// <summary>
        /// The first entry determines SourceID, so the array must be set and non-empty before
        /// SourceID is read.
        /// </summary>
        public string[] SourceTables { get; protected set; }
        /// <summary>
        /// May stay null; IsOptional treats null as having no optional tables.
        /// </summary>
        public string[] OptionalTables { get; protected set; }
        public string TableName { get { return "Fact." + FactName; } }
        /// <summary>
        /// Unless a subclass sets it, this falls back to the spaced FactName followed by "
        /// Measures".
        /// </summary>
        public string Description { get { return _description ?? FactName.Spaced() + " Measures"; } protected set { _description = value; } }

        public IEnumerable<SliceSpecification> Slices
        {
            get { return _slices; }
        }

        /// <summary>
        /// Matches on column name alone, so any slice whose ColumnName is AssetTypeKey counts,
        /// however it was added.
        /// </summary>
        public bool HasAssetTypeSlice
        {
            get { return _slices.Any(s => s.ColumnName == "AssetTypeKey"); }
        }

        public IEnumerable<MeasureSpecification> Measures { get { return _measures; } }

        public IEnumerable<JoinSpecification> Joins { get { return _joins; } }

        /// <summary>
        /// Each helper adds the slice first. If AddSlice throws on a duplicate name, no foreign key
        /// is recorded.
        /// </summary>
        protected void AddDateSlice()
        {
            var date = new DateSliceSpecification();
            AddSlice(date);
            AddForeignKey(date, "Dim.Date", "DateKey");
        }

        protected void AddAssetTypeSlice(string sourceColumnName)
        {
            var assetType = new AssetTypeSliceSpecification(sourceColumnName);
            AddSlice(assetType);
            AddForeignKey(assetType, "Dim.AssetType", "AssetTypeKey");
        }

        protected void AddAssetStateSlice(string columnName, string sourceColumnName)
        {
            var assetState = new AssetStateSliceSpecification(columnName, sourceColumnName);
            AddSlice(assetState);
            AddForeignKey(assetState, "Dim.AssetState", "AssetStateKey");
        }

        protected SliceAdder Slice(string columnName)
        {
            return new SliceAdder(this, columnName);
        }

        /// <summary>
        /// One of From, FromCustom or FromJoin must be called first. References, IsInPrimaryKey,
        /// Explanation, Description and BackfillSql all act on _slice, which stays null until then.
        /// Calling two source methods adds two slices with the same name, and the second throws.
        /// </summary>
        public class SliceAdder
        {
            readonly string _columnName;
            readonly FactSpecification _fact;
            SliceSpecification _slice;

            public SliceAdder(FactSpecification fact, string columnName)
            {
                _fact = fact;
                _columnName = columnName;
            }

            public SliceAdder From(string sourceColumnName)
            {
                // The value from Prefix(".") is matched against OptionalTables. On a match, the
                // slice also reads a validity column named "Is" plus that value.
                var sourceTableName = sourceColumnName.Prefix(".");
                if(IsOptional(sourceTableName))
                {
                    _slice = new OptionalExtractSliceSpecification(_columnName, sourceColumnName, "Is" + sourceTableName);
                }
                else
                {
                    _slice = new ExtractSliceSpecification(_columnName, sourceColumnName);
                }
                _fact.AddSlice(_slice);
                return this;
            }

            private bool IsOptional(string tableName)
            {
                return _fact.OptionalTables != null && _fact.OptionalTables.Contains(tableName);
            }

            public SliceAdder FromCustom(string attributeDefinition)
            {
                _slice = new CustomRelatedSliceSpecification(_fact, _columnName, attributeDefinition);
                _fact.AddSlice(_slice);
                return this;
            }

            public SliceAdder FromJoin(string sourceColumn, string relatedTableName, string relatedColumnName)
            {
                string sourceTable = sourceColumn.Prefix(".");
                // Adds a join first and then selects relatedColumnName through the join alias.
                // Optionality depends on the source column's table, not the joined table.
                string joinAlias = _fact.JoinAsset(sourceColumn, relatedTableName);
                if(IsOptional(sourceTable))
                {
                    _slice = new OptionalExtractSliceSpecification(_columnName, joinAlias + "." + relatedColumnName, "Is" + sourceTable);
                }
                else
                {
                    _slice = new ExtractSliceSpecification(_columnName, joinAlias + "." + relatedColumnName);
                }

                _fact.AddSlice(_slice);
                return this;
            }


            /// <summary>
            /// Resolves the dimension through the registry and targets its Key column.
            /// </summary>
            public SliceAdder References<Dim>() where Dim : DimensionSpecification
            {
                _fact.AddForeignKey<Dim>(_slice);
                return this;
            }

            public SliceAdder IsInPrimaryKey()
            {
                _slice.IsInPrimaryKey = true;
                return this;
            }

            public SliceAdder Explanation(string explanation)
            {
                _slice.Explanation = explanation;
                return this;
            }

            public SliceAdder Description(string description)
            {
                _slice.Description = description;
                return this;
            }

            public SliceAdder BackfillSql(Func<string, string, string> backfillSqlProvider)
            {
                _slice.CustomBackfillSql = backfillSqlProvider;
                return this;
            }
        }

        /// <summary>
        /// Only other slices are checked, so a measure with the same column name is not detected
        /// here.
        /// </summary>
        private void AddSlice(SliceSpecification slice)
        {
            if(_slices.Any(s => s.ColumnName == slice.ColumnName))
            {
                throw new ArgumentException(string.Format("Column is duplicated: {0}.{1}", TableName, slice.ColumnName));
            }
            _slices.Add(slice);
        }

        private void AddForeignKey<Dim>(SliceSpecification slice) where Dim : DimensionSpecification
        {
            AddForeignKey(slice, _dimensions.GetDimension<Dim>());
        }

        private void AddForeignKey(SliceSpecification slice, DimensionSpecification referencedDimension)
        {
            AddForeignKey(slice.ColumnName, referencedDimension.TableName, referencedDimension.Key.ColumnName);
        }

        private void AddForeignKey(SliceSpecification slice, string referencedTableName, string referencedColumnName)
        {
            AddForeignKey(slice.ColumnName, referencedTableName, referencedColumnName);
        }

        /// <summary>
        /// Every AddForeignKey overload ends here; each key is single-column and starts from this
        /// fact's TableName.
        /// </summary>
        private void AddForeignKey(string sliceColumnName, string referencedTableName, string referencedColumnName)
        {
            _foreignKeys.Add(new ForeignKeySpecification(TableName, new[] { sliceColumnName }, referencedTableName, new[] { referencedColumnName }));
        }

        /// <summary>
        /// From must be called before Explanation, because _field is null until From creates the
        /// measure.
        /// </summary>
        public class MeasureAdder
        {
            readonly FactSpecification _fact;
            readonly string _columnName;
            MeasureSpecification _field;

            public MeasureAdder(FactSpecification factSpecification, string columnName)
            {
                _fact = factSpecification;
                _columnName = columnName;
            }

            public MeasureAdder From(string sourceColumnName)
            {
                _field = new MeasureSpecification(_columnName, sourceColumnName);
                _fact.AddMeasure(_field);
                return this;
            }

            public MeasureAdder Explanation(string explanation)
            {
                _field.Explanation = explanation;
                return this;
            }
        }

        public class CalculatedAdder
        {
            readonly FactSpecification _fact;

            /// <summary>
            /// The measure is registered at construction, so CalculatedMeasure alone adds the
            /// column even without From. From only adds the updater.
            /// </summary>
            public CalculatedAdder(FactSpecification factSpecification, string columnName)
            {
                _fact = factSpecification;
                _fact.AddMeasure(new CalculatedMeasureSpecification(columnName));
            }

            public void From(IUpdate updater)
            {
                _fact._calculatedMeasureUpdaters.Add(updater);
            }
        }

        protected MeasureAdder Measure(string columnName)
        {
            return new MeasureAdder(this, columnName);
        }

        protected CalculatedAdder CalculatedMeasure(string columnName)
        {
            return new CalculatedAdder(this, columnName);
        }

        public IEnumerable<IUpdate> CalculatedMeasureUpdaters { get { return _calculatedMeasureUpdaters; } }


        private void AddMeasure(MeasureSpecification measure)
        {
            if(_measures.Any(m => m.ColumnName == measure.ColumnName))
            {
                throw new ArgumentException(string.Format("Column is duplicated: {0}.{1}", TableName, measure.ColumnName));
            }
            _measures.Add(measure);
        }

        /// <summary>
        /// The alias is fkColumn after WithoutEnding("ID"), wrapped in brackets, and the join
        /// condition is alias.ID = fkColumn. Two columns that give the same alias add two joins
        /// under that same alias.
        /// </summary>
        protected string JoinAsset(string fkColumn, string table)
        {
            string joinAlias = "[" + fkColumn.WithoutEnding("ID") + "]";
            _joins.Add(new JoinSpecification(table, joinAlias, joinAlias + ".ID", fkColumn));
            return joinAlias;
        }

        public bool ContainsSlice(string columnName)
        {
            return _slices.Select(slice => slice.ColumnName).Contains(columnName);
        }

        public bool ContainsMeasure(string columnName)
        {
            return _measures.Select(measure => measure.ColumnName).Contains(columnName);
        }

        /// <summary>
        /// Slice columns come first, in the order they were added, followed by measure columns.
        /// </summary>
        public TableSchema GetSchema()
        {
            var schema = new TableSchema();
            foreach(var slice in Slices)
            {
                schema.Add(slice.GetColumn());
            }
            foreach(var measure in Measures)
            {
                schema.Add(measure.GetColumn());
            }
            return schema;
        }

        public string SourceID
        {
            // For example, SourceTables {"Story"} gives "Story.ID".
            get { return SourceTables[0] + ".ID"; }
        }

        public ParameterizedSql WhereClause
        {
            get { return _whereClause; }
            set { _whereClause = value; }
        }

        public IEnumerable<ForeignKeySpecification> ForeignKeys
        {
            get { return _foreignKeys; }
        }

        public bool ExcludedFromAdHoc { get; private set; }

        protected void AddCustomSlicesAndMeasures(ICustomConfiguration customConfiguration)
        {
            // Looks up configuration by TableName, which includes the "Fact." prefix; the other
            // overload accepts a different key.
            AddCustomSlicesAndMeasures(customConfiguration, TableName);
        }

        protected void AddCustomSlicesAndMeasures(ICustomConfiguration customConfiguration, string factName)
        {
            foreach(var sliceConfig in customConfiguration.CustomListSlices.ForFact(factName))
            {
                var slice = new CustomRelatedSliceSpecification(
                    this
                    , sliceConfig.ColumnName
                    , sliceConfig.AttributeDefinition
                    , sliceConfig.AnalyticsLabel
                    , sliceConfig.AnalyticsDescription
                    , sliceConfig.AssetType
                    );
                // List slices resolve their foreign-key target by dimension name through the
                // registry.
                var referencedDimension = _dimensions.GetDimension(sliceConfig.ReferenceDimension);
                AddSlice(slice);
                AddForeignKey(slice, referencedDimension);
            }

            foreach (var measureConfig in customConfiguration.CustomNumericMeasures.MeasuresForFact(factName))
            {
                var measure = new CustomNumericMeasureSpecification(
                    this
                    , measureConfig.AssetType
                    , measureConfig.AttributeName
                    , measureConfig.AnalyticsLabel
                    , measureConfig.AnalyticsDescription
                    );
                AddMeasure(measure);
            }

            foreach (var configBooleanSlice in customConfiguration.CustomBooleanSlices.SlicesForFact(factName))
            {
                var slice = new CustomBooleanSliceSpecification(
                    this
                    , configBooleanSlice.ColumnName
                    , configBooleanSlice.AttributeDefinition
                    , configBooleanSlice.AnalyticsLabel
                    , configBooleanSlice.AnalyticsDescription
                    , configBooleanSlice.AssetType
                    );
                AddSlice(slice);
                // Unlike list slices, boolean slices take the referenced table and key column
                // straight from configuration, without consulting the registry.
                AddForeignKey(slice, configBooleanSlice.ReferenceDimension, configBooleanSlice.ReferenceDimensionKey);
            }
        }

        /// <summary>
        /// These only set flags, which consumers of the specification read.
        /// </summary>
        protected void ExcludeFromAdHoc()
        {
            ExcludedFromAdHoc = true;
        }

        protected void HideInAdHoc()
        {
            HiddenInAdHoc = true;
        }

        public bool HiddenInAdHoc { get; private set; }
    }
}
