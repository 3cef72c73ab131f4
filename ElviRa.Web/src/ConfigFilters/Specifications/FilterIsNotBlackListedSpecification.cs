/*
 * Matches a column that is filterable overall and for at least one given asset type; an empty type
 * list never matches.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.FilterableRepositories;

namespace ElviRa.Web.ConfigFilters.Specifications {
    public class FilterIsNotBlackListedSpecification : IMatchA<IColumnManagerColumn> {
        readonly IEnumerable<IAssetType> _types;

        public FilterIsNotBlackListedSpecification(IEnumerable<IAssetType> types) {
            _types = types;
        }

        public bool IsAMatch(IColumnManagerColumn item) {
            return item.IsFilterable && _types.Any(item.IsFilterableForType);
        }
    }
}
