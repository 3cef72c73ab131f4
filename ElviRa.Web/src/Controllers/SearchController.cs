/*
 * Serves the search pages. Advanced builds the full search view from a request model, and Deleted
 * and Tagged reuse it with fixed arguments. Search runs a limited quick search and returns its
 * results as JSON or as an HTML partial. Advanced renders the results grid through a
 * SearchViewRenderer taken from the service locator, then hands the grid, the tabs and the show
 * flags to the view in ViewData. Search turns each pick into an AssetLink through GetAssetLink,
 * and every link shares one SearchHelper built from the HTML-encoded query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Localization;
using ElviRa.Search;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Controllers
{
    public class SearchController : IceNineController
    {
        private readonly ISearchService _searchService;
        private readonly ISearchTabBuilder _tabBuilder;
        private readonly IUserSettingsService _userSettingsService;
        private readonly ILocalizerResolver _localizer;

        /// <summary>
        /// Dependencies arrive through the constructor and are held read-only. The renderer in
        /// Advanced is the one service resolved from the locator instead.
        /// </summary>
        public SearchController(ISearchService searchService, ISearchTabBuilder tabBuilder, IUserSettingsService userSettingsService, ILocalizerResolver localizer)
        {
            _searchService = searchService;
            _tabBuilder = tabBuilder;
            _userSettingsService = userSettingsService;
            _localizer = localizer;
        }

        /// <summary>
        /// Access is gated by the named feature. The request model always asks for newest first.
        /// Results display only when q has non-whitespace text; otherwise the localized no-results
        /// text stands in.
        /// </summary>
        [EnsureNamedFeatureAuthorized("AdvancedSearch")]
        public ViewResult Advanced(string q, SearchRequestAssetType assetFacet, SearchRequestShow showOptions, string tag = null)
        {
            var resolver = Locator.Resolve<SearchViewRenderer>();

            var searchViewModel = new SearchViewModel
                               {
                                   SearchRequestViewModel = new SearchRequestViewModel
                                                         {
                                                             SearchText = q,
                                                             NewestFirst = true,
                                                             ShowItems = showOptions,
                                                             Type = assetFacet,
                                                             Tag = tag
                                                         },
                                   SearchResultsViewModel = new SearchResultsViewModel
                                                         {
                                                             DisplayResults = !String.IsNullOrWhiteSpace(q),
                                                             DoNotDisplayResultsText = _localizer.Resolve("Title'No Results To Display")
                                                         }
                               };

            var renderedControl = resolver.Build(searchViewModel);

            var vr = View("advanced");
            vr.ViewData["resultsGrid"] = renderedControl;
            vr.ViewData["query"] = q;
            vr.ViewData["tabs"] = _tabBuilder.GetTabs(assetFacet);
            vr.ViewData["assetFacet"] = assetFacet.ToString();

            // Each show option goes to the view as its own boolean from Has, so the view never has
            // to test the combined value.
            var shownItems = searchViewModel.SearchRequestViewModel.ShowItems;
            vr.ViewData["showOpen"] = shownItems.Has(SearchRequestShow.Open);
            vr.ViewData["showClosed"] = shownItems.Has(SearchRequestShow.Closed);
            vr.ViewData["showDeleted"] = shownItems.Has(SearchRequestShow.Deleted);
            return vr;
        }

        public ActionResult Deleted(string q = "")
        {
            // An empty query, which is also the default, becomes the wildcard "*" so the deleted
            // list shows results at once. Any other text is searched as given across all asset
            // types.
            return Advanced(q == string.Empty ? "*" : q, SearchRequestAssetType.AllItems, SearchRequestShow.Deleted);
        }

        public ActionResult Tagged(string tag)
        {
            // Always searches open items of every type with the wildcard, narrowed only by the
            // tag.
            return Advanced("*", SearchRequestAssetType.AllItems, SearchRequestShow.Open, tag);
        }

        public ActionResult Search(string q, string accept)
        {
            q = q.Trim();

            // The trimmed query is searched with a limit argument of 5, and the same trimmed text
            // is returned as SearchTerm.
            var counts = _searchService.SearchWithLimits(q, 5);
            var assetPicks = counts.Picks;
            var assetLinks = new List<AssetLink>();
            // The helper receives the HTML-encoded query, so input such as <b> reaches it as
            // &lt;b&gt;.
            var searchHelper = new SearchHelper(HttpUtility.HtmlEncode(q));
            assetPicks.ForEach(pick => assetLinks.Add(GetAssetLink(pick, searchHelper)));

            // Links without an OID token are dropped before grouping by asset type. Because of
            // this, a type can appear in AssetTypeTokens yet have no entry in the link dictionary.
            var results = new QuickSearchResults
            {
                AssetTypeTokens = counts.AssetTypes,
                AssetLinksByAssetTypeToken = assetLinks.Where(link => link.OidToken.HasValue() && link.OidToken.IsNotNull()).GroupBy(link => link.AssetType).ToDictionary(group => group.Key, group => (IEnumerable<AssetLink>)group.ToList()),
                AssetCountByType = counts.TotalAssetCountByType,
                SearchTerm = q.Trim()
            };

            //based on the request, return JSON or a html partial template rendering
            return accept.HasValue() && accept.Contains("html") ? View(results) : Json(results, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// TeamRoom and PlanningRoom picks become a RoomLink built from the OID passed through
        /// Helper.ToOid. Every other type keeps the raw OID in a plain AssetLink. AssetState is
        /// stored both as its raw value and, cast to the AssetState enum, as AssetStateCategory.
        /// </summary>
        private AssetLink GetAssetLink(AssetPick pick, SearchHelper searchHelper)
        {
            var assetLink = pick.AssetType == "TeamRoom" || pick.AssetType == "PlanningRoom" ? new RoomLink(Helper.ToOid(pick.Oid)) : new AssetLink(pick.Oid);
            assetLink.AssetType = pick.AssetType;
            assetLink.Value = pick.Name;
            assetLink.Number = pick.Number;
            assetLink.AssetType = pick.AssetType;
            assetLink.Description = pick.Description;
            assetLink.IsClosed = pick.IsClosed;
            assetLink.ImageOid = pick.ImageOid;
            assetLink.IconColorName = pick.ColorName;
            assetLink.AssetState = pick.AssetState;
            assetLink.AssetStateCategory = (AssetState)pick.AssetState;
            assetLink.SearchHelper = searchHelper;
            return assetLink;
        }
    }
}
