/*
 * Handles panel posts that change a user's filters. Set first saves the value through the filter
 * resolver named by resolverKey. It then reads the query and filter settings at the given profile
 * paths and applies the value through MyFilterService, returning the key, the value and the
 * resulting state. ClearDynamicFilter removes a named company filter applicator from the query
 * settings.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Controllers
{
    public class MyFilterController : IceNineController
    {
        private readonly UserProfile _userProfile;
        /// <summary>
        /// Locator.Resolve runs only at the first Value access inside Set, after the action's
        /// attributes have run, and not when the controller is constructed.
        /// </summary>
        private readonly System.Lazy<IFilterMeta> _filterMeta;

        public MyFilterController(UserProfile userProfile)
        {
            _userProfile = userProfile;
            _filterMeta = new System.Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
        }

        [HttpPost, EstablishRoomContext, EstablishFilterMetaContext("PanelId")]
        public ActionResult Set(string resolverKey, string value, string queryPath, string filterPath)
        {
            // The resolver saves the value before the settings are updated, so both hold the same
            // value once Apply runs.
            var resolver = _filterMeta.Value.GetResolver(resolverKey);
            resolver.SaveValue(value);
            var querySettings = _userProfile[queryPath].As<IQuerySettings>();
            var filterSettings = _userProfile[filterPath].As<IFilterSettings>();
            var state = MyFilterService.Apply(value, querySettings, filterSettings);

            return Json(new { resolverKey, value, state });
        }

        [HttpPost, EstablishRoomContext, EstablishFilterMetaContext("PanelId")]
        public ActionResult ClearDynamicFilter(string queryPath, string filterName)
        {
            var querySettings = _userProfile[queryPath].As<IQuerySettings>();

            // Returns an empty result; the client gets no updated state from this call.
            querySettings.CompanyFilterApplicators.Clear(filterName);
            
             return new System.Web.Mvc.EmptyResult();
        }
    }
}
