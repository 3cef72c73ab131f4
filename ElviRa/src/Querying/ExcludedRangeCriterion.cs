/*
 * Tests one attribute against the Begin and End of an OperationBasedRangeFilter. It adds two
 * GreaterThanOrEqual terms in an Or group: Begin with a true flag and End with a false one.
 * RangeCriterion uses the opposite flags in an And group.
 */
namespace ElviRa.Querying
{
    public class ExcludedRangeCriterion : Criterion
    {
        private readonly IAttributeDefinition _attribdef;
        private readonly OperationBasedRangeFilter _value;

        public ExcludedRangeCriterion(IAttributeDefinition attribdef, OperationBasedRangeFilter value){
            _attribdef = attribdef;
            _value = value;
        }

        public void Apply(IQuery2 query)
        {
            var filter = query.Filter2.Or();
            // Begin and End are read when Apply runs, so changes made to the range object after
            // construction take effect.
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, true, _attribdef, _value.Begin);
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, false, _attribdef, _value.End);
        }

        public string GenerateToken(IQuery2 query)
        {
            var filter = new QueryFilter2().Or();
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, true, _attribdef, _value.Begin);
            filter.AddOperatorTerm(OpType.GreaterThanOrEqual, false, _attribdef, _value.End);
            return filter.Token;
        }
    }
}
