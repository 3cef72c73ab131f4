/*
 * Includes one value for one attribute through query.Filter.Include rather than Filter2.
 * GenerateToken builds a standalone QueryFilter.Term with a true flag and returns its Token2.
 * QueryRunnerExtensions.Includes creates these with a coerced value.
 */
using System;

namespace ElviRa.Querying {
    public class IncludeCriterion : Criterion {
        private readonly IAttributeDefinition _attribdef;
        private readonly Object _value;

        public IncludeCriterion(IAttributeDefinition attribdef, Object value) {
            _attribdef = attribdef;
            _value = value;
        }

        public void Apply(IQuery2 query) {
            query.Filter.Include(_attribdef, _value);
        }

        public string GenerateToken(IQuery2 query) {
            QueryFilter.Term criterion = new QueryFilter.Term(_attribdef, true, _value);
            return criterion.Token2;
        }
    }
}
