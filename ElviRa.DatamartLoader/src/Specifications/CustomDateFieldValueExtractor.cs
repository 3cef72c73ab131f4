namespace ElviRa.Morpheus.Specifications
{
    using Configuration;
    using Sql;

    /// <summary>
    /// Builds the select expression and CustomDate join for one custom date slice, and hands each
    /// out only once, so the fields that share it do not repeat them in the query.
    /// </summary>
    internal class CustomDateFieldValueExtractor
    {
        public readonly string ColumnAlias;
        private string _selectExpresion;
        private readonly string _tableAlias;
        private ParameterizedSql _joinClause;

        public CustomDateFieldValueExtractor(DimensionSpecification dimension, CustomDateSlice slice)
        {
            // The alias is the slice name; every field reading this value must use it.
            ColumnAlias = slice.SliceName;

            _tableAlias = slice.SliceName;
            _selectExpresion = ColumnAlias + "=" + _tableAlias + ".Value";
            _joinClause = BuildJoinClause(_tableAlias, dimension.SourceID, slice.AttributeDefinition);
        }

        public string SelectExpression
        {
            get
            {
                // Returns the stored expression and then clears it, so a second reader gets null.
                var expression = _selectExpresion;
                _selectExpresion = null;
                return expression;
            }
        }

        public ParameterizedSql JoinClause
        {
            get
            {
                // Once the clause has been handed out it is empty, and that empty clause is
                // returned unchanged.
                if (string.IsNullOrEmpty(_joinClause.Code))
                    return _joinClause;

                // Adds the AuditEnd is null filter so that only the current CustomDate row joins.
                var joinClause = _joinClause + string.Format("and {0}.AuditEnd is null", _tableAlias);
                // Resetting to an empty clause is how later callers learn that the join has
                // already been emitted.
                _joinClause = "";
                return joinClause;
            }
        }

        private static ParameterizedSql BuildJoinClause(string tableAlias, string sourceId, string attributeDefinition)
        {
            // The attribute definition is bound to the ? placeholder rather than written into the
            // SQL text.
            return new ParameterizedSql(string.Format("left join CustomDate {0} on {0}.ID={1} and {0}.Definition=?",
                tableAlias, sourceId), attributeDefinition);
        }

        public ParameterizedSql JoinAtClause(Moment moment)
        {
            if (string.IsNullOrEmpty(_joinClause.Code))
                return _joinClause;

            // Selects the row valid at the moment: AuditBegin <= moment.Id < AuditEnd, with a null
            // AuditEnd counting as open.
            var joinClause = _joinClause + string.Format("and {0}.[AuditBegin]<={1} and ({0}.[AuditEnd] is null or {1}<{0}.[AuditEnd])",
                                     _tableAlias, moment.Id);
            // Clears the clause just as JoinClause does, so the current join and the join at a
            // moment together add only one CustomDate join.
            _joinClause = "";
            return joinClause;
        }
    }
}
