/*
 * Handles one attribute and one value through the Filter API rather than Filter2. Apply calls
 * Filter.Exclude, and GenerateToken renders a standalone QueryFilter.Term built with a false flag,
 * without touching the query.
 */
using System;

namespace ElviRa.Querying {
    public class ExcludeCriterion : Criterion {
        private readonly IAttributeDefinition _attribdef;
        private readonly Object _value;

        public ExcludeCriterion(IAttributeDefinition attribdef, Object value) {
            _attribdef = attribdef;
            _value = value;
        }

        public void Apply(IQuery2 query) {
            query.Filter.Exclude(_attribdef, _value);
        }

        public string GenerateToken(IQuery2 query) {
            QueryFilter.Term criterion = new QueryFilter.Term(_attribdef, false, _value);
            return criterion.Token;
        }
    }
}
