namespace ElviRa.Morpheus.Specifications
{
    using System.Data;
    using Sql;
    using Transform;
    using Utility;

    /// <summary>
    /// Adds a custom numeric attribute of a dimension as a nullable real column. It joins
    /// CustomNumeric on the attribute definition and the dimension's source ID, taking either the
    /// current row or the row valid at a given moment, and selects its Value under ColumnName under
    /// an alias equal to Name. Prefix optionally replaces the base column-name prefix.
    /// </summary>
    public class CustomNumericFieldSpecification : FieldSpecification
    {
        private readonly string TableAlias;
        private readonly string _token;
        private readonly string _description;
        private readonly string _explanation;
        private string _prefix;

        public CustomNumericFieldSpecification(DimensionSpecification dimension, string name, string attributeDefinition, string description, string explanation)
            : base(dimension, name)
        {
            // The table alias is fixed at construction from Name, so each numeric field of a
            // dimension needs a distinct name to avoid clashing joins.
            TableAlias = Name;
            _token = attributeDefinition;
            _description = description;
            _explanation = explanation;
        }

        public override Column GetColumn()
        {
            return new NullableColumn(ColumnName, SqlDbType.Real)
                       {
                           Description = _description ?? Name.Spaced(),
                           Explanation = _explanation,
                           ExcludedFromAdHoc = ExcludedFromAdHoc,
                       };
        }

        public override string SelectExpression
        {
            // A missing CustomNumeric row leaves the value null, which the nullable column allows.
            get { return ColumnName + "=" + TableAlias + ".Value"; }
        }

        public override ParameterizedSql JoinClause
        {
            // Only the row with a null AuditEnd matches, which is the current value; the attribute
            // definition is bound to the ? placeholder.
            get { return new ParameterizedSql(string.Format("left join CustomNumeric {0} on {0}.Definition=? and {0}.AuditEnd is null and {0}.ID={1}", TableAlias, _dimension.SourceID), _token); }
        }

        public override ParameterizedSql JoinAtClause(Moment moment)
        {
            // Matches the row whose audit window contains moment.Id, with a null AuditEnd treated
            // as open.
            return new ParameterizedSql(string.Format("left join CustomNumeric {0} on {0}.Definition=? and {0}.ID={1} and {0}.[AuditBegin]<={2} and ({0}.[AuditEnd] is null or {2}<{0}.[AuditEnd])", TableAlias, _dimension.SourceID, moment.Id), _token);
        }

        protected override string ColumnNamePrefix
        {
            get { return _prefix ?? base.ColumnNamePrefix; }
        }

        public CustomNumericFieldSpecification Prefix(string prefix)
        {
            _prefix = prefix;
            return this;
        }
    }
}
