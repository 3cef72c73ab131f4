/*
 * Builds the state that the dependency board and iteration planning board client views load. Each
 * public method reads a filter setup and timeboxes from the injected data source, then loads work
 * items or epics. It also loads the items they link to through dependencies, and packs everything
 * with group data into a dynamic object. That object is returned together with a localization
 * shape and a table of MVC action URLs built by the private helpers, so the client gets data,
 * strings and endpoints in one response. The service keeps no state between calls, so results
 * follow the current filter and room context.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using DetailButton = ElviRa.Web.Controls.ButtonClass.ButtonType;

namespace ElviRa.Web.DomainServices.DependencyBoard {
    /// <summary>
    /// Turns data-source results into client state atoms. It does no querying itself; every lookup
    /// goes through the injected dependency board data source.
    /// </summary>
    public class DependencyBoardService : IDependencyBoardService {
        private readonly IDependencyBoardData _dependencyBoardData;
        private readonly IMappedLocalizationsBuilder _localizationsBuilder;
        private readonly IUrlResolver _urlResolver;
        private readonly ILocalizer _localizer;
        private readonly IContextManager _contextManager;
        protected readonly ISecurityProvider _securityProvider;
        
        /// <summary>
        /// Sent to the client as resolverPrefix with the dependency board state.
        /// </summary>
        const string ResolverPrefix = "PlanningRoom/DependencyBoard/Filter/";
        /// <summary>
        /// Evaluated on every access, so it follows the room context current at the time of the
        /// call. The IsNull check comes first so AssetType is never read on an empty context.
        /// </summary>
        bool isPlanningRoom => !_contextManager.RoomContext.IsNull && _contextManager.RoomContext.AssetType.Is("PlanningRoom".ToAssetType());

        public DependencyBoardService(IDependencyBoardData dependencyBoardData, IMappedLocalizationsBuilder localizationsBuilder, IUrlResolver urlResolver, ILocalizer localizer, IContextManager contextManager, ISecurityProvider securityProvider) {
            _dependencyBoardData = dependencyBoardData;
            _localizationsBuilder = localizationsBuilder;
            _urlResolver = urlResolver;
            _localizer = localizer;
            _contextManager = contextManager;
            _securityProvider = securityProvider;
        }
        /// <summary>
        /// Loads either epics or primary work items according to the stored filter's
        /// DependencyView. Any value other than "Epic" takes the work item branch. The two flags
        /// are stored in the state and also passed on to the URL table, so the data-retrieval URL
        /// repeats the same panel/popout mode on refresh.
        /// </summary>
        public object GetDependencyBoardData(bool isPanel, bool isPopout) {

            dynamic dependencyBoardData = new ExpandoObject();
            var filterConfiguration = _dependencyBoardData.GetFilterConfiguration();

            // Timeboxes are fetched only when columns are timeboxes; otherwise timeboxes stays
            // null and is sent to the client as null.
            var columnByTimebox = filterConfiguration.ColumnBy == "Timebox";
            var timeboxes = columnByTimebox ? _dependencyBoardData.GetTimeboxes() : null;
            DateTime? startDate = null;

            // The count check guards First(), which throws on an empty sequence.
            if (columnByTimebox && timeboxes != null && timeboxes.Count() > 0) {
                startDate = timeboxes.First().BeginDate;
            }
            // When past items are hidden, the filter's start date replaces the first timebox's
            // date. For example, with ColumnBy "Timebox", ShowPast false and a configured start
            // date, the configured date is used, not the timebox one. With ShowPast true and
            // column-by not "Timebox", startDate stays null.
            if (!filterConfiguration.ShowPast) {
                startDate = filterConfiguration.StartDate;
            }

            if (filterConfiguration.DependencyView == "Epic") {
                var epics = _dependencyBoardData.GetTrackedEpics(startDate);

                // Collects the ids of epics linked to tracked epics but outside their scope, in
                // both directions. Distinct means an epic referenced by several tracked epics is
                // requested once.
                var dependencies = epics.SelectMany<EpicModel, Oid>(epic =>
                    epic.OutOfScopeDependants.Select(dependent => dependent.OidToken.ToOid()).Concat(
                    epic.OutOfScopeDependencies.Select(dependency => dependency.OidToken.ToOid())
                )).Distinct();

                var relatedEpics = _dependencyBoardData.GetEpics(dependencies);
                var alsoIncludedEpics = epics.Concat(relatedEpics);

                dependencyBoardData.epics = epics;
                dependencyBoardData.outOfScopeEpics = relatedEpics;
                // Groups are built from the tracked epics plus the related epics, so every card on
                // the board has a group entry.
                dependencyBoardData.groups = _dependencyBoardData.GetEpicGroupByAssets(alsoIncludedEpics.Concat(relatedEpics));
            }
            else {
                var primaryWorkitems = _dependencyBoardData.GetPrimaryWorkitems(startDate);

                // Ids here come from the Unplanned dependant/dependency lists; the items they load
                // are stored as unplannedPrimaryWorkitems below.
                var plannedDependencies = primaryWorkitems.SelectMany<PrimaryWorkitemModel, Oid>(workitem =>
                    workitem.UnplannedDependants.Select(dependant => dependant.OidToken.ToOid()).Concat(
                    workitem.UnplannedDependencies.Select(dependency => dependency.OidToken.ToOid())
                )).Distinct();

                var plannedAlsoIncludeWorkitems = _dependencyBoardData.GetPrimaryWorkitems(plannedDependencies);

                // Ids here come from the OutOfScope lists; the items they load are stored as
                // outOfScopePrimaryWorkitems. An item appearing in both id sets is loaded into
                // both lists.
                var unplannedDependencies = primaryWorkitems.SelectMany<PrimaryWorkitemModel, Oid>(workitem =>
                    workitem.OutOfScopeDependants.Select(dependent => dependent.OidToken.ToOid()).Concat(
                    workitem.OutOfScopeDependencies.Select(dependency => dependency.OidToken.ToOid())
                )).Distinct();

                var unplannedAlsoIncludeWorkitems = _dependencyBoardData.GetPrimaryWorkitems(unplannedDependencies);

                dependencyBoardData.primaryWorkitems = primaryWorkitems;
                dependencyBoardData.unplannedPrimaryWorkitems = plannedAlsoIncludeWorkitems;
                dependencyBoardData.outOfScopePrimaryWorkitems = unplannedAlsoIncludeWorkitems;
                dependencyBoardData.groups = _dependencyBoardData.GetPrimaryWorkitemGroupByAssets(primaryWorkitems.Concat(plannedAlsoIncludeWorkitems).Concat(unplannedAlsoIncludeWorkitems));
            }
            dependencyBoardData.filterConfiguration = filterConfiguration;
            dependencyBoardData.timeboxes = timeboxes;
            dependencyBoardData.resolverPrefix = ResolverPrefix;
            dependencyBoardData.isPopout = isPopout;
            dependencyBoardData.isPanel = isPanel;
            dependencyBoardData.isLoading = false;
            dependencyBoardData.isIterationPlanningBoardView = false;
            // URLs get the same flags as the state so the client's refresh endpoint matches the
            // current view.
            return new { dependencyBoard = dependencyBoardData, localization = GetLocalizationStateAtom(), urls = GetUrlStateAtom(isPanel, isPopout) };
        }

        /// <summary>
        /// Three legend entries, each pairing a localized label with a connector color class. The
        /// third constructor argument is left null for all of them.
        /// </summary>
        private IEnumerable<ColorByInfo> GetIterationPlanningBoardColorLegend()
        {
            var legendItems = new List<ColorByInfo>
            {
                new ColorByInfo(Global.Loc.Resolve("IterationPlanningBoard'Legend'InScope"), "color-greenconnector", null),
                new ColorByInfo(Global.Loc.Resolve("IterationPlanningBoard'Legend'SameIteration"), "color-yellowconnector", null),
                new ColorByInfo(Global.Loc.Resolve("IterationPlanningBoard'Legend'OutOfScope"), "color-redconnector", null)
            };
            return legendItems;
        }

        /// <summary>
        /// Unlike the dependency board, the filter here is fixed in code rather than read from
        /// stored settings. Timeboxes are always loaded, with statistics, and no ShowPast rule
        /// adjusts the start date.
        /// </summary>
        public object GetIterationPlanningBoardData()
        {
            dynamic dependencyBoardData = new ExpandoObject();
            var filterConfiguration = new FilterConfiguration()
            {
                ColumnBy = "Timebox",
                DependencyView = "BacklogItems"
            };

            // Board layout settings (grouping, card count flag, card column names) come from the
            // data source. They are sent as boardConfig so the client can render and customize
            // cards.
            var iterationPlanningBoardConfig = new IterationPlanningBoardConfig()
            {
                GroupBy = _dependencyBoardData.GetIterationPlanningBoardGroupBy(),
                IsWorkitemsCountEnabled = _dependencyBoardData.CheckIterationPlanningBoardWorkItemCountEnabled(),
                CardHeaderColumnName = _dependencyBoardData.GetCardHeaderColumnName(),
                CardLeftSideColumnName = _dependencyBoardData.GetLeftSideColumnName(),
                CardRightSideColumnName = _dependencyBoardData.GetRightSideColumnName(),
                CardTabColumnName = _dependencyBoardData.GetTabColumnName()
            };

            var timeboxes = _dependencyBoardData.GetTimeboxesWithStats();
            DateTime? startDate = null;

            // Same empty guard as the dependency board: startDate stays null when no timeboxes
            // exist.
            if (timeboxes != null && timeboxes.Count() > 0)
            {
                startDate = timeboxes.First().BeginDate;
            }
            var primaryWorkitems = _dependencyBoardData.GetIterationBoardPrimaryWorkitems(startDate);

            var plannedDependencies = primaryWorkitems.SelectMany<IterationBoardPrimaryWorkitemModel, Oid>(workitem =>
                workitem.UnplannedDependants.Select(dependant => dependant.OidToken.ToOid()).Concat(
                workitem.UnplannedDependencies.Select(dependency => dependency.OidToken.ToOid())
            )).Distinct();

            var plannedAlsoIncludeWorkitems = _dependencyBoardData.GetIterationBoardPrimaryWorkitems(plannedDependencies);

            var unplannedDependencies = primaryWorkitems.SelectMany<IterationBoardPrimaryWorkitemModel, Oid>(workitem =>
                workitem.OutOfScopeDependants.Select(dependent => dependent.OidToken.ToOid()).Concat(
                workitem.OutOfScopeDependencies.Select(dependency => dependency.OidToken.ToOid())
            )).Distinct();

            var unplannedAlsoIncludeWorkitems = _dependencyBoardData.GetIterationBoardPrimaryWorkitems(unplannedDependencies);

            // Groups cover the main, unplanned and out-of-scope items together so each card can be
            // placed in a group.
            dependencyBoardData.groups = _dependencyBoardData.GetPrimaryWorkitemGroupByAssets(primaryWorkitems.Concat(plannedAlsoIncludeWorkitems).Concat(unplannedAlsoIncludeWorkitems));
            dependencyBoardData.primaryWorkitems = primaryWorkitems;
            dependencyBoardData.unplannedPrimaryWorkitems = plannedAlsoIncludeWorkitems;
            dependencyBoardData.outOfScopePrimaryWorkitems = unplannedAlsoIncludeWorkitems;
            dependencyBoardData.filterConfiguration = filterConfiguration;
            dependencyBoardData.timeboxes = timeboxes;
            dependencyBoardData.isLoading = false;
            dependencyBoardData.isIterationPlanningBoardView = true;
            // The config JSON is escaped with EscapeDataString because it contains characters such
            // as quotes, braces and ampersands that would otherwise break the query string. The
            // schedule context token identifies where the new timebox is added.
            dependencyBoardData.addTimeboxUrl = "contextmodal:/Gadgets/IterationPlanning/IterationScheduling/IterationSchedulingBuckets/QuickAddTimebox?oid=" + _contextManager.ScheduleContext.Token + "&config=" + System.Uri.EscapeDataString(GetAddTimeboxModalConfig());
            dependencyBoardData.boardOptions = new { groupByOptions = _dependencyBoardData.GetPrimaryWorkitemGroupByOptions(), cardColumnOptions = _dependencyBoardData.GetColumnNamesForCardCustomization() };
            dependencyBoardData.boardConfig = iterationPlanningBoardConfig;
            dependencyBoardData.legendViewModel = new LegendViewModel(){
                UserCanCustomize = false,
                CustomizerLink = null,
                LegendColors = new List<LegendColor>()
                {
                    new LegendColor(){ListType = Global.Loc.Resolve("IterationPlanningBoard'Legend'Title") ,Colors = GetIterationPlanningBoardColorLegend() }
                }
            };
            // Short-circuit evaluation keeps HasRight from being called with an empty primary
            // scope context.
            dependencyBoardData.canMemberCustomizeBoard = !_contextManager.PrimaryScopeContext.IsNull && _securityProvider.HasRight("EditRoom", _contextManager.PrimaryScopeContext);
            // Scheme and team lookups are only attached when the board is grouped by status; in
            // other groupings validSchemes and validTeams are absent from the state.
            if (iterationPlanningBoardConfig.GroupBy == "PrimaryWorkitem.Status")
            {
                GetValidSchemesAndTeams(dependencyBoardData, dependencyBoardData.groups);
            }
            return new { dependencyBoard = dependencyBoardData, localization = GetLocalizationStateAtom(), urls = GetUrlStateAtom() };
        }

        /// <summary>
        /// Writes two maps onto the state, keyed by group OidToken. Each value is a set-like
        /// dictionary of scheme or team tokens mapped to true, so the client can check membership
        /// by key. Dictionary.Add throws if two groups share an OidToken, and ToDictionary throws
        /// if a group lists the same token twice.
        /// </summary>
        void GetValidSchemesAndTeams(dynamic dependencyBoardStateAtom, IEnumerable<GroupByItem> groups)
        {
            var validSchemeForGroup = new Dictionary<string, IDictionary<string, bool>>();
            var validTeamForGroup = new Dictionary<string, IDictionary<string, bool>>();
            // The "NULL" group and groups without schemes get no entry, so the client finds no key
            // for them.
            foreach (GroupByItem groupAsset in groups.Where(groupAsset => groupAsset.OidToken != "NULL" && groupAsset.Schemes != null))
            {
                var validSchemesList = groupAsset.Schemes.Cast<Oid>().ToDictionary(scheme => scheme.Token, scheme => true);
                validSchemeForGroup.Add(groupAsset.OidToken, validSchemesList);                

                var validTeamsList = groupAsset.Teams.Cast<Oid>().ToDictionary(team => team.Token, team => true);
                validTeamForGroup.Add(groupAsset.OidToken, validTeamsList);                
            }
            dependencyBoardStateAtom.validSchemes = validSchemeForGroup;
            dependencyBoardStateAtom.validTeams = validTeamForGroup;
        }

        /// <summary>
        /// Only these keys are resolved and sent, so a new client-side string must be added to this
        /// list to appear in the localization state.
        /// </summary>
        object GetLocalizationStateAtom() {
            var keys = new string[] {
                "DependencyBoard", "IterationPlanningBoard", "Timebox", "Link'Add Timebox", "Date",
                "Label'StartDate",
                "Label'Duration",
                "Label'DependencyBoard'GroupBy",
                "Label'DependencyBoard'ColumnBy",
                "Label'DependencyBoard'View",
                "Plural'Epic",
                "DependencyBoard'Duration'MustBeNumeric",
                "DependencyBoard'DurationInterval'Days",
                "DependencyBoard'DurationInterval'Weeks",
                "DependencyBoard'DurationInterval'Months",
                "DependencyBoard'StartDate'Required",
                "DependencyBoard'Duration'Required",
                "DependencyBoard'StartDate'ShouldBeValidDate",
                "DependencyBoard'Duration'DaysShouldBeInRange",
                "DependencyBoard'Duration'WeeksShouldBeInRange",
                "DependencyBoard'Duration'MonthsShouldBeInRange",
                "Button'Go",
                "Button'Reset",
                "Planned",
                "Target",
                "IterationPlanningBoard'Customize'Header",
                "Label'IterationBoard'Show'Card'Count",
                "CardCount",
                "Card'Configuration'Description"
            };
            return _localizationsBuilder.GetStateAtomShape(keys);
        }
        /// <summary>
        /// Both flags default to false, so the iteration planning board gets a data URL with
        /// isPanel and isPopout false, and its epic/backlog filter paths take the ProductPlanning
        /// branch.
        /// </summary>
        Dictionary<string, string> GetUrlStateAtom(bool isPanel = false, bool isPopout = false) {
            return new Dictionary<string, string>() {
                { "dependencyBoard/filters/setFilterValues", _urlResolver.MvcAction("MultiSet", "Filter", null) },
                { "dependencyBoard/filters/setFilterValue", _urlResolver.MvcAction("Set", "Filter", null) },
                { "dependencyBoard/retrieve/data", _urlResolver.MvcAction("GetDependencyBoardData", "DependencyBoard", new { isPanel, isPopout }) },
                { "dependencyBoard/popoutLink", _urlResolver.MvcAction("DependencyBoardPanel", "DependencyBoard", new { isPopout = true }) },
                { "iterationPlanningBoard/retrieve/data", _urlResolver.MvcAction("GetIterationPlanningBoardData", "DependencyBoard", null) },
                { "iterationPlanningBoard/updateConfiguration", _urlResolver.MvcAction("UpdateConfiguration", "DependencyBoard", null) },
                { "iterationPlanningBoard/gadget/filter", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = "//Gadgets/TeamRoom/IterationPlanningBoard/FilterPanel" }) },
                { "dependencyBoard/Epic/gadget/filter", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = isPanel ? (isPlanningRoom ? "//Gadgets/PlanningRoom/DependencyBoard/Epic/FilterPanel" : "//Gadgets/TeamRoom/DependencyBoard/Epic/FilterPanel") : "//Gadgets/ProductPlanning/DependencyBoard/Epic/FilterPanel" }) },
                { "dependencyBoard/BackLog/gadget/filter", _urlResolver.MvcAction("RenderGadget", "GadgetView", new { gadgetPath = isPanel ? (isPlanningRoom ? "//Gadgets/PlanningRoom/DependencyBoard/BackLog/FilterPanel" : "//Gadgets/TeamRoom/DependencyBoard/BackLog/FilterPanel") : "//Gadgets/ProductPlanning/DependencyBoard/BackLog/FilterPanel" }) }
            };
        }

        /// <summary>
        /// Builds the modal options for the add-timebox dialog and serializes them to JSON for the
        /// URL built in GetIterationPlanningBoardData. The header is localized now; the button
        /// names are passed as localization keys.
        /// </summary>
        string GetAddTimeboxModalConfig()
        {
            var config = new
            {
                header = _localizer.Resolve("Timebox"),
                position = "CenterScreen",
                uniqueId = "timebox",
                buttons = new object[] 
            {
            new {name = "Link'Save", event_ = "V1.Gadgets.Detail.SaveAndRefresh", button_class = DetailButton.confirm.ClassName},
            new {name = "Link'Save and New", event_ = "V1.Gadgets.Detail.SaveAndNew", key_press=13, button_class = DetailButton.confirm.ClassName},
            new {name = "Link'Save and View", event_ = "V1.Gadgets.Detail.SaveAndView", button_class = DetailButton.confirm.ClassName},
            new {name = "Link'Cancel", event_ = "V1.Gadgets.Detail.CancelModal", key_press=27, button_class = DetailButton.cancel.ClassName}
            }
            };
            return config.ToJsonString();
        }
    }
}
