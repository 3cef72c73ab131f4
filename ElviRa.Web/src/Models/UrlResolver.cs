/*
 * Builds the URL strings the web layer links to: asset detail, summary, hover and show pages,
 * search and detail templates, gadget, entity, widget and conversation pages, API endpoints,
 * permalinks and tracking links. Overloads that take an oid token build an Oid through the oid
 * builder and pass it to the Oid overload. Most MVC links take their controller name from the
 * asset naming service and are produced by the URL helper's Action. Detail links check OKR types
 * first, then the fixed set of types with Summary pages, and send every other type to the legacy
 * resolver. Gadget, entity, widget and conversation links go through the context manager before
 * being turned into strings. The dependencies are set once in the constructor and never
 * reassigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Licensing;
using ElviRa.Model;
using ElviRa.Security;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Feed;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Tools;
using ElviRa.Web.Util;
using ElviRa.Utility.Extensions;
using ElviRa.Web;

namespace ElviRa.Web.Models
{
    /// <summary>
    /// Builds links to asset pages, hovers, permalinks, gadgets, search, APIs and tracking.
    /// </summary>
    public class UrlResolver : IUrlResolver
    {
        /// <summary>
        /// Handles detail links for types outside the supported set, and also answers
        /// SupportsDetail for them.
        /// </summary>
        private readonly ILegacyDetailPageUrlResolver _detailPageResolver;
        private readonly IAssetPermalinkResolver _permalink;
        private readonly IAssetIconService _iconService;
        private readonly IOidBuilder _oidBuilder;
        private readonly IUrlHelper _mvcUrlHelper;
        private readonly IAssetNamingService _assetNamingService;
        /// <summary>
        /// Appends the current context to a V1Url; this has to happen before ToString, or the
        /// string lacks the context parameters.
        /// </summary>
        private readonly IContextManager _contextManager;
        /// <summary>
        /// Used only to find the logged-in member for the tracking link.
        /// </summary>
        private readonly IServices _services;
        
        /// <summary>
        /// Asset types given MVC Summary pages; any other type falls back to the legacy detail
        /// resolver.
        /// </summary>
        private static readonly ICollection<string> SupportedAssetTypeTokens = new HashSet<string> {
            "Bundle", "ChangeSet", "Defect", "Environment", "Epic",
            "Goal", "Idea", "IdeaUser", "Issue", "Member",
            "RegressionSuite", "RegressionPlan", "RegressionTest",
            "Request", "Retrospective", "Schedule",
            "Scope", "ScopeLabel",
            "Story", "Task", "Team", "Test", "TestSet", "Theme",
            "Timebox", "MemberLabel", "BuildProject",
            "BuildRun", "Expression", "TeamRoom", "PlanningRoom",
            "StrategicTheme", "Delivery", "Milestone", "Release",
            "OkrObjective", "KeyResult"
	    };

        /// <summary>
        /// Stores the dependencies without null checks, so a missing one fails only when a method
        /// that uses it runs.
        /// </summary>
        public UrlResolver(ILegacyDetailPageUrlResolver detailPageResolver, IAssetPermalinkResolver permalink, IAssetIconService iconService,
            IOidBuilder oidBuilder, IUrlHelper mvcUrlHelper, IAssetNamingService assetNamingService,
            IContextManager contextManager, IServices services)
        {
            _detailPageResolver = detailPageResolver;
            _mvcUrlHelper = mvcUrlHelper;
            _assetNamingService = assetNamingService;
            _contextManager = contextManager;
            _services = services;

            _permalink = permalink;
            _iconService = iconService;
            _oidBuilder = oidBuilder;
        }

        public bool SupportsDetail(string assetType)
        {
            // The set is checked first, so the legacy resolver is only asked about types outside
            // it. The set uses the default string comparer, which is case-sensitive: "Story"
            // matches but "story" does not.
            return SupportedAssetTypeTokens.Contains(assetType) ||
                _detailPageResolver.Supports(assetType);
        }

        /// <summary>
        /// False for a null or null-valued oid, before the token is read.
        /// </summary>
        public bool SupportsDetail(Oid oid)
        {
            return oid != null && !oid.IsNull && SupportsDetail(oid.AssetType.Token);
        }

        public string DetailPath(string oidToken) {
            // No null or empty check on the token here; the Oid overload handles a null-valued
            // oid.
            return DetailPath(_oidBuilder.BuildOidWith(oidToken));
        }

        private static bool IsOkrAssetType(Oid oid)
        {
            // Compares the token exactly. OkrSession is matched here although the supported set
            // does not list it.
            return oid.AssetType.Token == "OkrObjective"
                || oid.AssetType.Token == "KeyResult"
                || oid.AssetType.Token == "OkrSession";
        }

        /// <summary>
        /// Order matters: null check, then OKR types go to the rooms page (these checks run before
        /// the supported set, which also holds the OKR types), then the set, then legacy.
        /// </summary>
        public string DetailPath(Oid oid) {
            if (oid == null || oid.IsNull) {
                return "";
            }

            if (IsOkrAssetType(oid))
            {
                // OkrSession is routed here even though it is not in the supported set.
                return new V1Url($"~/Rooms2.mvc/asset/{oid.Token}").ToString();
            }

            // A "Story" oid goes to the Summary action on the controller named by the naming
            // service, with oidToken set. A type absent from the set goes to the legacy resolver's
            // URL instead.
            return !SupportedAssetTypeTokens.Contains(oid.AssetType.Token) ? _detailPageResolver.GetUrl(oid)
                : GetAssetSummaryUrl(oid);
        }

        public string SearchPathTemplate(IAssetType assetType) {
            var name = _assetNamingService.AssetName(assetType);
            // Placeholders in braces are left for the client to fill in.
            return _mvcUrlHelper.Action("Advanced", "Search", new { tagName = "{tagName}", assetType = name });
        }

        public string DetailPathTemplate(IAssetType assetType) {
            var name = _assetNamingService.AssetName(assetType);
            // Always builds a Summary route, so the filled-in template matches DetailPath only for
            // types in the supported set that are not OKR types.
            return _mvcUrlHelper.Action("Summary", name, new { oidToken = "{oidToken}" });
        }

        public string HoverPath(string oidToken) {
            return HoverPath(_oidBuilder.BuildOidWith(oidToken));
        }

        public string HoverPathTemplate(IAssetType assetType) {
            var name = _assetNamingService.AssetName(assetType);
            // Uses the same lowercase "hover" action that HoverPath(Oid) builds for a concrete
            // oid.
            return _mvcUrlHelper.Action("hover", name, new { oidToken = "{oidToken}" });
        }

        public string GetAssetSummaryUrl(Oid oid) {
            return GetAssetUrl(oid, "Summary");
        }

        public string GetAssetActionUrl(string oidToken, string actionName)
        {
            // Only the controller comes from the token. No route values are passed, so the oid
            // itself is not part of the URL.
            var name = _assetNamingService.AssetNameFrom(_oidBuilder.BuildOidWith(oidToken));
            return _mvcUrlHelper.Action(actionName, name);
        }

        public string GetAssetShowUrl(Oid oid) {
            var name = _assetNamingService.AssetNameFrom(oid);
            // Passes the oid's Key as route value "Key", not the full token as the other asset
            // links do.
            return _mvcUrlHelper.Action("Show", name, new { oid.Key });
        }

        public string GetAssetShowUrl(string oidToken) {
            return GetAssetShowUrl(_oidBuilder.BuildOidWith(oidToken));
        }

        public string GetAssetUrl(Oid oid, string actionName) {
            var name = _assetNamingService.AssetNameFrom(oid);
            // No null check here. DetailPath rules out null oids before it calls
            // GetAssetSummaryUrl.
            return _mvcUrlHelper.Action(actionName, name, new { oidToken = oid.Token });
        }

        public string GetAssetUrl(string oidToken, string actionName) {
            return GetAssetUrl(_oidBuilder.BuildOidWith(oidToken), actionName);
        }
        public string GetAssetSummaryUrl(string oidToken) {
            return GetAssetSummaryUrl(_oidBuilder.BuildOidWith(oidToken));
        }

        public string NotificationFeedPath(NotificationFeedType feedType) {
            // The URL is built by the static feed handler for the current user, not from any state
            // of this class.
            return NotificationFeedHandler.GetFeedURLForCurrentUser(feedType);
        }

        public string GadgetPath(string gadgetPath) {
            // The path is passed as the "configuration" property, which becomes a "configuration"
            // entry in the dictionary passed to the gadget link.
            return GadgetPath(new { configuration = gadgetPath });
        }

        public string GadgetPath(object args) {
            // Each gadget URL gets the current context parameters appended before it is rendered.
            var v1Url = UIHandler.GadgetHref(Extenstions.AsDictionary(args));
            _contextManager.AddContext(v1Url);
            return v1Url.ToString();
        }

        public string EntityPath(string id) {
            // The anonymous object { id } becomes a one-entry dictionary keyed "id".
            return EntityPath(Extenstions.AsDictionary(new {id}));
        }

        public string EntityPath(object parms) {
            // Like GadgetPath, the handler builds the URL and the context is added before it
            // becomes a string.
            var v1Url = EntityHandler.EntityHref(Extenstions.AsDictionary(parms));
            _contextManager.AddContext(v1Url);
            return v1Url.ToString();
        }

        public string HoverPath(Oid oid) {
            // Returns an empty string for a null-valued oid; a null reference throws.
            return oid.IsNull ? "" : _mvcUrlHelper.Action("hover", _assetNamingService.AssetNameFrom(oid), new { oidToken = oid.Token });
        }

        public string Permalink(string oidToken) {
            return Permalink(_oidBuilder.BuildOidWith(oidToken));
        }

        public string Permalink(Oid oid) {
            // Empty string for a null-valued oid rather than a broken link.
            return oid.IsNull ? "" : _permalink.GetUrl(oid);
        }

        public string PagePath(string pageId) {
            return PermaLinkHelper.GetURL(pageId);
        }

        public string DefaultPage() {
            // Resolves "~" against the application's virtual root, giving a rooted path and not a
            // full URL.
            return System.Web.VirtualPathUtility.ToAbsolute("~/Default.aspx");
        }

        public string WebApi(string routeName, object routeValues) {
            // Builds a Web API URL from the named route and the given route values.
            return _mvcUrlHelper.HttpRouteUrl(routeName, routeValues);
        }

        public string TagSearchApi(string field) {
            var result = new V1Url("~/api/tags/command/search");
            // The field parameter is added only when given.
            if (field != null)
                result.SetParameter("field", field);
            return result.ToString();
        }

        public string V1Query()
        {
            return System.Web.VirtualPathUtility.ToAbsolute("~/query.v1");
        }

        public string V1Rest()
        {
            return System.Web.VirtualPathUtility.ToAbsolute("~/rest-1.v1/Data");
        }

        public string WidgetPage(string widgetPath) {

            // The URL has no explicit path, so only the page parameter and the context are set on
            // it.
            var url = new V1Url();
            url.SetParameter("page", widgetPath);
            _contextManager.AddContext(url);
            return url.ToString();
        }

        /// <summary>
        /// Every option property becomes a query parameter; a null property value throws on
        /// ToString.
        /// </summary>
        public string Conversations(object options = null) {
            var url = new V1Url();
            // Set before the options loop, and options are added in the order the dictionary
            // yields them.
            url.SetParameter("menu", "Conversations");
            if (options != null) {
                var dict = options.AsDictionary();
                foreach (var key in dict.Keys) {
                    url.SetParameter(key.ToString(), dict[key].ToString());
                }
            }
            // Context is added last, after the menu and option parameters.
            _contextManager.AddContext(url);
            return url.ToString();
        }

        public string BlockingIssuesPath(string oidToken)
        {
            // The token is passed through as the oidToken route value without being built into an
            // Oid.
            return _mvcUrlHelper.Action("BlockingIssues", "BlockingIssue", new { oidToken });
        }

        public string MvcAction(string action, string controller, object routeData = null) {
            return _mvcUrlHelper.Action(action, controller, routeData);
        }

        public string MvcAction<TController>(System.Linq.Expressions.Expression<Action<TController>> action) {
            // The action and controller come from the expression, so the link follows renames of
            // the controller method.
            return _mvcUrlHelper.Action(action);
        }

        public string MvcDefaultAction(string controller) {
            return _mvcUrlHelper.DefaultAction(controller);
        }

        public string ExpressAboutPath(string oidToken)
        {
            var oid = _oidBuilder.BuildOidWith(oidToken);
            var name = _assetNamingService.AssetNameFrom(oid);
            // aboutDialog is not part of the Summary route shown elsewhere here, so MVC adds it as
            // a query-string value, for example ...?aboutDialog=True.
            return _mvcUrlHelper.Action("Summary", name, new { oidToken = oid.Token, aboutDialog = true });
        }

        /// <summary>
        /// Tracking link tagged with edition, build, trial status and the user's default role.
        /// </summary>
        public V1Url UtmUrl(string baseurl, string campaign)
        {
            var result = new V1Url(baseurl);
            // Lowercased with the invariant culture, so the value does not change with the server
            // locale.
            result.SetParameter("edition", LicensingSettings.Edition.ToString().ToLowerInvariant());
            result.SetParameter("build", Helper.VersionMajorMinor);
            result.SetParameter("utm_source", "v1instance");
            result.SetParameter("utm_medium", "link");
            // A missing campaign is sent as "None".
            result.SetParameter("utm_campaign", campaign ?? "None");
            // Trial licences are sent as "Trial", all others as "Paid".
            result.SetParameter("subscription", LicensingSettings.Current.IsTrial ? "Trial" : "Paid");
            // Anonymous users get "None"; otherwise the role is looked up by the member key, which
            // must fit in an int.
            var privilege = _services.LoggedIn == Oid.Null ? "None" : Locator.Resolve<IMemberAccountTracker>().DefaultRoleName((int)_services.LoggedIn.Key);
            result.SetParameter("privilege", privilege);
            // Returns the V1Url itself rather than a string, so callers can set more parameters
            // before rendering it.
            return result;
        }

        public string ContextualCommunitySiteUrl(string cid)
        {
            var url = new V1Url("https://docs.vendor.example/csh");
            // The cid is sent unchanged as the "context" query parameter.
            url.SetParameter("context", cid);
            // Returns the absolute URI, not an app-relative path.
            return url.FullUri.AbsoluteUri;
        }
    }
}
