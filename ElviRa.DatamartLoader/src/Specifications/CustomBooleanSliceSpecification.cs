/*
 * Adds a custom boolean attribute to a fact as a 0 or 1 column. It left-joins CustomBoolean on the
 * fact's source ID and attribute definition, and keeps only the row whose audit window contains
 * each source row's LastAuditID. When the slice belongs to one asset type and the fact has an
 * asset-type slice, it can also build backfill SQL that sets nulls to 0 for rows of the applicable
 * asset types.
 */
namespace ElviRa.Morpheus.Specifications
{
    using System.Collections.Generic;
    using System.Data;
    using Sql;
    using Transform;

    public class CustomBooleanSliceSpecification : SliceSpecification
    {
        private readonly FactSpecification _fact;
        private readonly string _attributeDefinition;
        private readonly string _assetType;

        public CustomBooleanSliceSpecification(FactSpecification fact, string columnName, string attributeDefinition, string description, string explanation, string assetType=null)
            : base(columnName, description, explanation)
        {
            _fact = fact;
            _attributeDefinition = attributeDefinition;

            _assetType = assetType;
            
        }

        /// <summary>
        /// A non-null backfill from the base class takes precedence; the asset-type backfill is
        /// only built when the base returns null.
        /// </summary>
        protected override string GetBackfillSql(string tableName, string columnName)
        {
            var result = base.GetBackfillSql(tableName, columnName);
            if (result != null)
                return result;

            // Without an asset type, or without an AssetTypeKey column on the fact, there is
            // nothing to filter on, so no backfill runs.
            if (_assetType == null || !_fact.HasAssetTypeSlice)
                return null;

            // The returned text is inserted directly into the IN list of the update below.
            var types = GetApplicableAssetTypes(_assetType);
            return string.Format(
                @"
				update {0} set {1} = 0
				from Dim.AssetType AT
				where {0}.{1} is null
					and {0}.AssetTypeKey = AT.AssetTypeKey
					and AT.AssetTypeName in ({2})", tableName, columnName, types);
        }

        public override string SelectExpression
        {
            // isnull yields 0 when the left join finds no CustomBoolean row, so the column never
            // comes out null from this select.
            get { return ColumnName + "=isnull(" + TableAlias + ".Value, 0)"; }
        }

        protected string TableAlias
        {
            get
            {
                // For example, ColumnName IsBlockedKey gives the alias _IsBlocked, while IsBlocked
                // gives _IsBlocked too.
                var tableAlias = "_" + ColumnName;
                if (tableAlias.EndsWith("Key"))
                    tableAlias = (tableAlias.Remove(tableAlias.Length - 3));

                return tableAlias;
            }
        }

        public override ParameterizedSql JoinClause
        {
            get
            {
                string columnName = _attributeDefinition;
                string tableAlias = TableAlias;
                // isnull(AuditEnd, 2000000000) stands in for an open AuditEnd, so current rows
                // still pass the LastAuditID < end test.
                return new ParameterizedSql(string.Format("left join CustomBoolean {0} on {0}.AuditBegin<=LastAuditID and LastAuditID<isnull({0}.AuditEnd,2000000000) and {0}.ID={1} and {0}.Definition=?", tableAlias, _fact.SourceID), columnName);
            }
        }

        public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
        {
            
        }
    }
}
