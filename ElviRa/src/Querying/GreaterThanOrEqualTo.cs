/*
 * Adds one GreaterThanOrEqual term with a false flag for one attribute and value to the query's
 * Filter2, and GenerateToken gets the token for the same term from that filter. The value is
 * stored as given, with no coercion.
 */
namespace ElviRa.Querying
{
    public class GreaterThanOrEqualTo : Criterion
    {
        private readonly IAttributeDefinition _definition;
        private readonly object _value;

        public GreaterThanOrEqualTo(IAttributeDefinition definition, object value) {
            _definition = definition;
            _value = value;
        }

        public void Apply(IQuery2 query)
        {
            query.Filter2.AddOperatorTerm(OpType.GreaterThanOrEqual, false, _definition, _value);
        }

        public string GenerateToken(IQuery2 query)
        {
            return query.Filter2.GenerateOperatorTermToken(OpType.GreaterThanOrEqual, false, _definition, _value);
        }
    }
}
