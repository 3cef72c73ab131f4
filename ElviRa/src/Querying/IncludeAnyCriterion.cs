/*
 * Adds an Equal term with a true flag for each attribute definition, joined in an Or group. This
 * mirrors ExcludeAllCriterion's And group of false-flag terms. Apply writes into the query's
 * Filter2. GenerateToken builds the group on a new QueryFilter2 and returns its token, leaving the
 * query alone.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Querying {
    public class IncludeAnyCriterion : Criterion {
        private readonly IEnumerable<IAttributeDefinition> _attribdefs;
        private readonly object _value;

        public IncludeAnyCriterion(IEnumerable<IAttributeDefinition> attribdefs, object value) {
            _attribdefs = attribdefs;
            _value = value;
        }

        public void Apply(IQuery2 query) {
            var filter = query.Filter2.Or();
            _attribdefs.ForEach(
                def => {
                    filter.AddOperatorTerm(OpType.Equal, true, def, _value);
                }
            );
        }

        public string GenerateToken(IQuery2 query) {
            var filter = new QueryFilter2().Or();
            _attribdefs.ForEach(
                def => {
                    filter.AddOperatorTerm(OpType.Equal, true, def, _value);
                }
            );
            return filter.Token;
        }
    }
}
