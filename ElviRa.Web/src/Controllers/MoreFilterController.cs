/*
 * Reads and writes the extra ("more") filters of a room panel. Get asks the service for the filter
 * controls under a key and renders them with the panel id in ViewData. Set applies each posted
 * key/values selection in turn.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    public class MoreFilterController : IceNineController
    {
        private readonly IMoreFilterService _moreFilterService;

        public MoreFilterController(IMoreFilterService moreFilterService)
        {
            _moreFilterService = moreFilterService;
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult Get(string key, string panelId)
        {
            IEnumerable<IFilterControl> filterControls = _moreFilterService.GetFilterControls(key);
            var viewModel = new MoreFiltersViewModel { FilterControls = filterControls };
            ViewData["panelId"] = panelId;

            return View("more-filters", viewModel);
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult Set(IEnumerable<MoreFiltersSelection> filters)
        {
            // If nothing binds to filters, the value is null. That case is treated as nothing to
            // apply, and the action still returns an empty result.
            if (filters != null)
            {
                foreach (MoreFiltersSelection selection in filters)
                    _moreFilterService.Apply(selection.Key, selection.Values);
            }
            return new EmptyResult();
        }
    }
}
