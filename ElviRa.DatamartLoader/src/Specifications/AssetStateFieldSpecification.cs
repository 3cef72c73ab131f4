/*
 * Defines a dimension field that stores an asset state's name instead of its numeric oid. The SQL
 * select puts the configurable source column under a private alias. During transform,
 * ExtendTransform reads that alias and maps it through a lookup on Dim.AssetState from
 * AssetStateOid to AssetStateName, writing the result under ColumnName. The not-applicable and
 * blank placeholders are strings, and the blank one can be replaced.
 */
using System;
using System.Data;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications
{
    public class AssetStateFieldSpecification : FieldSpecification
    {
        public AssetStateFieldSpecification(DimensionSpecification dimension, string name) : base(dimension, name)
        { }

        public override Column GetColumn()
        {
            // The column holds the looked-up name, so it is a nullable VarChar(20) rather than an
            // integer column.
            return new NullableColumn(ColumnName, SqlDbType.VarChar, 20) { Description = "State" };
        }

        /// <summary>
        /// Defaults to AssetState, and SourceColumn can replace it. SelectExpression reads it on
        /// every access, so a change applies to selects built afterwards.
        /// </summary>
        private string _sourceColumn = "AssetState";

        public override string SelectExpression
        {
            get
            { 
                // This logic prevents duplicate columns for scopes (which has a Name and AssetState)
                return String.Format("{0}={1}", AssetStateAlias, _sourceColumn);
            }
        }

        /// <summary>
        /// SelectExpression writes this alias and ExtendTransform reads it back by name, so both
        /// must use the same value.
        /// </summary>
        protected string AssetStateAlias
        {
            get { return "_AssetState"; }
        }

        public override void ExtendTransform(IDataReader inputReader, Transform.TransformReader outputReader)
        {
            var getAssetState = inputReader.ByteGetter(AssetStateAlias);
            // The lookup is obtained once per ExtendTransform call, and the lambda below reuses it
            // for every row.
            var lookupAssetStateName = Lookups.GetLookupFrom<int, string>("Dim.AssetState", "AssetStateOid", "AssetStateName");
            outputReader.Extend(ColumnName, () =>
            {
                var assetState = getAssetState();
                return lookupAssetStateName(assetState);
            });
        }

        /// <summary>
        /// Fluent setter that returns this so it can be chained after construction.
        /// </summary>
        public AssetStateFieldSpecification SourceColumn(string sourceColumn)
        {
            _sourceColumn = sourceColumn;
            return this;
        }

        public override object GetNotApplicableValue()
        {
            return "N/A";
        }

        /// <summary>
        /// Typed as object so SetBlankValue can replace the default "(None)" with any value.
        /// </summary>
        private object _blankValue = "(None)";
        public override object GetBlankValue()
        {
            return _blankValue;
        }

        public void SetBlankValue(object value)
        {
            _blankValue = value;
        }
    }
}
