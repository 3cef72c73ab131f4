/*
 * Bounds several attributes by a range by delegating to two criteria. The Begin bound goes through
 * GreaterThanOrEqualToAny and the End bound through LessThanAny, and each adds its own Or group to
 * the query.
 */
using System.Collections.Generic;

namespace ElviRa.Querying
{
    public class IncludeDateCriterion : Criterion {
        private readonly IEnumerable<IAttributeDefinition> _attribdefs;
        private readonly OperationBasedRangeFilter _value;

        public IncludeDateCriterion(IEnumerable<IAttributeDefinition> attribdefs, OperationBasedRangeFilter value){
            _attribdefs =  attribdefs;
            _value = value;
        }

        public void Apply(IQuery2 query) {
            new GreaterThanOrEqualToAny(_attribdefs, _value.Begin).Apply(query);
            new LessThanAny(_attribdefs, _value.End).Apply(query);
        }

        public string GenerateToken(IQuery2 query) {
            // The two tokens are joined with ";" in the same begin-then-end order that Apply uses.
            return new GreaterThanOrEqualToAny(_attribdefs, _value.Begin).GenerateToken(query) + ";" +
                   new LessThanAny(_attribdefs, _value.End).GenerateToken(query);
        }
    }
}
