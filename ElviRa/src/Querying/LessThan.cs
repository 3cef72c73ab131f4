/*
 * Adds one GreaterThanOrEqual term with a true flag for one attribute and value to the query's
 * Filter2. GenerateToken asks that filter for the token of the identical term.
 */
namespace ElviRa.Querying
{
    public class LessThan : Criterion
    {
        private readonly IAttributeDefinition _definition;
        private readonly object _value;

        public LessThan(IAttributeDefinition definition, object value) {
            _definition = definition;
            _value = value;
        }

        public void Apply(IQuery2 query)
        {
            query.Filter2.AddOperatorTerm(OpType.GreaterThanOrEqual, true, _definition, _value);
        }

        public string GenerateToken(IQuery2 query)
        {
            return query.Filter2.GenerateOperatorTermToken(OpType.GreaterThanOrEqual, true, _definition, _value);
        }
    }
}
