/*
 * Adds GreaterThanOrEqual terms with a false flag, one per attribute definition, inside an Or
 * group. IncludeDateCriterion uses it for its Begin bound. GenerateToken builds the same group on
 * a fresh QueryFilter2 and returns its token. With no definitions, Apply still creates the Or
 * group, but it stays empty.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Querying
{
    public class GreaterThanOrEqualToAny : Criterion
    {
        private readonly IEnumerable<IAttributeDefinition> _definitions;
        private readonly object _value;

        public GreaterThanOrEqualToAny(IEnumerable<IAttributeDefinition> definitions, object value) {
            _definitions = definitions;
            _value = value;
        }

        public void Apply(IQuery2 query)
        {
            var filter = query.Filter2.Or();
            _definitions.ForEach(def => { filter.AddOperatorTerm(OpType.GreaterThanOrEqual, false, def, _value); });
        }

        public string GenerateToken(IQuery2 query)
        {
            var filter = new QueryFilter2().Or();
            _definitions.ForEach(def => { filter.AddOperatorTerm(OpType.GreaterThanOrEqual, false, def, _value); });
            return filter.Token;
        }
    }
}
