namespace ElviRa.Morpheus.Specifications
{
    /// <summary>
    /// Adds a custom numeric attribute of one asset type to a fact as a measure, selecting the
    /// Value column of a CustomNumeric join whose alias is the asset type and attribute name run
    /// together.
    /// </summary>
    public class CustomNumericMeasureSpecification : MeasureSpecification
    {
        private readonly FactSpecification _fact;
        private readonly string AssetType;
        private readonly string AttributeName;

        public CustomNumericMeasureSpecification(FactSpecification fact, string assetType, string attributeName, string description, string explanation)
            : base(attributeName, assetType + attributeName + ".Value", description, explanation)
        {
            _fact = fact;
            AssetType = assetType;
            AttributeName = attributeName;
        }

        public override string JoinClause
        {
            get
            {
                string tableAlias = AssetType + AttributeName;
                // The definition is written as a SQL literal, so each single quote is doubled; for
                // example O'Brien.Cost becomes O''Brien.Cost.
                string fullName = (AssetType + "." + AttributeName).Replace("'", "''");
                // The row whose audit window contains each source row's LastAuditID is joined;
                // isnull stands in a large bound when AuditEnd is null.
                return string.Format("left join CustomNumeric {0} on {0}.Definition='{2}' and {0}.AuditBegin<=LastAuditID and LastAuditID<isnull({0}.AuditEnd,2000000000) and {0}.ID={1}", tableAlias, _fact.SourceID, fullName);
            }
        }
    }
}
