/*
 * Links a path's user-profile query settings to the filter controls shown for that path. Filter
 * values are saved through resolvers from the filter meta. That meta is fetched from the service
 * locator only on first use.
 */
namespace ElviRa.Web.Models {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ElviRa.Web.Filters;
    using Web.Settings;
    using ElviRa.Web.DomainServices;

    public class MoreFilterService : IMoreFilterService {
        private readonly IScriptSite _scriptSite;
        private readonly Lazy<IFilterMeta> _filterMeta;

        public IFilterMeta FilterMeta {
            get { return _filterMeta.Value; }
        }
        
        public MoreFilterService(IScriptSite scriptSite) {
            _scriptSite = scriptSite;
            // The Lazy wrapper delays the locator lookup until FilterMeta is first read, not when
            // the service is constructed.
            _filterMeta = new Lazy<IFilterMeta>(ServiceLocator.Locator.Resolve<IFilterMeta>);
        }

        public IEnumerable<IFilterControl> GetFilterControls(string path) {
            return GetVisibleFilterItems(path).Select(item => item.GetControl(_scriptSite));
        }

        public void Apply(string key, IEnumerable<string> values) {
            var resolver = this.FilterMeta.GetResolver(key);

            // Null or empty values reset the filter. Otherwise they are saved as one comma-joined
            // string, for example ["a","b"] becomes "a,b".
            if(values == null || !values.Any()) {
                resolver.ResetValue();
            }

            else {
                resolver.SaveValue(string.Join(",", values));
            }
        }

        public IEnumerable<IFilterItem> GetVisibleFilterItems(string path) {
            var profile = Global.CurrentUserProfile[path];
            // The profile for this path decides which custom and "more" filter items are returned.
            return QuerySettingsBuilder.EnsureVisibleCustomAndMoreApplicators(profile.As<IQuerySettings>());
        }
    }
}
