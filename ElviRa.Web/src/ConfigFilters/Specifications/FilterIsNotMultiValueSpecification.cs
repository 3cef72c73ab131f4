/*
 * Matches when some given asset type has a term on the column whose definitions are non-empty and
 * none of them is multi-value.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.FilterableRepositories;

namespace ElviRa.Web.ConfigFilters.Specifications {
    public class FilterIsNotMultiValueSpecification : IMatchA<IColumnManagerColumn> {
        readonly IEnumerable<IAssetType> _types;

        public FilterIsNotMultiValueSpecification(IEnumerable<IAssetType> types) {
            _types = types;
        }

        public bool IsAMatch(IColumnManagerColumn column) {
            return _types.Any(type => {
                var term = column[type];
                if (term == null) { return false; }
                var selection = term[type];
                // The Any check guards against an empty selection, for which All alone would be
                // true.
                return selection.Any() && selection.All(def => !def.IsMultivalue);
            });
        }
    }
}
