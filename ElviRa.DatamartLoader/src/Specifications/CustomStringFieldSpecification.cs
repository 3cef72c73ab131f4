namespace ElviRa.Morpheus.Specifications
{
    using System.Data;
    using Sql;
    using Transform;
    using Utility;

    /// <summary>
    /// Adds a custom text attribute of a dimension as a nullable string column of up to 4000
    /// characters. It reuses the string field behaviour of its base, pointed at the Value column of
    /// a CustomText join aliased Name plus Text, and puts that join in front of the base class's
    /// own join text. Prefix optionally replaces the base column-name prefix.
    /// </summary>
    internal class CustomStringFieldSpecification : StringFieldSpecification
    {
        private readonly string _token;
        private string _prefix;

        public CustomStringFieldSpecification(DimensionSpecification dimension, string name, string attributeDefinition, string description, string explanation)
            : base(dimension, name, name + "Text.Value", description, explanation)
        {
            _token = attributeDefinition;
        }

        public override Column GetColumn()
        {
            return new NullableColumn(ColumnName, SqlDbType.NVarChar, 4000)
                       {
                           Description = _description ?? Name.Spaced(),
                           Explanation = _explanation,
                           ExcludedFromAdHoc = ExcludedFromAdHoc,
                       };
        }

        public override ParameterizedSql JoinClause
        {
            // The CustomText join comes first, so the base expression can read the alias it
            // defines.
            get { return CustomJoinClause + base.JoinClause; }
        }

        public override ParameterizedSql JoinAtClause(Moment moment)
        {
            return CustomJoinAtClause(moment) + base.JoinClause;
        }

        protected ParameterizedSql CustomJoinClause
        {
            // Only the current row, with a null AuditEnd, is joined, and the attribute definition
            // is bound to the ? placeholder.
            get { return new ParameterizedSql(string.Format("left join CustomText {0} on {0}.ID={1} and {0}.Definition=? and {0}.AuditEnd is null", Name + "Text", Dimension.SourceID), _token); }
        }

        protected ParameterizedSql CustomJoinAtClause(Moment moment)
        {
            // Matches the text row whose audit window contains moment.Id, with a null AuditEnd
            // treated as open.
            return new ParameterizedSql(string.Format("left join CustomText {0} on {0}.ID={1} and {0}.Definition=? and {0}.[AuditBegin]<={2} and ({0}.[AuditEnd] is null or {2}<{0}.[AuditEnd])", Name + "Text", Dimension.SourceID, moment.Id), _token);
        }

        protected override string ColumnNamePrefix
        {
            get { return _prefix ?? base.ColumnNamePrefix; }
        }

        public CustomStringFieldSpecification Prefix(string prefix)
        {
            _prefix = prefix;
            return this;
        }
    }
}
