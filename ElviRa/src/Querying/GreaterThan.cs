/*
 * Adds one LessThanOrEqual term with a true flag for one attribute and value to the query's
 * Filter2. GenerateToken asks that same filter for the token of an identical term, so what Apply
 * adds and what GenerateToken renders match.
 */
namespace ElviRa.Querying
{
    public class GreaterThan : Criterion
    {
        private readonly IAttributeDefinition _definition;
        private readonly object _value;

        public GreaterThan(IAttributeDefinition definition, object value) {
            _definition = definition;
            _value = value;
        }

        public void Apply(IQuery2 query)
        {
            query.Filter2.AddOperatorTerm(OpType.LessThanOrEqual, true, _definition, _value);
        }

        public string GenerateToken(IQuery2 query)
        {
            return query.Filter2.GenerateOperatorTermToken(OpType.LessThanOrEqual, true, _definition, _value);
        }
    }
}
