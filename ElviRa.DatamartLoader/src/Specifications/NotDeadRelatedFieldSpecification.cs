namespace ElviRa.Morpheus.Specifications
{
    using Sql;

    /// <summary>
    /// Links a dimension to a related dimension's row through an ID expression, joining the related
    /// source table only while that row's AssetState is below 192. With a current join it uses the
    /// table's _Now form, and at a moment it uses the base table within the audit window. The ID of
    /// the joined row serves as the source column.
    /// </summary>
    public class NotDeadRelatedFieldSpecification : RelatedFieldSpecificationBase
    {
        private readonly string _attributeDefinition;

        public NotDeadRelatedFieldSpecification(DimensionSpecification dimension, string name, string attributeDefinition, FieldSpecification relatedField, string description, string explanation)
            : base(dimension, name, relatedField, description, explanation)
        {
            _attributeDefinition = attributeDefinition;
        }

        public override ParameterizedSql JoinClause
        {
            // The attribute definition is written into the SQL as the expression the related ID
            // must equal, not bound as a parameter.
            get { return (ParameterizedSql) string.Format("left join {0} {1} on {1}.ID={2} and {1}.AssetState<192", _relatedField.Dimension.SourceTables[0] + "_Now", TableAlias, _attributeDefinition); }
        }

        public override ParameterizedSql JoinAtClause(Moment moment)
        {
            // The base table, rather than _Now, is used here, so rows from earlier audit versions
            // can match moment.Id.
            return (ParameterizedSql) string.Format("left join {0} {1} on {1}.ID={2} and {1}.AssetState<192 and {1}.[AuditBegin]<={3} and ({1}.[AuditEnd] is null or {3}<{1}.[AuditEnd])",
                _relatedField.Dimension.SourceTables[0], TableAlias, _attributeDefinition, moment.Id);
        }

        protected string TableAlias
        {
            get { return _name; }
        }

        protected override string SourceColumnName
        {
            // After the left join, this ID is null when no live related row matched.
            get { return TableAlias + ".ID"; }
        }
    }
}
