/*
 * Matches columns that are visible in the global ambit both overall and in the term of at least
 * one given asset type; an empty type list never matches.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.FilterableRepositories;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.ConfigFilters.Specifications {
    public class ColumnIsVisibleSpecification : IMatchA<IColumnManagerColumn> {
        readonly IEnumerable<IAssetType> _types;

        public ColumnIsVisibleSpecification(IEnumerable<IAssetType> types) {
            _types = types;
        }

        public bool IsAMatch(IColumnManagerColumn column) {
            return column.IsVisible(Ambit.Global) && _types.Any(type => {
                var columnTerm = column[type];
                return columnTerm != null && columnTerm.IsVisible(Ambit.Global);
            });
        }
    }
}
