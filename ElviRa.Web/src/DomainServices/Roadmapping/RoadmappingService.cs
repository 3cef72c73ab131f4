/*
 * Turns roadmap and team-forecast state into the anonymous objects, URL maps and field rules that
 * a client board reads, and carries out the edits that board sends back: inline epic creation,
 * drag ranking, scope date changes, saved views and published roadmaps. Most reads go through
 * IRoadmappingData or ITimelineDataFactory for roadmaps and through ITeamForecastData for team
 * forecasts, then are combined with permission checks, milestones and legends into one payload.
 * Filter keys in that payload take one of two forms, chosen by whether a panelId is given. Saved
 * views pair a Roadmap asset with a copy of the filter values stored under that asset's token.
 * Dirty checks compare the current filters against that stored copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using static ElviRa.Services;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.DomainServices.Milestones;
using ElviRa.Web.DomainServices.Scopes;
using ElviRa.Web.DomainServices.Timeline;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Config;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Models.RoadMapping;
using ElviRa.Web.Services;
namespace ElviRa.Web.DomainServices.Roadmapping
{
    public class RoadmappingService : IRoadmappingService
    {
        private readonly ISecurityProvider _security;
        private readonly IServices _services;
        private readonly ElviRa.Meta.IMetaModel _metaModel;
        private readonly IScopeService _scopeService;
        private readonly IRoadmappingData _roadmappingData;
        private readonly IMilestoneService _milestoneService;
        private readonly IMappedLocalizationsBuilder _localizationsBuilder;
        private readonly ITimelineDataFactory _timelineDataFactory;
        private readonly IPublicationService _publicationService;
        private readonly IContextManager _contextManager;
        private readonly IUrlResolver _urlResolver;
        private readonly IEndowObjects _endowmentService;
        private readonly ILocalizer _localizer;
        private readonly ISavedRoadmapFilterService _savedRoadmapFilterService;
        /// <summary>
        /// Created with a lazy wrapper so the locator lookup runs on first use of FilterMeta, not
        /// during construction.
        /// </summary>
        private readonly Lazy<IFilterMeta> _filterMeta;
        private readonly IHelpPathService _helpPathService;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IUrlContext _urlContext;
        private readonly ITeamForecastData _teamForecastData;

        public RoadmappingService(IServices services, ElviRa.Meta.IMetaModel metaModel, IScopeService scopeService, IRoadmappingData roadmappingData, IMilestoneService milestoneService, 
            IMappedLocalizationsBuilder localizationsBuilder, ITimelineDataFactory timelineDataFactory, IPublicationService publicationService, IContextManager contextManager,
            IUrlResolver urlResolver, IEndowObjects endowmentService, ILocalizer localizer, ISavedRoadmapFilterService savedRoadmapFilterService, IHelpPathService helpPathService, 
            ISecurityProvider security, IUserSettingsService userSettingsService, IUrlContext urlContext, ITeamForecastData teamForecastData)
        {
            _services = services;
            _metaModel = metaModel;
            _scopeService = scopeService;
            _roadmappingData = roadmappingData;
            _milestoneService = milestoneService;
            _localizationsBuilder = localizationsBuilder;
            _timelineDataFactory = timelineDataFactory;
            _publicationService = publicationService;
            _contextManager = contextManager;
            _urlResolver = urlResolver;
            _endowmentService = endowmentService;
            _localizer = localizer;
            _savedRoadmapFilterService = savedRoadmapFilterService;
            _helpPathService = helpPathService;
            _security = security;
            _userSettingsService = userSettingsService;
            _urlContext = urlContext;
            _teamForecastData = teamForecastData;
            // Locator.Resolve is passed as a method group, so the Lazy calls it once on first
            // Value and caches the result for this service's lifetime.
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
        }

        protected IFilterMeta FilterMeta => _filterMeta.Value;

        /// <summary>
        /// Gives the client the localized text for the two velocity labels, shaped by the
        /// localizations builder into the form the client state expects.
        /// </summary>
        public object GetLocalizationStateAtom()
        {
            var keys = new[]
            {
                "Timeline'Velocity'StoryEstimate",
                "Timeline'Velocity'Swag"
            };
            return _localizationsBuilder.GetStateAtomShape(keys);
        }

        /// <summary>
        /// Picks the filter-resolver root from whether the filter meta has a context, not from a
        /// panelId. A set context gives the PlanningRoom root and no context gives the
        /// WorkitemPlanning root.
        /// </summary>
        private string GetResolverPrefix()
        {
            if (FilterMeta.Context != null)
            {
                return "PlanningRoom/Roadmapping/Filter/";
            }
            return "Planning/WorkitemPlanning/Roadmapping/Filter/";
        }

        /// <summary>
        /// Builds a published view model from the serialized roadmap, stores it as a new
        /// PublishedRoadmap publication tied to roadmapOid, then reads the stored item back. The
        /// name fills both the name and title arguments of Save.
        /// </summary>
        public RoadmappingPublication SavePublishedRoadmap(string name, string roadmapping, string roadmapOid)
        {
            var modelInput = new PublishedRoadmappingViewModelInput
            {
                Roadmapping = roadmapping
            };

            // The endowment service supplies the model builder for the input. Build turns the
            // roadmapping string into the view model that is persisted.
            var viewModel = _endowmentService.Endow(modelInput)
                .With<IBuildAViewModel<PublishedRoadmappingViewModel>>().Build();

            var publicationId = _publicationService.Save(viewModel, name, PublicationType.PublishedRoadmap, name,
                roadmapOid);
            // Reads the item back by the new id's Oid so that the caller gets the stored
            // publication rather than only its id.
            var item = _publicationService.GetPublishedItem(publicationId.Oid);
            return new RoadmappingPublication(publicationId, item);
        }

        /// <summary>
        /// Works like SavePublishedRoadmap, but overwrites the publication identified by
        /// publicationGuid instead of creating one.
        /// </summary>
        public RoadmappingPublication UpdatePublishedRoadmap(Guid publicationGuid, string name, string roadmapping, string roadmapOid)
        {
            var modelInput = new PublishedRoadmappingViewModelInput
            {
                Roadmapping = roadmapping
            };

            var viewModel = _endowmentService.Endow(modelInput)
                .With<IBuildAViewModel<PublishedRoadmappingViewModel>>().Build();

            var publicationId = _publicationService.Update(viewModel, publicationGuid, PublicationType.PublishedRoadmap, name, roadmapOid);
            var item = _publicationService.GetPublishedItem(publicationId.Oid);
            return new RoadmappingPublication(publicationId, item);
        }

        public void RemovePublishedRoadmaps(List<string> publishedItems)
        {
            _publicationService.DeletePublishedItems(publishedItems);
        }

        public StandaloneActionItemRenderer GetAddEpicButton()
        {
            // The button opens the add-epic lightbox gadget in a context modal. Labels come from
            // the localizer.
            return new StandaloneActionItemRenderer(new EpicAddAction("contextmodal:/Gadgets/ProductPlanning/Roadmapping/AddEpicInLightbox"), _localizer);
        }

        public BucketConfiguration GetBucketConfiguration()
        {
            return _roadmappingData.GetBucketConfiguration();
        }

        /// <summary>
        /// Ranks epics by their position in the Epics enumeration, starting at zero. Keys E1, E2,
        /// E3 enumerated in that order give ranks 0, 1 and 2. The client uses these ranks to order
        /// cards.
        /// </summary>
        static private Dictionary<string, IndexedEpic> GetEpicOrderingFromTrackedEpicsAndScopes(RoadmappingViewModel trackedEpicsAndScopes)
        {
            var epicRank = new Dictionary<string, IndexedEpic>();

            var index = 0;
            foreach (var epicNode in trackedEpicsAndScopes.Epics)
            {
                // Dictionary.Add throws if a key repeats, so each epic key must appear once in
                // Epics.
                epicRank.Add(epicNode.Key, new IndexedEpic { OidToken = epicNode.Key, Rank = index++});
            }

            return epicRank;
        }

        /// <summary>
        /// Builds the epic colour legend in ColorByRelationOrder order. Each epic gives one entry,
        /// and Distinct then drops entries that ColorByInfo equality treats as the same, keeping
        /// the first one met.
        /// </summary>
        private IEnumerable<ColorByInfo> GetColorLegend(IEnumerable<RoadmappingEpicModel> justTheData)
        {
            var legend = from item in justTheData.OrderBy(item => item.ColorByRelationOrder)
                         let name = item.ColorByRelationName
                         let cssColor = item.ColorName
                         select new ColorByInfo
                         {
                             // A blank relation name is shown as the localized "None". A blank
                             // colour becomes the CSS class "bg color-none".
                             Name = string.IsNullOrWhiteSpace(name)
                                 ? _localizer.Resolve("None")
                                 : name,
                             CssClass = "bg color-" + (string.IsNullOrWhiteSpace(cssColor) ? "none" : cssColor)
                         };

            return legend.Distinct();
        }

        /// <summary>
        /// Works like GetColorLegend for milestones, ordered by CategoryRank. Here a blank colour
        /// falls back to "bg color-plum" instead of "none".
        /// </summary>
        private IEnumerable<ColorByInfo> GetMilestoneCategoryColorLegend(IEnumerable<MilestoneModel> milestones)
        {
            var legend = from item in milestones.OrderBy(item => item.CategoryRank)
                         let name = item.Category
                         let cssColor = item.ColorName
                         select new ColorByInfo
                         {
                             Name = string.IsNullOrWhiteSpace(name)
                                 ? _localizer.Resolve("None")
                                 : name,
                             CssClass = "bg color-" + (string.IsNullOrWhiteSpace(cssColor) ? "plum" : cssColor)
                         };

            return legend.Distinct();
        }

        /// <summary>
        /// Resolves url against BaseApplicationUrl using System.Uri rules, so a path starting with
        /// "/" replaces the base path while a relative path is appended to it.
        /// </summary>
        private string ToAbsoluteURL(string url)
        {
            return new Uri(_urlContext.BaseApplicationUrl, url).AbsoluteUri;
        }

        /// <summary>
        /// Maps client endpoint keys to server URLs. An empty or whitespace panelId selects the
        /// ProductPlanning gadget paths, and any other value selects the PlanningRoom paths.
        /// panelId is also passed as a route value, so the same board can address its own panel's
        /// filters.
        /// </summary>
        public Dictionary<string, string> GetUrls(string panelId)
        {
            string prefix = string.IsNullOrWhiteSpace(panelId) ? "//Gadgets/ProductPlanning/Roadmapping/" : "//Gadgets/PlanningRoom/Roadmapping/";
            // The published-view URLs are made absolute, presumably because they are shared
            // outside the app. The two modal entries embed the default scope token and an escaped
            // modal config after the "contextmodal:" scheme.
            var urls = new Dictionary<string, string>
                           {
                               { "roadmapping/timeline/retrieve/epics", _urlResolver.MvcAction("GetTimeLine", "Timeline", new { timelineVariant = "Epic", panelId }) },
                               { "roadmapping/timeline/retrieve/graph", _urlResolver.MvcAction("RefreshTimelineGraphData", "Roadmapping") },
                               { "portfolioItemHelpLink", _helpPathService.HelpUrl("menu=RoadmappingPage") },
                               { "roadmapping/board/update/rank", _urlResolver.MvcAction("UpdateRank", "Roadmapping") },
                               { "roadmapping/scopedates",  _urlResolver.MvcAction("ScopeDates", "Roadmapping") },
                               { "roadmapping/board/retrieve/epics", _urlResolver.MvcAction("RefreshRoadmapData", "Roadmapping", new { panelId }) },
                               { "roadmapping/gadget/mini", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = prefix + "MiniFilterPanel", panelId }) },
                               { "roadmapping/gadget/namedRoadmap", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = prefix + "NamedRoadmapFilter", panelId }) },
                               { "roadmapping/gadget/filter", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = prefix + "FilterPanel", panelId }) },
                               { "roadmapping/bucketConfiguration/setFilterValues", _urlResolver.MvcAction("MultiSet", "Filter", new { panelId }) },
                               { "roadmapping/gadget/add",  _urlResolver.MvcAction("AddEpicButton", "Roadmapping") },
                               { "roadmapping/addInlineEpic",  _urlResolver.MvcAction("AddInlineEpic", "Roadmapping", new { panelId, isTeamForecastView = false }) },
                               { "roadmapping/addInlineMilestone",  _urlResolver.MvcAction("AddInlineMilestone", "Roadmapping", new { panelId}) },
                               { "roadmapping/publish", _urlResolver.MvcAction("Publish", "Roadmapping", new { panelId }) },
                               { "roadmapping/updatePublishedRoadmap", _urlResolver.MvcAction("UpdatePublishedRoadmap", "Roadmapping", new { panelId }) },
                               { "roadmapping/publish/delete", _urlResolver.MvcAction("RemovePublishedRoadmaps", "Roadmapping") },
                               { "roadmapping/publish/view", ToAbsoluteURL(_urlResolver.MvcDefaultAction("Published")) },
                               { "roadmapping/publish/view/revision", ToAbsoluteURL(_urlResolver.MvcAction("Revision", "Published")) },
                               { "roadmapping/filter/view/set", _urlResolver.MvcAction("Set", "Filter", new { panelId } ) },
                               { "roadmapping/save", _urlResolver.MvcAction("SaveView", "Roadmapping", new { panelId }) },
                               { "roadmapping/update", _urlResolver.MvcAction("UpdateView", "Roadmapping", new { panelId }) },
                               { "roadmapping/applySavedView", _urlResolver.MvcAction("ApplySavedView", "Roadmapping", new { panelId }) },
                               { "roadmapping/resetFilters", _urlResolver.MvcAction("ResetFilters", "Roadmapping", new { panelId }) },
                               { "roadmapping/deleteView", _urlResolver.MvcAction("DeleteView", "Roadmapping", new { panelId }) },
                               { "roadmapping/modal/milestone/add",
                                 "contextmodal:Gadgets/AddNewAsset/DropDown/Controls/AddMilestone?oid=" + _contextManager.DefaultScope?.ToString() +
                                 "&config=" + Uri.EscapeDataString(DetailGadget.GetModalConfig("Link'Add New Milestone", "milestone", _localizer, false)) },
                               { "roadmapping/modal/epic/add",
                                 "contextmodal:/Gadgets/ProductPlanning/Roadmapping/AddEpicInLightbox?oid=" + _contextManager.DefaultScope?.ToString() +
                                 "&config=" + Uri.EscapeDataString(DetailGadget.GetModalConfig("Title'Epic", "epic", _localizer, false)) },
                           };
            return urls;
        }

        /// <summary>
        /// Team-forecast version of GetUrls. It uses a fixed TeamForecast gadget prefix, sends no
        /// panelId, and its AddInlineEpic route sets isTeamForecastView to true so the server
        /// applies the team relation.
        /// </summary>
        public Dictionary<string, string> GetUrlsForTeamForecast()
        {
            string prefix = "//Gadgets/ProductPlanning/TeamForecast/";
            var urls = new Dictionary<string, string>
            {
                { "portfolioItemHelpLink", _helpPathService.HelpUrl("menu=TeamForecastPage") },
                { "roadmapping/board/update/rank", _urlResolver.MvcAction("UpdateRank", "Roadmapping") },
                { "roadmapping/board/retrieve/epics", _urlResolver.MvcAction("RefreshTeamForecastData", "Roadmapping") },
                { "roadmapping/bucketConfiguration/setFilterValues", _urlResolver.MvcAction("MultiSet", "Filter") },
                { "roadmapping/addInlineEpic",  _urlResolver.MvcAction("AddInlineEpic", "Roadmapping", new { isTeamForecastView = true }) },
                { "roadmapping/filter/view/set", _urlResolver.MvcAction("Set", "Filter") },
                { "roadmapping/gadget/filter", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = prefix + "FilterPanel" }) },
                { "roadmapping/gadget/mini", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = prefix + "MiniFilterPanel" }) },
            };
            return urls;
        }

        /// <summary>
        /// Checks whether the user may add assets of securedByType in scopeOid. When
        /// checkViewPermissions is true, the global update-privilege check is skipped. With no
        /// required update rights on the type the answer is true before any scope check. Otherwise
        /// a null scope gives false, and a real scope needs every required right in the user's
        /// effective rights there.
        /// </summary>
        private bool CanAdd(IAssetType securedByType, Oid scopeOid, bool checkViewPermissions)
        {
            // This runs only when checkViewPermissions is false. A user who lacks any one of the
            // type's update privileges is refused at once.
            if (!checkViewPermissions && !Global.Services.CurrentPrivileges.HasAll(securedByType.UpdatePrivileges))
            {
                return false;
            }

            NamedBitCollection actualUpdateRights = securedByType.ActualUpdateRights;
            if (actualUpdateRights.Count == 0)
            {
                return true;
            }

            // Once rights are required, they can only be tested against a concrete scope, so "all
            // scopes" (a null oid) refuses.
            if (scopeOid.IsNull)
            {
                return false;
            }

            return Global.Services.GetEffectiveRights(scopeOid).HasAll(actualUpdateRights);
        }

        public TimelineGraphViewModel GetTimelineGraphData()
        {
            return _roadmappingData.GetTimelineGraphData();
        }

        /// <summary>
        /// Gathers everything the roadmap board draws in one call: epics and scopes, milestones,
        /// group-by rows, permissions, saved-view state, layout toggles, timeline graph config,
        /// legends, validation rules, publications, localization and URLs. Each filter key it
        /// returns is chosen from panelId, with WorkitemPlanning paths when panelId is empty and
        /// PlanningRoom paths otherwise.
        /// </summary>
        public object GetRoadmapData(string panelId)
        {
            var showMilestones = _roadmappingData.ShowParentMilestones();
            var scopes = _roadmappingData.GetTrackedEpicsAndScopes();
            var epics = scopes.Epics;

            // Collects the distinct oids of every group-by item on every epic. These are the row
            // assets that GroupByAssets turns into the board's rows.
            var timelineGraphParentOids = epics
                .SelectMany(oidTokenToEpicModel => oidTokenToEpicModel.Value.GroupBy.Select(groupByItem => Helper.ToOid(groupByItem.OidToken))).Distinct();

            // True if the user holds EditStories in any visible scope. It is combined below with
            // per-epic read-only flags.
            var hasEditableEpic = _contextManager.VisibleScopes.Any(scope => _security.HasRight("EditStories", scope));
            var timelineData = _timelineDataFactory.GetTimelineData("Epic");
            var filterValues = _roadmappingData.GetAllFilterKeysAndValues(panelId);

            // TryAttributeDefinition is used here because the group-by relation name may not
            // resolve. A null result makes IsGroupByReadOnly false.
            var groupByRelation = Helper.TryAttributeDefinition(_roadmappingData.GetGroupByRelation());
            var milestoneTypeResolverPath = string.IsNullOrEmpty(panelId)
                ? "Planning/WorkitemPlanning/Roadmapping/Filter/ShowMilestonesByType"
                : "PlanningRoom/Roadmapping/Filter/ShowMilestonesByType";
            var milestoneTypeResolver = FilterMeta.GetResolver(milestoneTypeResolverPath);
            // With no resolver registered at that path, the milestone type filter value is "-",
            // which is then passed on to the milestone query as-is.
            var milestoneTypeValue = milestoneTypeResolver != null ? milestoneTypeResolver.LoadCurrentValue() : "-";

            var milestones = _milestoneService.GetMilestoneModels(_contextManager.ScopeContext, showMilestones, milestoneTypeValue);

            var groupBy = _roadmappingData.GroupByAssets(timelineGraphParentOids, filterValues.ResolverFilterValues, _localizer);
            // Passes true for checkViewPermissions, so only the scope rights of the Roadmap type
            // decide whether the Add button is offered.
            var canAddEpic = CanAdd(_metaModel.GetAssetType("Roadmap"), _contextManager.PrimaryScopeContext, true);

            return new
            {
                Data = new
                {
                    Epics = epics,
                    Scopes = scopes.Scopes,
                    Milestones = milestones,
                    EpicRank = GetEpicOrderingFromTrackedEpicsAndScopes(scopes),
                    canEditStories = epics.Any(e => !e.Value.IsReadOnly) | hasEditableEpic,
                    IsGroupByReadOnly = groupByRelation != null && groupByRelation.IsReadOnly,
                    GroupBy = groupBy,
                    CanAdd = canAddEpic,
                    canPublish = CanPublishRoadmaps(),
                    IsSavedView = _roadmappingData.IsSavedView,
                    SavedView = _roadmappingData.GetNamedRoadmapView(),
                    IsSavedViewDirty = IsSavedViewDirty(panelId),
                    IsGrouped = _roadmappingData.IsDataGrouped,
                    firstTimeGroupBy = !string.IsNullOrEmpty(panelId),
                    SelectedLayout = _roadmappingData.GetSelectedLayout(),
                    ShowParentMilestones = _roadmappingData.ShowParentMilestones(),
                    StaticView = _roadmappingData.IsStaticViewEnabled(),
                    ShowMilestones = _roadmappingData.ShowMilestones(),
                    viewKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Filter/View" : "PlanningRoom/Roadmapping/Filter/View",
                    showParentMilestonesKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Filter/ShowParentMilestones" : "PlanningRoom/Roadmapping/Filter/ShowParentMilestones",
                    staticViewKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Filter/StaticView" : "PlanningRoom/Roadmapping/Filter/StaticView",
                    showMilestonesKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Filter/ShowMilestones" : "PlanningRoom/Roadmapping/Filter/ShowMilestones",
                    UseTeamCapacityAs = _userSettingsService.ByCount,
                    ShowRollupSwag = _roadmappingData.ShowRollupSwag(),
                    showRollupSwagKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Filter/ShowRollupSwag" : "PlanningRoom/Roadmapping/Filter/ShowRollupSwag",
                    EnableExpandCollapse = _roadmappingData.EnableExpandCollapse(),
                    enableExpandCollapseKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Resize/EnableExpandCollapse" : "PlanningRoom/Roadmapping/Resize/EnableExpandCollapse",
                    collapsedRows = _roadmappingData.GetCollapsedRows()?.Split(','),
                    collapsedRowsKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Resize/CollapsedRows" : "PlanningRoom/Roadmapping/Resize/CollapsedRows",
                    collapsedColumns = _roadmappingData.GetCollapsedColumns()?.Split(','),
                    collapsedColumnsKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Resize/CollapsedColumns" : "PlanningRoom/Roadmapping/Resize/CollapsedColumns",
                    HideEmptyRows = _roadmappingData.HideEmptyRows(),
                    hideEmptyRowsKey = string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Filter/HideEmptyRows" : "PlanningRoom/Roadmapping/Filter/HideEmptyRows",
                    TimelineGraph = new
                    {
                        idTag = "StrategicThemes",
                        locale = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                        dataUrl = timelineData.Config.GraphDataSelection,
                        itemClass = "epic-timeline-item",
                        blockingImage = PathHelpers.SvgPath("blocking-issues"),
                        showVelocityGraphFilterKey = (string.IsNullOrEmpty(panelId) ? "Planning/WorkitemPlanning/Roadmapping/Filter/PinVelocityGraph" : "PlanningRoom/Roadmapping/Filter/PinVelocityGraph"),
                        showVelocityGraph = _roadmappingData.IsVelocityGraphPinned(),
                        graphData = _roadmappingData.IsVelocityGraphPinned() ? _roadmappingData.GetTimelineGraphData(epics.Values) : new TimelineGraphViewModel(),
                    },
                    legend = new LegendViewModel
                    {
                        UserCanCustomize = false,
                        CustomizerLink = null,
                        LegendColors = new List<LegendColor>
                        {
                            new LegendColor
                            {
                                // Colours come from the epics actually shown, so the legend lists
                                // only the colours that occur. The list title is the localized
                                // epic type name followed by the colour-by relation name.
                                Colors = GetColorLegend(epics.Values),
                                ListType = Global.Loc.Resolve(Helper.ToAssetType("Epic").DisplayName) + " " + _roadmappingData.GetColorByRelationName()
                            },
                            new LegendColor
                            {
                                ListType = Global.Loc.Resolve("AssetType'MilestoneCategory") ?? "",
                                Colors = GetMilestoneCategoryColorLegend(milestones.Values)
                            }
                        }
                    },
                    validatedFields = GetValidatedFields(),
                    publishedItems = GetPublishedItems(),
                    BucketConfiguration = _roadmappingData.GetBucketConfiguration(),
                    resolverPrefix = GetResolverPrefix(),
                    AllScopes = _contextManager.PrimaryScopeContext.IsNull,
                    MilestoneTypes = _milestoneService.GetMilestoneTypes(),
                    MilestoneTypeValue = milestoneTypeValue,
                    MilestoneTypeResolveName = milestoneTypeResolverPath
                },
                Localization = GetLocalizationStateAtom(),
                Urls = GetUrls(panelId)
            };
        }

        /// <summary>
        /// Team-forecast counterpart of GetRoadmapData. It reads from ITeamForecastData, groups
        /// rows by the teams found on the epics, and returns fixed TeamForecast filter keys instead
        /// of keys chosen from a panelId. It has no milestones, timeline graph or saved-view state;
        /// TimelineGraph and AddEpic are empty objects, so the client still finds both properties.
        /// </summary>
        public object GetTeamForecastData()
        {
            var scopes = _teamForecastData.GetTrackedEpicsAndScopes();
            var epics = scopes.Epics;

            // Team oids are the distinct group-by oids across all epics. They are materialized
            // once because GroupByAssets receives them as a list.
            var teamOids = epics
                .SelectMany(oidTokenToEpicModel => oidTokenToEpicModel.Value.GroupBy.Select(groupByItem => Helper.ToOid(groupByItem.OidToken))).Distinct().ToList();

            var hasEditableEpic = _contextManager.VisibleScopes.Any(scope => _security.HasRight("EditStories", scope));
            var groupBy = _teamForecastData.GroupByAssets(teamOids, _localizer);
            var showCapacityByDefault = _teamForecastData.ShowCapacityByDefault();
            var showPercentageView = _teamForecastData.ShowCapacityAsPercentage();
            var hideDecimalPlaces = _teamForecastData.HideDecimalPlaces();
            var useTeamCapacityAs = _teamForecastData.UseTeamCapacityAs();

            return new
            {
                Data = new
                {
                    Epics = epics,
                    Scopes = scopes.Scopes,
                    EpicRank = GetEpicOrderingFromTrackedEpicsAndScopes(scopes),
                    canEditStories = epics.Any(e => !e.Value.IsReadOnly) | hasEditableEpic,
                    IsGrouped = false,
                    showGroupBy = true,
                    GroupBy = groupBy,
                    filterPanelId = "teamforecast",
                    firstTimeGroupBy = true,
                    ShowCapacityByDefault = showCapacityByDefault,
                    showCapacityKey = "Planning/WorkitemPlanning/TeamForecast/Filter/ShowCapacityByDefault",
                    ShowCapacityAsPercentage = showPercentageView,
                    showPercentageKey = "Planning/WorkitemPlanning/TeamForecast/Filter/ShowCapacityAsPercentage",
                    HideDecimalPlaces = hideDecimalPlaces,
                    hideDecimalPlacesKey = "Planning/WorkitemPlanning/TeamForecast/Filter/HideDecimalPlaces",
                    useTeamCapacityAsKey = "Planning/WorkitemPlanning/TeamForecast/Filter/UseTeamCapacityAs",
                    UseTeamCapacityAs = useTeamCapacityAs,
                    TimelineGraph = new { },
                    BucketConfiguration = _teamForecastData.GetBucketConfiguration(),
                    resolverPrefix = "Planning/WorkitemPlanning/TeamForecast/Filter/",
                    AllScopes = _contextManager.PrimaryScopeContext.IsNull,
                    collapsedRows = _teamForecastData.GetCollapsedRows()?.Split(','),
                    collapsedRowsKey = "Planning/WorkitemPlanning/TeamForecast/Resize/CollapsedRows",
                    collapsedColumns = _teamForecastData.GetCollapsedColumns()?.Split(','),
                    collapsedColumnsKey = "Planning/WorkitemPlanning/TeamForecast/Resize/CollapsedColumns",
                    legend = new LegendViewModel
                    {
                        UserCanCustomize = false,
                        CustomizerLink = null,
                        LegendColors = new List<LegendColor>
                        {
                            new LegendColor
                            {
                                // There is a single legend group here, titled with the
                                // team-forecast colour-by relation name. The milestone legend is
                                // left out.
                                ListType = _teamForecastData.GetColorByRelationName(),
                                Colors = GetColorLegend(epics.Values)
                            }
                        }
                    },
                    AddEpic = new { }
                },
                Urls = GetUrlsForTeamForecast()
            };
        }

        /// <summary>
        /// Publishing is tied to the "Publishing" feature flag, checked through the
        /// IsFeatureVisible string extension.
        /// </summary>
        private bool CanPublishRoadmaps()
        {
            return "Publishing".IsFeatureVisible();
        }

        /// <summary>
        /// With publishing visible, returns the publications of the current named roadmap; a null
        /// view passes a null token on to the publication service. With publishing hidden it
        /// returns the shared empty dictionary.
        /// </summary>
        public IDictionary<string, PublishedItem> GetPublishedItems()
        {
            if (CanPublishRoadmaps())
            {
                var roadmap = _roadmappingData.GetNamedRoadmapView();

                return _publicationService.GetRoadmapPublishings(roadmap?.OidToken);
            }

            return EmptyDictionary<string, PublishedItem>.Default;
        }

        /// <summary>
        /// Writes the group-by row value onto a new epic. On the roadmap this happens only while
        /// the data is grouped, and the relation is whatever the roadmap groups by. In team
        /// forecast it always runs and uses Epic.Team.
        /// </summary>
        private void applyGroupByValue(StandardAsset asset, string value, bool isTeamForecastView)
        {
            if (!isTeamForecastView && !_roadmappingData.IsDataGrouped)
            {
                return;
            }

            IAttributeDefinition relation = isTeamForecastView ? _metaModel.GetAttributeDefinition("Epic.Team") : _metaModel.GetAttributeDefinition(_roadmappingData.GetGroupByRelation());
            // A multi-value relation gets the value added, except the null-oid token, which would
            // otherwise add an empty link for the "none" row. A single-value relation is set
            // directly, null token included.
            if (relation.IsMultivalue)
            {
                if (Oid.Null.Token != value)
                {
                    asset.AddAttributeValue(relation, value);
                }
            }
            else
            {
                asset.SetAttributeValue(relation, value);
            }
        }

        /// <summary>
        /// Creates an epic from an inline board add and returns its board model. The group-by value
        /// is applied first, then the filter-bubble values, then dates and name, and the scope is
        /// filled in last if nothing else supplied it. The epic is then saved, reloaded and tagged
        /// with its row.
        /// </summary>
        public RoadmappingEpicModel AddInlineEpic(string panelId, string name, DateTime beginDate, DateTime endDate, string groupByValue, bool isTeamForecastView)
        {
            var epicType = _metaModel.GetAssetType("Epic");
            var newEpic = new StandardAsset(epicType);
            var scope = _contextManager.DefaultScope;

            applyGroupByValue(newEpic, groupByValue, isTeamForecastView);
            // The filter bubble of the active view supplies attribute values, so a new epic
            // matches the current filters and stays visible on the board.
            var filterBubbleContext = isTeamForecastView ? _teamForecastData.FilterBubbleContext : _roadmappingData.FilterBubbleContext;
            filterBubbleContext.ApplyAttributesFromBubble(
                newEpic,
                scope,
                Helper.GetAttributeValue,
                (relatedDef, value) =>
                {
                    // A single-value relation is filled only while still empty, so values already
                    // set by applyGroupByValue win over the filter bubble.
                    FilterBubbleContext.AddToNewAsset(newEpic, relatedDef, value);
                }
            );

            newEpic.SetAttributeValue(_metaModel.GetAttributeDefinition("Epic.PlannedStart"), beginDate);
            // The stored planned end is one day after the chosen end date, so an epic picked to
            // end on the 10th is saved ending on the 11th. This keeps the chosen last day inside
            // the epic's span.
            newEpic.SetAttributeValue(_metaModel.GetAttributeDefinition("Epic.PlannedEnd"), endDate.AddDays(1));
            newEpic.SetAttributeValue(_metaModel.GetAttributeDefinition("Epic.Name"), name);


            // When the roadmap is grouped by Scope rows, the group-by value already set
            // Epic.Scope, so the default scope is applied only when the data is not grouped or the
            // row value is not a Scope oid. Short-circuiting means groupByValue is parsed only
            // while grouped.
            if (!this._roadmappingData.IsDataGrouped ||
                !Helper.ToOid(groupByValue).AssetType.Is(this._metaModel.GetAssetType("Scope")))
            {
                //Assigning default scope for new Epic
                newEpic.SetAttributeValue(_metaModel.GetAttributeDefinition("Epic.Scope"), scope);
            }

            var epicOid = _services.Save(newEpic);
            // Reloads by the momentless oid to get the board model of the saved epic, including
            // server-computed fields.
            var epicModel = _roadmappingData.GetEpic(epicOid.Momentless);
            // GroupBy is replaced by the row the user added into, so the client places the card in
            // that row even when the reload gives other relation values.
            epicModel.GroupBy = new List<GroupByItem>
            {
                new GroupByItem {OidToken = groupByValue }
            };
            return epicModel;
        }

        public bool IsSavedViewApplied()
        {
            return _roadmappingData.IsSavedView;
        }

        public Roadmap GetNamedRoadmapView()
        {
            return _roadmappingData.GetNamedRoadmapView();
        }

        /// <summary>
        /// Client-side validation rules for the inline-add date fields. Both dates are required and
        /// must be valid dates. The end date has no message for a missing default value; that slot
        /// holds null.
        /// </summary>
        public Dictionary<string, ValidatedField> GetValidatedFields()
        {
            return new Dictionary<string, ValidatedField>
            {
                {
                    "beginDate",
                    new ValidatedField
                    {
                        isRequired = true,
                        label = _localizer.Resolve("AttributeDefinition'BeginDate'Scope"),
                        validations = new Dictionary<string, object> {{"isValidDate", null}},
                        validationErrors = new Dictionary<string, string>
                        {
                            {
                                "isDefaultRequiredValue",
                                _localizer.Resolve("Roadmapping'UnscheduledEpics'BeginDate'IsRequired")
                            },
                            {
                                "isValidDate",
                                _localizer.Resolve("Roadmapping'UnscheduledEpics'BeginDate'ShouldBeValidDate")
                            }
                        }
                    }
                },
                {
                    "endDate",
                    new ValidatedField
                    {
                        isRequired = true,
                        label = _localizer.Resolve("AttributeDefinition'EndDate'Scope"),
                        validations = new Dictionary<string, object> {{"isValidDate", null}},
                        validationErrors = new Dictionary<string, string>
                        {
                            {"isDefaultRequiredValue", null},
                            {
                                "isValidDate",
                                _localizer.Resolve(
                                    "Roadmapping'UnscheduledEpics'EndDate'ShouldBeValidDate")
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Moves the dragged asset to just before or after the target in the Order ranking.
        /// placement "-" means before, and any other value means after. Nothing happens unless both
        /// asset types derive from the type that owns Order.
        /// </summary>
        public void UpdateRank(string draggedOidToken, string targetOidToken, string placement)
        {
            var draggedOid = Oid.FromToken(draggedOidToken, _metaModel);
            var relatedOid = Oid.FromToken(targetOidToken, _metaModel);

            var order = draggedOid.AssetType.GetAttributeDefinition("Order");
            // The base definition is used when one exists, so the ranking runs on the shared Order
            // attribute of the root type and assets of different subtypes can be ranked against
            // each other.
            order = order.Base ?? order;

            if (draggedOid.AssetType.Is(order.AssetType) && relatedOid.AssetType.Is(order.AssetType))
            {
                // A single query on the root type fetches Order for both assets by their IDs, and
                // the two assets are then taken from the result by oid.
                var query = new Query2(draggedOid.AssetType.Root);
                query.Selection.Add(order);
                query.Filter2
                    .AddOperatorTerm(OpType.Equal, true, draggedOid.AssetType.Root.IDAttribute,
                                     new[] { draggedOid, relatedOid });

                var result = _services.Retrieve(query);
                var dragged = result.Assets[draggedOid];
                var related = result.Assets[relatedOid];

                var relatedRank = new Rank(related.GetAttributeValue(order));

                // The new value is computed only from the target's rank. For example, dropping
                // before a target whose rank is R gives the dragged asset relatedRank.Before, a
                // value that sorts ahead of R.
                var rank = (placement == "-") ? relatedRank.Before : relatedRank.After;
                dragged.SetAttributeValue(order, rank);

                // The change comment tags the save as a drag-and-drop ranking change.
                _services.Save(dragged, "drag-n-drop ranking");
            }
        }

        /// <summary>
        /// Passes the date edits on to the scope service unchanged.
        /// </summary>
        public void UpdateScopeDates(List<ScopeDatesModel> updates) => _scopeService.UpdateDates(updates);

        public object ResetFilters(string panelId)
        {
            return _roadmappingData.ResetFilters(panelId);
        }
        /// <summary>
        /// Saves the current filters as a named roadmap view. The Roadmap asset must be saved
        /// first, because its momentless token is the key under which the filter copy is stored.
        /// The new view is then marked as the applied named view.
        /// </summary>
        public Oid SaveView(string panelId, string name)
        {
            var roadmapView = _services.GetNewAsset(_metaModel.GetAssetType("Roadmap"), Oid.Null);

            roadmapView.SetAttributeValue("Name", name);
            roadmapView.SetAttributeValue("Scope", _contextManager.PrimaryScopeContext);
            var viewOid = _services.Save(roadmapView).Momentless;

            // Captures both resolver and config filter values for this panel, so that
            // IsSavedViewDirty can later compare against them.
            var filters = _roadmappingData.GetAllFilterKeysAndValues(panelId);
            _savedRoadmapFilterService.Store(viewOid.Token, filters);

            _roadmappingData.SetNamedRoadmapView(viewOid.Token);
            return viewOid;
        }

        /// <summary>
        /// Expects a named view to be applied. It runs the Roadmap.Delete operation on that view's
        /// asset, then clears the named view and resets this panel's filters to defaults.
        /// </summary>
        public void DeleteView(string panelId)
        {
            var roadmapOid = Helper.ToOid(_roadmappingData.GetNamedRoadmapView().OidToken);
            var deleteOperation = _metaModel.GetOperation("Roadmap.Delete");

            _services.Execute(deleteOperation, roadmapOid, null, null);

            _roadmappingData.ClearNamedRoadmapView();
            _roadmappingData.ResetFilters(panelId);
        }

        /// <summary>
        /// Renames the applied named view and overwrites its stored filter copy with the panel's
        /// current filters. The returned oid is the same view, so the view stays applied.
        /// </summary>
        public Oid UpdateView(string panelId, string name)
        {
            var roadmapOid = Helper.ToOid(_roadmappingData.GetNamedRoadmapView().OidToken);
            // Queries the roadmap asset by oid to get a loaded asset to modify. FirstOrDefault
            // takes the one expected result.
            var query = new Query2(roadmapOid);
            var queryResult = _services.Retrieve(query);
            var roadmapView = queryResult.Assets.FirstOrDefault();

            roadmapView.SetAttributeValue("Name", name);
            _services.Save(roadmapView);

            var filters = _roadmappingData.GetAllFilterKeysAndValues(panelId);
            _savedRoadmapFilterService.Store(roadmapOid.Token, filters);
            return roadmapOid;
        }

        /// <summary>
        /// Loads the stored filters of the applied named view into this panel. With no view, or a
        /// view whose token is the null oid, it resets the filters instead.
        /// </summary>
        public void ApplySavedView(string panelId)
        {
            var roadmapping = _roadmappingData.GetNamedRoadmapView();
            if (roadmapping == null || roadmapping.OidToken == Oid.Null.Token)
            {
                this.ResetFilters(panelId);
                return;
            }

            var filters = _savedRoadmapFilterService.Retrieve(roadmapping.OidToken);
            var resolverValues = new Dictionary<string, string>();
            // Stored keys are mapped to this panel's resolver paths, since the same saved view can
            // be applied to either panel form. Keys with no path are dropped. Dictionary.Add
            // throws if two keys map to the same path.
            foreach (var filterResolver in filters.ResolverFilterValues)
            {
                var resolverPath = _roadmappingData.GetFilterResolverPath(filterResolver.Key);
                if (resolverPath != null)
                {
                    resolverValues.Add(resolverPath, filterResolver.Value);
                }
            }
            filters.ResolverFilterValues = resolverValues;

            _roadmappingData.ApplyFilters(panelId, filters);
        }

        /// <summary>
        /// Reports whether the panel's current filters differ from the applied named view's stored
        /// copy. With no saved view it is false. Resolver values are compared key by key and then
        /// by count, and config filters are compared in both directions.
        /// </summary>
        public bool IsSavedViewDirty(string panelId)
        {
            if (!_roadmappingData.IsSavedView)
            {
                return false;
            }

            var currentFilterView = _roadmappingData.GetAllFilterKeysAndValues(panelId);
            var namedViewFilter = _savedRoadmapFilterService.Retrieve(_roadmappingData.GetNamedRoadmapView().OidToken);
            var controlValues = currentFilterView.ResolverFilterValues;
            var testValues = namedViewFilter.ResolverFilterValues;
            // A key set on both sides with differing values is dirty. A key only in the current
            // filters is dirty unless its value is "-", the unset value. For example, current
            // {A:"x", B:"-"} against stored {A:"x"} passes this loop.
            foreach (var key in controlValues.Keys)
            {
                if (controlValues.ContainsKey(key) && testValues.ContainsKey(key))
                {
                    var keysMismatch = controlValues[key] != testValues[key];
                    if (keysMismatch)
                    {
                        return true;
                    }
                }
                else if (controlValues.ContainsKey(key) && controlValues[key]!="-")
                {
                    return true;
                }
            }

            // The count check catches what the loop skips: keys held only in the stored copy, and
            // unset keys held only in the current filters. The example above is marked dirty here,
            // since 2 differs from 1.
            if (controlValues.Count != testValues.Count)
            {
                return true;
            }

            var controlConfigValues = currentFilterView.ConfigFilterValues;
            // A stored view without config filters is treated as an empty list, so current config
            // filters then count as changes.
            var testConfigValues = namedViewFilter.ConfigFilterValues ?? new List<StoredFilter>();
            
            // Runs both directions so that filters missing on either side count as changes. A
            // one-way check would miss filters present only in the stored copy.
            if (NotAllItemsInControlPresentInTest(controlConfigValues, testConfigValues))
            {
                return true;
            }

            if (NotAllItemsInControlPresentInTest(testConfigValues, controlConfigValues))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True if any control filter has no test filter with the same attribute token, or has a
        /// different operation, or different values. ToDictionary throws if testValues holds the
        /// same attribute token twice.
        /// </summary>
        private static bool NotAllItemsInControlPresentInTest(IEnumerable<StoredFilter> controlValues, IEnumerable<StoredFilter> testValues)
        {
            var testConfigValuesByToken = testValues.ToDictionary(storedFilter => storedFilter.attributeToken);
            foreach (var controlStoredFilter in controlValues)
            {
                StoredFilter testStoredFilter;
                bool foundMatch = testConfigValuesByToken.TryGetValue(controlStoredFilter.attributeToken, out testStoredFilter);
                if (!foundMatch || testStoredFilter.operation != controlStoredFilter.operation || !StoredFilterValuesAreEqual(controlStoredFilter, testStoredFilter))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Values match when both are null. If only one is null, the reference comparison gives
        /// false. Otherwise the values are compared element by element in order, so the same items
        /// in a different order do not match.
        /// </summary>
        private static bool StoredFilterValuesAreEqual(StoredFilter controlStoredFilter, StoredFilter testStoredFilter)
        {
            if (controlStoredFilter.value == null || testStoredFilter.value == null)
            {
                return controlStoredFilter.value == testStoredFilter.value;
            }

            return testStoredFilter.value.SequenceEqual(controlStoredFilter.value);
        }
    }
}
