/*
 * Adds one LessThanOrEqual term with a false flag for one attribute and value to the query's
 * Filter2. GenerateToken asks that same filter for the token of the matching term.
 */
namespace ElviRa.Querying
{
    public class LessThanOrEqualTo : Criterion
    {
        private readonly IAttributeDefinition _definition;
        private readonly object _value;

        public LessThanOrEqualTo(IAttributeDefinition definition, object value) {
            _definition = definition;
            _value = value;
        }

        public void Apply(IQuery2 query)
        {
            query.Filter2.AddOperatorTerm(OpType.LessThanOrEqual, false, _definition, _value);
        }

        public string GenerateToken(IQuery2 query)
        {
            return query.Filter2.GenerateOperatorTermToken(OpType.LessThanOrEqual, false, _definition, _value);
        }
    }
}
