/*
 * Builds the search page tabs. The visibility service enumerates every SearchRequestAssetType
 * value and keeps AllItems, plus each value whose same-named asset type is visible in the global
 * ambit. The builder turns the visible values into MenuTab objects with a localized label and a
 * flag for the selected type.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Models;

namespace ElviRa.Web {
    public class SearchTabVisibiltyService : ISearchTabVisibiltyService {
        private readonly IVisibility<IAssetType> _visibility;
        private readonly IMetaModel _meta;

        public SearchTabVisibiltyService(IVisibility<IAssetType> visibility, IMetaModel meta) {
            _visibility = visibility;
            _meta = meta;
        }

        public IEnumerable<SearchRequestAssetType> VisibleSearchRequestAssetTypes {
            get { return AllSearchTabTypes.Where(IsVisible); }
        }

        private static IEnumerable<SearchRequestAssetType> AllSearchTabTypes {
            get { return System.Enum.GetValues(typeof(SearchRequestAssetType)).Cast<SearchRequestAssetType>(); }
        }

        private bool IsVisible(SearchRequestAssetType srat) {
            // Each enum name other than AllItems must name an asset type in the meta model,
            // because it is looked up through srat.ToString().
            return srat == SearchRequestAssetType.AllItems || _visibility.IsVisible(_meta.GetAssetType(srat.ToString()), Ambit.Global);
        }
    }

    public class SearchTabBuilder : ISearchTabBuilder {
        private readonly ILocalizer _localizer;
        private IList<MenuTab> _list;
        private readonly ISearchTabVisibiltyService _tabVisibiltyService;

        public SearchTabBuilder(ILocalizer localizer, ISearchTabVisibiltyService tabVisibiltyService) {
            _localizer = localizer;
            _tabVisibiltyService = tabVisibiltyService;
        }
        /// <summary>
        /// The list is built on the first call and cached in _list. Later calls return it
        /// unchanged, even with a different selected value, so the Selected flags keep reflecting
        /// the first call.
        /// </summary>
        public IEnumerable<MenuTab> GetTabs(SearchRequestAssetType selected) {
            return _list ??
            (_list =
             _tabVisibiltyService.VisibleSearchRequestAssetTypes.Select(
                 type => new MenuTab {Label = _localizer.Resolve("Title'SearchTab'" + type), Selected = type == selected, Type = type.ToString()}).ToList()
            );
        }
    }
}
