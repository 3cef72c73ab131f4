namespace ElviRa.Querying
{
    public class RangeCriterion : Criterion
    {
        private readonly IAttributeDefinition _attribdef;
        private readonly OperationBasedRangeFilter _value;

        public RangeCriterion(IAttributeDefinition attribdef, OperationBasedRangeFilter value){
            _attribdef = attribdef;
            _value = value;
        }

        /// <summary>
        /// Keeps values in [Begin, End): the first term is value &gt;= Begin, the second is the
        /// negated form, value &lt; End.
        /// </summary>
        public void Apply(IQuery2 query)
        {
            var filter = query.Filter2.And();
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, false, _attribdef, _value.Begin);
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, true, _attribdef, _value.End);
        }

        /// <summary>
        /// Same two terms as Apply, built on a fresh filter so the query is not changed.
        /// </summary>
        public string GenerateToken(IQuery2 query)
        {
            var filter = new QueryFilter2().And();
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, false, _attribdef, _value.Begin);
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, true, _attribdef, _value.End);
            return filter.Token;
        }
    }
}
