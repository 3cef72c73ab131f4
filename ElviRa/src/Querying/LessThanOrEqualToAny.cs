/*
 * Takes a single attribute definition and adds one LessThanOrEqual term with a false flag to the
 * query's Filter2, exactly as LessThanOrEqualTo does. GenerateToken asks that filter for the
 * matching token.
 */
namespace ElviRa.Querying
{
    public class LessThanOrEqualToAny : Criterion
    {
        private readonly IAttributeDefinition _definition;
        private readonly object _value;

        public LessThanOrEqualToAny(IAttributeDefinition definition, object value) {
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
