namespace ElviRa.Morpheus.Specifications
{
    using System.Data;
    using Sql;
    using Transform;
    using Utility;

    /// <summary>
    /// Adds a custom relation of a fact as a dimension key column. It left-joins CustomRelation on
    /// the fact's source ID and attribute definition within the audit window around LastAuditID,
    /// and selects the related ForeignID under a private alias. The transform then converts that
    /// nullable ID into a key through DimensionKeyFieldSpecification.GetKey. When the slice belongs
    /// to one asset type, its backfill SQL sets null keys to -1 for rows of the applicable asset
    /// types.
    /// </summary>
    public class CustomRelatedSliceSpecification : SliceSpecification
    {
        private readonly FactSpecification _fact;
        private readonly string _attributeDefinition;
        private readonly string _assetType;

        public CustomRelatedSliceSpecification(FactSpecification fact, string columnName, string attributeDefinition, string description, string explanation, string assetType=null)
            : base(columnName, description, explanation)
        {
            _fact = fact;
            _attributeDefinition = attributeDefinition;
            _assetType = assetType;
        }

        /// <summary>
        /// This shorter constructor leaves description, explanation and asset type null, so no
        /// asset-type backfill is built.
        /// </summary>
        public CustomRelatedSliceSpecification(FactSpecification fact, string columnName, string attributeDefinition)
            : this(fact, columnName, attributeDefinition, null, null)
        {
            
        }

        protected override string GetBackfillSql(string tableName, string columnName)
        {
            // A non-null backfill from the base class takes precedence.
            var result = base.GetBackfillSql(tableName, columnName);
            if (result != null)
                return result;

            // The update needs the fact's AssetTypeKey column, so nothing is produced when the
            // fact has no asset-type slice.
            if (_assetType == null || !_fact.HasAssetTypeSlice)
                return null;

            var types = GetApplicableAssetTypes(_assetType);
            return string.Format(
                @"
				update {0} set {1} = -1
				from Dim.AssetType AT
				where {0}.{1} is null
					and {0}.AssetTypeKey = AT.AssetTypeKey
					and AT.AssetTypeName in ({2})", tableName, columnName, types);
        }

        public override string SelectExpression
        {
            get { return SelectAlias + "=" + TableAlias + ".ForeignID"; }
        }

        public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
        {
            // Reads the ID as int? because a missing relation row leaves ForeignID null after the
            // left join.
            var relationId = inputReader.ValueGetter<int?>(SelectAlias);

            outputReader.Extend<int>(ColumnName, () => DimensionKeyFieldSpecification.GetKey(relationId()));
        }

        protected string SelectAlias
        {
            get { return "_OidFor" + ColumnName; }
        }

        protected string TableAlias
        {
            // For example, ColumnName OwnerKey gives the table alias _Owner.
            get { return "_" + ColumnName.WithoutEnding("Key"); }
        }

        public override ParameterizedSql JoinClause
        {
            get
            {
                string primaryID = _fact.SourceID;
                string attributeDefinition = _attributeDefinition;
                // PrimaryID is matched to the fact's source ID, and the attribute definition is
                // bound to the ? placeholder.
                return new ParameterizedSql(string.Format("left join CustomRelation {0} on {0}.AuditBegin<=LastAuditID and LastAuditID<isnull({0}.AuditEnd,2000000000) and {0}.PrimaryID={1} and {0}.Definition=?", TableAlias, primaryID), attributeDefinition);
            }
        }
    }
}
