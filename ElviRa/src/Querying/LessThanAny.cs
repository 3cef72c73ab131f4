/*
 * Adds GreaterThanOrEqual terms with a true flag, one per attribute definition, inside an Or
 * group. IncludeDateCriterion uses it for its End bound. Apply writes to the query's Filter2.
 * GenerateToken fills a fresh QueryFilter2 instead and returns its token, leaving the query
 * unchanged.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Querying
{
    public class LessThanAny : Criterion
    {
        private readonly IEnumerable<IAttributeDefinition> _definitions;
        private readonly object _value;

        public LessThanAny(IEnumerable<IAttributeDefinition> definitions, object value) {
            _definitions = definitions;
            _value = value;
        }

        public void Apply(IQuery2 query)
        {
            var filter = query.Filter2.Or();
            _definitions.ForEach(def => { filter.AddOperatorTerm(OpType.GreaterThanOrEqual, true, def, _value); });
        }

        public string GenerateToken(IQuery2 query)
        {
            var filter = new QueryFilter2().Or();
            _definitions.ForEach(def => { filter.AddOperatorTerm(OpType.GreaterThanOrEqual, true, def, _value); });
            return filter.Token;
        }
    }
}
