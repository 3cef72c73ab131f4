/*
 * Adds one Equal term with a false flag for each attribute definition, all joined in an And group.
 * Apply writes into the query's Filter2. GenerateToken builds the same group on a new QueryFilter2
 * and returns only its token, leaving the query untouched.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Querying {
    public class ExcludeAllCriterion : Criterion {
        private readonly IEnumerable<IAttributeDefinition> _attribdefs;
        private readonly object _value;

        public ExcludeAllCriterion (IEnumerable<IAttributeDefinition> attribdefs, object value) {
            _attribdefs = attribdefs;
            _value = value;
        }

        public void Apply(IQuery2 query) {
            var filter = query.Filter2.And();
            _attribdefs.ForEach(
                def => {
                    filter.AddOperatorTerm(OpType.Equal, false, def, _value);
                }
            );
        }

        public string GenerateToken(IQuery2 query) {
            var filter = new QueryFilter2().And();
            _attribdefs.ForEach(
                def => {
                    filter.AddOperatorTerm(OpType.Equal, false, def, _value);
                }
            );
            return filter.Token;
        }

    }
}
