/*
 * Builds scorecard rows of progress, estimate, effort, schedule and count figures for one asset,
 * for the current user context, or for each asset of a breakdown under a context asset.
 * ExecuteAssetQuery routes a type token to one branch. Each branch defines rollup attributes,
 * binds filter tokens such as $Scope, $Epic and $Team, runs one Query2 and maps each result asset
 * to labelled data points. On a breakdown's last page, a "None" row is added by rerunning the
 * context asset's branch with one token bound to Oid.Null. The key list from DetermineVisibility
 * then prunes every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Meta;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Reports.EpicBubbleChart;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Reports.Scorecard
{
    public partial class ScorecardQuery : BaseReportQuery
    {
        /// <summary>
        /// Passed to the base class as the report name. _Meta also uses it as the fallback help
        /// identifier when a row's asset type has no entry in HelpCids, or when a row has no oid.
        /// </summary>
        public const string Name = "Scorecard";
        private const string Description = "";

        /// <summary>
        /// The base constructor and Execute share this one list, and ReportQueryParameters parses
        /// the incoming dictionary against it. A parameter must be declared here before the Get
        /// calls in Execute can read it by name. "oid" is the only entry built with true in the
        /// second position.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
        {
            new ReportQueryParameter("oid", true),
            new ReportQueryParameter("assetType", false),
            new ReportQueryParameter("page", false),
            new ReportQueryParameter("query", false),
            new ReportQueryParameter("sort", false),
            new ReportQueryParameter("byCount", "true"),
            new ReportQueryParameter("ignoreScope", false)
        };

        /// <summary>
        /// Keyed by the asset-type token that _Meta reads from the row's oid, or by the explicit
        /// type passed in. Member, PlanningRoom and any other token missing here get the
        /// scorecard's own help page instead of a type-specific one.
        /// </summary>
        private static readonly Dictionary<string, string> HelpCids = new Dictionary<string, string>
        {
            {"ScopeLabel", "ProgramScorecard"},
            {"Scope", "ProjectScorecard"},
            {"Epic", "EpicScorecard"},
            {"Team", "TeamScorecard"},
            {"Timebox", "IterationScorecard"},
            {"TeamRoom", "TeamroomScorecard"},
            {"StrategicTheme", "StrategicThemeScorecard"}
        };

        /// <summary>
        /// Set once in the constructor and never changed. Every page of a breakdown in this
        /// instance is cut at the same size, so page offsets computed in ApplyQueryPaging and the
        /// last-page test in ShouldIncludeContextlessRow agree across requests.
        /// </summary>
        private readonly int QueryPageSize;
        /// <summary>
        /// _visibility answers per-project attribute visibility for AttributeVisibleInAny.
        /// _userSettings supplies ShowWeekends to every CalculateDays call. _contextManager holds
        /// the user's current project, program, schedule and member selections. _urlResolver builds
        /// the help links in _Meta.
        /// </summary>
        private readonly IVisibilityService _visibility;
        private readonly IUserSettingsService _userSettings;
        private readonly IContextManager _contextManager;
        private readonly IUrlResolver _urlResolver;
        /// <summary>
        /// meta supplies asset types, attribute definitions and LocalNow. services runs every
        /// Query2, including the small lookups for rooms, epics and schedules. scopeResolver turns
        /// a project, program or schedule into a project list. localizer turns label keys into
        /// display text.
        /// </summary>
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly ILocalizerResolver localizer;

        /// <summary>
        /// This is midnight at the start of tomorrow, local time. With LocalNow at 14:30 on the
        /// 10th it is 00:00 on the 11th, so today counts as fully elapsed in day arithmetic.
        /// </summary>
        private DateTime EndOfToday => meta.LocalNow.Date.AddDays(1);

        /// <summary>
        /// The constructor only stores dependencies and reads one setting. No data is queried here,
        /// so a request's work and any failures from the data layer start in Execute.
        /// </summary>
        public ScorecardQuery(
            IContextManager contextManager, IUserSettingsService userSettings, IVisibilityService visibility,
            IUrlResolver urlResolver, IProvideConfigurationData config,
            IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver, ILocalizerResolver localizer
        ) : base(Name, Description, ParameterList)
        {
            _contextManager = contextManager;
            _userSettings = userSettings;
            _visibility = visibility;
            _urlResolver = urlResolver;
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.localizer = localizer;
            // This sets the page size for breakdown queries, 50 when the setting is absent. Both
            // ApplyQueryPaging and ShouldIncludeContextlessRow read it, so the two always agree.
            QueryPageSize = config.GetInt("ScorecardBreakdownQueryPageSize", 50);
        }

        /// <summary>
        /// Entry point. Without "assetType" it returns one summary row for "oid", or for the
        /// current user's context when "oid" is null. With "assetType" it returns one row per asset
        /// of that type that matches "query", with "oid" serving as the filter context, under the
        /// single key "Details".
        /// </summary>
        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            // Every value below is read from this parsed wrapper rather than from the raw
            // dictionary, so a key must appear in ParameterList to be read.
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);

            // Execute dereferences the result through IsNull on the summary path. A missing "oid"
            // therefore has to come back as an Oid object, not a null reference, for the
            // current-context summary to run.
            var oid = parameters.GetOid(meta, "oid");
            // A null asset type selects the summary path below. Any value turns the request into a
            // breakdown whose rows are of this type.
            var assetType = parameters.GetAssetType("assetType");
            // The breakdown filter string. When it is null, branches that accept it behave as
            // single-asset summaries even though "assetType" was given.
            var breakdownQuery = parameters.GetString("query");
            var breakdownSort = parameters.GetString("sort");
            // A null from GetBool falls back to false, so figures default to estimate sums rather
            // than item counts. This flag also decides whether unestimatedWorkitems is reported at
            // all.
            var byCount = parameters.GetBool("byCount") ?? false;
            // Only the epic branch reads this flag. Every other branch receives the router's
            // arguments without it.
            var ignoreScope = parameters.GetBool("ignoreScope") ?? false;
            // page stays null when not given. This leaves breakdown queries unpaged, without a
            // requested total, and any non-empty breakdown then gets its None row.
            var page = parameters.GetInt("page");
            // The summary path takes the first row and casts it to the dictionary shape. First()
            // throws when the branch returns no rows, which the planning-room branch does when its
            // projects resolve to nothing.
            if (assetType == null)
                return (Dictionary<string, List<object>>) ExecuteAssetQuery(
                    oid.IsNull ? "NULL" : oid.AssetType.ToString(), oid, byCount).First();

            // Here "assetType" picks which branch runs and what each row is. "oid" only narrows
            // the rows through AddFilterContext inside that branch.
            var results = ExecuteAssetQuery(assetType.ToString(), oid, byCount,
                breakdownQuery, breakdownSort, ignoreScope: ignoreScope, page: page);

            // Breakdown rows, plus any trailing None row, are wrapped under one key. The summary
            // path above instead returns the single row's own dictionary, so the two response
            // shapes differ.
            return new Dictionary<string, List<object>> {{"Details", results}};
        }

        /// <summary>
        /// Routes on the asset type token. "NULL" means no asset was given and the current user
        /// context is summarised. Only some branches accept a breakdown, a sort or paging; the
        /// others ignore those arguments. An unknown token throws UnavailableAssetTypeException,
        /// which answers 501.
        /// </summary>
        private List<object> ExecuteAssetQuery(string assetQueryType, Oid assetOid, bool byCount,
            string breakdownQuery = null, string breakdownSort = null,
            string noneFilterToken = null, bool ignoreScope = false, int? page = null)
        {
            // Matching is on the exact token string. "Scope" reaches the project branch and
            // "ScopeLabel" the program branch. Any other spelling, or a type without a case, falls
            // through to the default.
            switch (assetQueryType)
            {
                // This token comes from Execute or from a None-row rerun whose context oid IsNull.
                // The branch ignores the oid entirely and works from _contextManager.
                case "NULL":
                    return ExecuteForCurrentScope(byCount, noneFilterToken);
                // Projects and programs accept the full set of breakdown, sort, none-token and
                // page arguments.
                case "Scope":
                    return ExecuteForProject(assetOid, byCount, breakdownQuery, breakdownSort, noneFilterToken, page);
                case "ScopeLabel":
                    return ExecuteForProgram(assetOid, byCount, breakdownQuery, breakdownSort, noneFilterToken, page);
                // The epic branch is the only one that also takes ignoreScope.
                case "Epic":
                    return ExecuteForEpic(assetOid, byCount, breakdownQuery, breakdownSort, noneFilterToken, ignoreScope,
                        page);
                case "Team":
                    return ExecuteForTeam(assetOid, byCount, breakdownQuery, breakdownSort, noneFilterToken, page);
                case "Member":
                    return ExecuteForMember(assetOid, byCount, breakdownQuery, breakdownSort, noneFilterToken, page);
                case "Timebox":
                    // Iteration and team-room branches accept a breakdown query but no sort or
                    // page. A paged request on them returns the same single row for every page
                    // number.
                    return ExecuteForTimebox(assetOid, byCount, breakdownQuery, noneFilterToken);
                case "TeamRoom":
                    return ExecuteForTeamRoom(assetOid, byCount, breakdownQuery, noneFilterToken);
                case "PlanningRoom":
                    // Planning rooms and strategic themes receive no breakdown, sort or page, so
                    // they always summarise the oid they are handed.
                    return ExecuteForPlanningRoom(assetOid, byCount, noneFilterToken);
                case "StrategicTheme":
                    return ExecuteForStrategicTheme(assetOid, byCount, noneFilterToken);
                // Any token not listed above, such as a Story or Schedule type, ends the request
                // here with the 501 response built by UnavailableAssetTypeException.
                default:
                    throw new UnavailableAssetTypeException();
            }
        }

        /// <summary>
        /// Builds the extra "None" row that goes after a breakdown. It keeps the key set of the
        /// first breakdown row so the client gets a uniform table. Keys the summary also returned
        /// take the summary's value. Keys the summary lacks are zero-filled from the breakdown
        /// row's first item, keeping strings such as labels and turning every other value into 0.0.
        /// </summary>
        private object NoneAttributeList(object breakdownData, object summaryData)
        {
            // The breakdown row's keys decide the result's keys. A key the summary produced but
            // the breakdown row lacks is not carried over.
            var breakdownDict = breakdownData.AsDictionary();
            var summaryDict = summaryData.AsDictionary();
            var returnResults = new Dictionary<string, object>();
            foreach (var attribute in breakdownDict.Keys)
            {
                // The summary's own _meta is copied through this path. The None row therefore
                // keeps the null id and the "None" or other-epic name that _Meta gave the summary
                // run.
                if (summaryDict.Contains(attribute))
                    returnResults.Add(attribute.ToString(), summaryDict[attribute]);
                else
                {
                    // sanitizedData mirrors the fields of one data point, so the client can still
                    // render the cell with the same label.
                    var sanitizedData = new Dictionary<string, object>();
                    // Each missing value must be a non-empty List<object> whose first item
                    // converts with AsDictionary. An empty list makes First() throw.
                    var gatheredDetails = ((List<object>)breakdownDict[attribute]).First().AsDictionary();

                    // For a percentage point {label, value 25, total 40, part 10} this yields
                    // {label, value 0.0, total 0.0, part 0.0}. The label survives because it is
                    // the only string field.
                    foreach (var zeroKey in gatheredDetails.Keys)
                        sanitizedData.Add(zeroKey.ToString(),
                            gatheredDetails[zeroKey] is string ? gatheredDetails[zeroKey] : 0.0);

                    // Wrapping in a one-item list matches the List<object> shape that DataPoint
                    // and ComplexDataPoint give every other key in a row.
                    var listData = new List<object> {sanitizedData};

                    returnResults.Add(attribute.ToString(), listData);
                }
            }

            return returnResults;
        }

        /// <summary>
        /// Pages are zero-based. Page 2 with a size of 50 skips 100 rows and takes 50. Without a
        /// page the query is unbounded and no total is requested.
        /// </summary>
        private void ApplyQueryPaging(int? page, Query2 query)
        {
            // With page null, ShouldIncludeContextlessRow never reads the total, so leaving
            // NeedTotal unset costs nothing on that path.
            if (!page.HasValue)
                return;

            query.Paging = new Paging(page.Value * QueryPageSize, QueryPageSize);
            // The total is requested only when paging, because ShouldIncludeContextlessRow
            // compares against it to find the last page.
            query.NeedTotal = true;
        }

        /// <summary>
        /// The "None" row is added only once, on the last page. With a size of 50, page 1 returning
        /// 30 rows and a total of 80, 50 + 30 = 80 is not below 80, so the row is added. A page
        /// with no rows never gets it. When paging with a total of 0 it is not added. Without
        /// paging, any non-empty result gets it.
        /// </summary>
        private bool ShouldIncludeContextlessRow(int? page, int resultCount, int totalCount)
        {
            // A middle page misses out on the row. Page 0 returning 50 of a total of 120 gives 0 +
            // 50 = 50, which is below 120, so nothing is added. Page 2 returning the last 20 gives
            // 100 + 20 = 120, and the row is added there.
            return resultCount > 0 &&
                   (!page.HasValue || totalCount > 0 && !(((page.Value * QueryPageSize) + resultCount) < totalCount));
        }

        /// <summary>
        /// Project branch. It covers a single project, or, with a breakdown, one row per matching
        /// project under the "oid" context. Every rollup attribute walks open child projects
        /// through ChildrenMeAndDown and is narrowed by whichever of $Scope, $Epic, $Team, $Timebox
        /// and $TimeboxState the context binds.
        /// </summary>
        private List<object> ExecuteForProject(Oid assetOid, bool byCount, string breakdownQuery, string breakdownSort,
            string noneFilterToken, int? page)
        {
            // Rows are appended in result order, which follows the caller's sort when one was
            // given. A None row, when added, always goes last.
            var result = new List<object>();
            // Every attribute below is defined on Scope. The summary query by oid therefore relies
            // on assetOid being a project, which holds whenever the router chose this branch from
            // the oid's own type.
            var scopeClass = meta.GetAssetType("Scope");

            // Stays null in summary mode. It is set only when the given oid serves as the
            // breakdown's context.
            Oid triageScopeOid = null;
            var hasBreakdownQuery = breakdownQuery != null;

            Query2 query;
            if (hasBreakdownQuery)
            {
                query = new Query2(scopeClass);
                // The breakdown string is parsed against Scope, so it must name project
                // attributes. It alone decides which projects become rows; the context only
                // narrows what each row counts.
                query.Filter2.FromToken(breakdownQuery, scopeClass);
                // The breakdown rows are projects, so the given asset goes into the filter context
                // rather than being queried directly.
                triageScopeOid = assetOid;
                // This binding runs before the $TimeboxState and none-token steps below, so those
                // later steps can add to what it bound or replace it.
                AddFilterContext(query, triageScopeOid);

                if (breakdownSort != null)
                {
                    var sortAttr = scopeClass.GetAttributeDefinition(breakdownSort);
                    // The sort is always ascending on the attribute named by the caller. An
                    // unknown name fails in GetAttributeDefinition.
                    query.OrderBy = query.OrderBy.MajorSort(sortAttr, Order.Ascending);
                }

                // Paging is set only on the breakdown query. Summary mode asks for one asset and
                // is never paged.
                ApplyQueryPaging(page, query);
            }
            else
            {
                // Summary mode queries the project itself. $Scope is bound to the resolved project
                // list so the rollups stay inside it.
                query = new Query2(assetOid);
                // The trailing false arguments sit where ExecuteForCurrentScope passes
                // ShowClosedProjects and !ScopeRollup. Here, closed projects are not requested and
                // rollup is not switched off, whatever the user chose.
                query.FilterContext.Add("$Scope",
                    ResolveScope(scopeResolver, assetOid, Oid.Null, Oid.Null, Oid.Null, false, false));
            }

            // Only a team context limits the counts to work in active iterations. Elsewhere
            // $TimeboxState is left unbound by this method.
            if (assetOid.AssetType == meta.GetAssetType("Team"))
                query.FilterContext.Add("$TimeboxState", "ACTV");


            // Each total and closed pair shares one filter apart from the state test, so percent
            // complete compares like with like. "byCount" switches both between item counts and
            // estimate sums.
            var totalPrimaryWorkitemCountAttr =
                scopeClass.GetAttributeDefinition($"ChildrenMeAndDown[AssetState!='Closed'].Workitems:PrimaryWorkitem[Scope=$Scope;AssetState!='Dead';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Pairs with the total just above. It walks the same tree with the same terms, except
            // that only items whose EffectiveAssetState is Closed count. This gives the part for
            // actualComplete.
            var closedPrimaryWorkitemCountAttr =
                scopeClass.GetAttributeDefinition($"ChildrenMeAndDown[AssetState!='Closed'].Workitems:PrimaryWorkitem[Scope=$Scope;EffectiveAssetState='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // These are the project's own stored dates, read directly. The program and
            // current-context branches instead take the minimum and maximum over child projects.
            var beginDateAttr = scopeClass.GetAttributeDefinition("BeginDate");
            var endDateAttr = scopeClass.GetAttributeDefinition("EndDate");

            // Counts open stories whose Estimate is empty. Divided against storyCountAttr's
            // open-story count, it gives unestimatedWorkitems, which is only reported outside
            // count mode.
            var unestimatedAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:Story[Scope=$Scope;EffectiveAssetState!='Closed';Estimate='';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            var estimateAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:PrimaryWorkitem[AssetState!='Dead';Estimate!='';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            // Children, not ChildrenMeAndDown. A project with two open children, each with three
            // open children of its own, reports a scopeCount of 2.
            var activeChildAttr =
                scopeClass.GetAttributeDefinition(
                    "Children[AssetState!='Closed'].@Count");

            // Open stories only. This value is the story share's part and also the denominator of
            // the unestimated share, so it appears twice in each row.
            var storyCountAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:Story[Scope=$Scope;EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            // Defect and test-set counts join the story count in
            // CalculateTotalPrimaryWorkitemCount only when their asset types are visible.
            // Otherwise they are read but left out of the share denominator.
            var defectCountAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:Defect[Scope=$Scope;EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            var testSetCountAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:TestSet[Scope=$Scope;EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            // An open primary item counts once if it has at least one open blocking issue, however
            // many such issues it has.
            var blockedItemsAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:PrimaryWorkitem[Scope=$Scope;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            // The project's name becomes the row name in _meta, unless the row is a None row.
            var nameAttr = scopeClass.GetAttributeDefinition("Name");

            // Despite its name, this sums recorded Actuals values. The loop reports it under
            // totalEffort, and only when effort tracking is on.
            var detailEstimateAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems[Scope=$Scope;ParentAndMe.Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Actuals.Value.@Sum");

            // Sums DetailEstimate over non-dead items. The loop reports it under detailEstimate,
            // the opposite pairing from what the two variable names suggest.
            var totalEffortAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems[ParentAndMe.Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].DetailEstimate.@Sum");

            var totalToDoAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems[ParentAndMe.Super=$Epic;Scope=$Scope;AssetState!='Dead';Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].ToDo.@Sum");

            // Unlike the plain total, this keeps items whose epic lies outside $NoneScope or
            // equals $Epic. $NoneScope is bound only for the "None" epic row.
            var totalPrimaryWorkitemEstimateAttr =
                scopeClass.GetAttributeDefinition(
                    $"ChildrenMeAndDown[AssetState!='Closed'].Workitems:PrimaryWorkitem[Scope=$Scope;(Super.Scope!=$NoneScope|Super=$Epic);Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // The "-SuperAndUp[Scope=$Scope]" term keeps only top-level epics within the scope. An
            // epic whose parent also matches is left out, so a parent and a child are not summed
            // twice.
            var totalSwagAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:Epic[-SuperAndUp[Scope=$Scope];Super=$Epic;Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Swag.@Sum");

            // Counts top-level epics with an empty Swag. It uses the same -SuperAndUp test as the
            // swag sum and adds its own Scope=$Scope term.
            var epicsWithoutSwagAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:Epic[Swag='';-SuperAndUp[Scope=$Scope];Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            // Sums Value over top-level epics in the same way as swag. It is reported as
            // totalValue on summary rows only.
            var totalValueAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:Epic[-SuperAndUp[Scope=$Scope];Super=$Epic;Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Value.@Sum");

            // DistinctCount counts each team once, so ten open items split between two teams give
            // 2. Dead teams are excluded by the Team.AssetState term.
            var teamCountAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems[AssetState!='Closed';ParentAndMe.Super=$Epic;Team=$Team;Team.AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Team.@DistinctCount");

            // Closed primary items changed since $weeksAgo. It has no Scope=$Scope term, so only
            // the ChildrenMeAndDown walk limits which projects contribute.
            var productivityAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[AssetState!='Closed'].Workitems:PrimaryWorkitem[Team=$Team;Super=$Epic;EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

            // Capacity is read straight off the project, not through ChildrenMeAndDown. Its filter
            // repeats Timebox.State.Code=$TimeboxState; the repeat has no effect on the result.
            var totalCapacityAttr =
                scopeClass.GetAttributeDefinition(
                    "Capacities[Member=$Member;Scope=$Scope;Team=$Team;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Closed';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Value.@Sum");

            // Parent and grandparent oids and names feed the _meta hierarchy. They pass through
            // ToString, so the client receives oid tokens and plain names.
            var parentAttr = scopeClass.GetAttributeDefinition("Parent");
            var parentNameAttr = scopeClass.GetAttributeDefinition("Parent.Name");
            var grandParentAttr = scopeClass.GetAttributeDefinition("Parent.Parent");
            var grandParentNameAttr = scopeClass.GetAttributeDefinition("Parent.Parent.Name");
            // The planning level's name is passed to _Meta as the type, replacing the asset type
            // as the row's type label.
            var planningLevelAttr = scopeClass.GetAttributeDefinition("PlanningLevel.Name");

            // A breakdown of projects under a non-project context gives each row only its own work
            // items, not its descendants'. Under a project context the child rollup is kept.
            if (hasBreakdownQuery && assetOid.AssetType != meta.GetAssetType("Scope"))
            {
                // Same terms as the default total, minus the ChildrenMeAndDown walk, so each
                // project row counts only its own items.
                totalPrimaryWorkitemCountAttr =
                    scopeClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[Scope=$Scope;AssetState!='Dead';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].{(byCount ? "@Count" : "Estimate.@Sum")}");

                closedPrimaryWorkitemCountAttr =
                    scopeClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[Scope=$Scope;EffectiveAssetState='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].{(byCount ? "@Count" : "Estimate.@Sum")}");

                unestimatedAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:Story[Scope=$Scope;EffectiveAssetState!='Closed';Estimate='';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

                estimateAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[AssetState!='Dead';Estimate!='';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

                storyCountAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:Story[Scope=$Scope;EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

                defectCountAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:Defect[Scope=$Scope;EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

                testSetCountAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:TestSet[Scope=$Scope;EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

                blockedItemsAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Scope=$Scope;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

                // Besides dropping the walk, this version also limits Actuals to $Timebox, which
                // the default definition does not.
                detailEstimateAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems[Scope=$Scope;ParentAndMe.Super=$Epic;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Actuals[Timebox=$Timebox].Value.@Sum");

                totalEffortAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems[ParentAndMe.Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].DetailEstimate.@Sum");

                totalToDoAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems[ParentAndMe.Super=$Epic;Scope=$Scope;AssetState!='Dead';Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].ToDo.@Sum");

                // Keeps the $NoneScope alternative of the default definition while dropping the
                // walk.
                totalPrimaryWorkitemEstimateAttr =
                    scopeClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[Scope=$Scope;(Super.Scope!=$NoneScope|Super=$Epic);Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].{(byCount ? "@Count" : "Estimate.@Sum")}");

                productivityAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Team=$Team;Super=$Epic;EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].@Count");

                totalCapacityAttr =
                    scopeClass.GetAttributeDefinition(
                        "Capacities[Member=$Member;Scope=$Scope;Team=$Team;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Closed';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Value.@Sum");
            }
            // These definitions serve the "None" epic row. They count work with no epic or with an
            // epic that is not Active, and drop work already under an epic in this scope.
            if (noneFilterToken == "$Epic")
            {
                // The alternation keeps items that have no epic above their own or their parent
                // primary item, or whose epic there is not Active. This is how work outside any
                // active epic is gathered.
                teamCountAttr =
                    scopeClass.GetAttributeDefinition(
                        "ChildrenMeAndDown[AssetState!='Closed'].Workitems[AssetState!='Closed';(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Team.@DistinctCount");

                // These three walk ChildrenMeAndDown without the open-project filter used
                // elsewhere, so closed child projects also contribute to the None epic row.
                detailEstimateAttr =
                    scopeClass.GetAttributeDefinition(
                        "ChildrenMeAndDown.Workitems[Scope=$Scope;(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Super.SuperAndUp.Scope!=$Scope;Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].Actuals.Value.@Sum");

                totalEffortAttr =
                    scopeClass.GetAttributeDefinition(
                        "ChildrenMeAndDown.Workitems[(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Super.SuperAndUp.Scope!=$Scope;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox;Timebox.State.Code=$TimeboxState].DetailEstimate.@Sum");

                totalToDoAttr =
                    scopeClass.GetAttributeDefinition(
                        "ChildrenMeAndDown.Workitems[(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Super.SuperAndUp.Scope!=$Scope;Scope=$Scope;AssetState!='Dead';Team=$Team;Timebox=$Timebox;Timebox.State.Code=$TimeboxState].ToDo.@Sum");
            }


            // Every attribute read in the loop must be selected here. Reading an unselected
            // attribute from a result asset fails.
            query.Selection.Add(
                totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr, beginDateAttr,
                endDateAttr, unestimatedAttr, estimateAttr, activeChildAttr, storyCountAttr, defectCountAttr,
                testSetCountAttr, blockedItemsAttr, nameAttr,
                totalPrimaryWorkitemEstimateAttr, totalSwagAttr, epicsWithoutSwagAttr, parentAttr, parentNameAttr,
                grandParentAttr, grandParentNameAttr, totalToDoAttr, teamCountAttr, totalEffortAttr,
                productivityAttr, totalCapacityAttr, detailEstimateAttr, planningLevelAttr, totalValueAttr);
            
            // The window starts four weeks before now. It matches the divisor 4 used for
            // productivity, so the rate comes out as closings per week.
            query.FilterContext.Add("$weeksAgo",
                CubeQuery.DateIncrement(CubeQuery.TimeInterval.Week, meta.LocalNow, -4));

            // A "None" row binds its breakdown token to Oid.Null. Any value already set for that
            // token, for example by AddFilterContext, is removed first so the null binding is the
            // one used.
            if (noneFilterToken != null)
            {
                if (noneFilterToken == "$Epic")
                {
                    // Only the "None" epic row needs $NoneScope, which the reworked estimate
                    // filter above refers to.
                    query.FilterContext.Add("$NoneScope", assetOid);
                }
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            // One round trip returns every selected rollup for every row. In paged mode it also
            // fills TotalAvailable for the None-row decision below.
            var queryResult = services.Retrieve(query);

            // Here the rows are projects, so their own oids are the project list against which
            // visibility is judged.
            var queryOids = queryResult.Assets.Select(asset => asset.Oid).ToList();

            // Visibility is judged against the returned projects, so a column hidden in all of
            // them is dropped from every row.
            var removals = DetermineVisibility(queryOids);

            foreach (var queryResultAsset in queryResult.Assets)
            {
                // The row's own oid, used for the _meta id. For a None row, _Meta blanks the id
                // regardless of this value.
                var assetResult = queryResultAsset.Oid;

                var results = new Dictionary<string, List<object>>();

                // Left is the total and right the closed part. Both are counts or estimate sums
                // depending on byCount, so the ratio compares like with like.
                var actualCompleteLeft =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemCountAttr));

                var actualCompleteRight =
                    ToDouble(queryResultAsset.GetAttributeValue(closedPrimaryWorkitemCountAttr));

                // This cast requires every returned project to have a BeginDate and throws when
                // one does not.
                var beginDate =
                    (DateTime) queryResultAsset.GetAttributeValue(beginDateAttr);

                // A project with no EndDate is treated as ending tonight. Days remaining is then 0
                // and expected progress reaches 100%.
                var endDate =
                    queryResultAsset.GetAttributeValueOrDefault(endDateAttr, EndOfToday);

                var unestimated =
                    ToDouble(queryResultAsset.GetAttributeValue(unestimatedAttr));

                // Read from the direct-children count, not from the resolved project list used by
                // the current-context branch.
                var scopeCount =
                    ToDouble(queryResultAsset.GetAttributeValue(activeChildAttr));

                var activeWorkitems =
                    ToDouble(queryResultAsset.GetAttributeValue(storyCountAttr));
                var defects =
                    ToDouble(queryResultAsset.GetAttributeValue(defectCountAttr));
                var testSets =
                    ToDouble(queryResultAsset.GetAttributeValue(testSetCountAttr));

                // With effort tracking off the query still runs, but the value is forced to 0 and
                // the column is later removed by DetermineVisibility.
                var recordedEffort =
                    Global.EffortTracking
                        ? ToDouble(queryResultAsset.GetAttributeValue(detailEstimateAttr))
                        : 0.0;

                var blockedItemsLeft =
                    ToDouble(queryResultAsset.GetAttributeValue(blockedItemsAttr));

                // Uses the $NoneScope-aware definition. On the None epic row it therefore keeps
                // items whose epic sits outside the project.
                var totalEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemEstimateAttr));

                // Sum of top-level epic swag. It is only emitted on the summary row.
                var swag =
                    ToDouble(queryResultAsset.GetAttributeValue(totalSwagAttr));

                var epicsWithoutSwag =
                    ToDouble(queryResultAsset.GetAttributeValue(epicsWithoutSwagAttr));

                // These four values are only used after ToString, as token and name pairs for the
                // hierarchy.
                var parent = queryResultAsset.GetAttributeValue(parentAttr);
                var parentName = queryResultAsset.GetAttributeValue(parentNameAttr);
                var gpa = queryResultAsset.GetAttributeValue(grandParentAttr);
                var gpaName = queryResultAsset.GetAttributeValue(grandParentNameAttr);

                var toDo = ToDouble(queryResultAsset.GetAttributeValue(totalToDoAttr));

                var detailEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(totalEffortAttr));

                // Compared with zero below, so a project whose open work names no team gets no
                // teamCount key at all.
                var totalTeamCount =
                    ToDouble(queryResultAsset.GetAttributeValue(teamCountAttr));

                var productivity =
                    ToDouble(queryResultAsset.GetAttributeValue(productivityAttr));

                // Capacity is read for every row but only shown for iteration and team-room
                // breakdown contexts.
                var totalCapacity =
                    ToDouble(queryResultAsset.GetAttributeValue(totalCapacityAttr));

                var planningLevel =
                    queryResultAsset.GetAttributeValue(planningLevelAttr);

                var totalValue =
                    ToDouble(queryResultAsset.GetAttributeValue(totalValueAttr));

                // Divisor for productivity, matching the -4 weeks bound to $weeksAgo. Twelve
                // closings in the window give a rate of 3 per week.
                const double weeksAgo = 4;

                // The user's ShowWeekends setting is passed straight through. Expected progress
                // and days remaining therefore follow that preference for every row.
                var days = CalculateDays(beginDate, endDate, _userSettings.ShowWeekends);

                // This total is the denominator of the story, defect and test-set shares. With
                // defects hidden, 10 stories and 5 defects give a total of 10, not 15.
                var workitemTotal = CalculateTotalPrimaryWorkitemCount(activeWorkitems, defects, testSets);


                // The hierarchy lists the grandparent first, then the parent, each as a token and
                // name pair.
                results.Add("_meta", _Meta(
                    assetResult,
                    queryResultAsset.GetAttributeValue(nameAttr).ToString(),
                    beginDate, endDate, noneFilterToken,
                    new[] { new[] { gpa.ToString(), gpaName.ToString() }, new[] { parent.ToString(), parentName.ToString() } },
                    planningLevel.ToString(), null
                ));
                // Schedule, swag, value and scope counts describe only a single summary. Breakdown
                // rows leave them out.
                if (!hasBreakdownQuery)
                {
                    // Expected progress is past days over total days. Five of twenty days gone
                    // gives 25%.
                    results.Add("expectedComplete",
                        PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                            days.TotalDays, days.PastDays));
                    // RemainingDays comes directly from the TotalAndPastDays computed above, so it
                    // shares the weekend rule.
                    results.Add("daysRemaining",
                        DataPoint("Scorecard'Element'DaysRemaining",
                            days.RemainingDays));
                    results.Add("totalSwag",
                        DataPoint("Scorecard'Element'TotalSwag", swag));
                    results.Add("epicsWithoutSwag",
                        DataPoint("Scorecard'Element'EpicsWithoutSwag",
                            epicsWithoutSwag));
                    // Team count is shown only when positive, so a project with no team work has
                    // no team column.
                    if (totalTeamCount > 0)
                    {
                        results.Add(
                            "teamCount",
                            DataPoint("Scorecard'Element'TeamCount",
                                totalTeamCount));
                    }
                    // Counts direct open child projects, as read from activeChildAttr.
                    results.Add("scopeCount",
                        DataPoint("Scorecard'Element'ScopeCount", scopeCount));
                    results.Add("totalValue",
                        DataPoint("Scorecard'Element'TotalValue", totalValue));
                }
                else if (assetOid.AssetType == meta.GetAssetType("Team") || noneFilterToken == "$Team")
                {
                    // noneFilterToken "$Team" arrives here when ExecuteForTeam asks for its None
                    // row under a project context.
                    results.Add("toDo",
                        DataPoint("Scorecard'Element'ToDo", toDo));
                    results.Add("detailEstimate",
                        DataPoint("Scorecard'Element'DetailEstimate",
                            detailEstimate));
                }
                else if (assetOid.AssetType == meta.GetAssetType("Timebox") ||
                         assetOid.AssetType == meta.GetAssetType("TeamRoom"))
                {
                    // A NaN capacity is reported as 0, so the client always receives a number.
                    results.Add("totalCapacity",
                        DataPoint("Scorecard'Element'TotalCapacity",
                            double.IsNaN(totalCapacity) ? 0 : totalCapacity));
                    results.Add("toDo", DataPoint("Scorecard'Element'ToDo",
                        toDo));
                    results.Add("detailEstimate",
                        DataPoint("Scorecard'Element'DetailEstimate",
                            detailEstimate));
                }


                // Percent complete is closed over total. Ten closed out of forty gives 25%, and a
                // total below 1 gives 0.
                results.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        actualCompleteLeft, actualCompleteRight));
                // In count mode estimates are not read, so the unestimated share has no meaning
                // and is skipped.
                if (!byCount)
                {
                    // The share is unestimated stories out of open stories. For example, 3 of 12
                    // gives 25%.
                    results.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            activeWorkitems, unestimated));
                }
                // The share of open stories in the visible open work. Six stories out of a total
                // of 10 gives 60%.
                results.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        workitemTotal, activeWorkitems));
                // Defect share over the same denominator. DetermineVisibility removes the key when
                // defects are hidden.
                results.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        workitemTotal, defects));
                results.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        workitemTotal, testSets));
                // recordedEffort holds summed Actuals. A NaN sum is reported as 0.
                results.Add("totalEffort",
                    DataPoint("Scorecard'Element'TotalEffort",
                        double.IsNaN(recordedEffort) ? 0 : recordedEffort));
                results.Add("blockedCount",
                    DataPoint("Scorecard'Element'BlockedItemCount", blockedItemsLeft));
                // Iteration and team-room breakdowns omit productivity. The window is a fixed four
                // weeks and does not follow the iteration.
                if (!hasBreakdownQuery ||
                    (assetOid.AssetType != meta.GetAssetType("Timebox") &&
                     assetOid.AssetType != meta.GetAssetType("TeamRoom")))
                {
                    results.Add("productivity",
                        RateCalculationDataPoint("Scorecard'Element'Productivity",
                            Convert.ToDouble(productivity), Convert.ToDouble(weeksAgo)));
                }

                // The label tells the client whether the number is a count or an estimate sum. The
                // key stays the same either way.
                results.Add("totalEstimate",
                    DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                        totalEstimate));
                // Contribution carries the raw total estimate. The share of the whole is left to
                // the consumer.
                results.Add("contributionEstimate",
                    DataPoint("Scorecard'Element'PercentContribution",
                        totalEstimate));

                // Removals are applied only after every key is added. Keys a row never had are
                // skipped silently.
                result.Add(FilterForVisibility(results, removals));
            }
            // The "None" row reruns this same asset type with no breakdown, binding "$Scope" to
            // null. FirstOrDefault passes null when that run is empty, and NoneAttributeList then
            // converts it with AsDictionary.
            if (hasBreakdownQuery && ShouldIncludeContextlessRow(page, result.Count, queryResult.TotalAvailable))
                result.Add(NoneAttributeList(result.First(),
                    ExecuteAssetQuery(assetOid.IsNull ? "NULL" : assetOid.AssetType.Token,
                        assetOid, byCount, noneFilterToken: "$Scope").FirstOrDefault()));
            return result;
        }

        /// <summary>
        /// Program branch. A program groups projects through "Scopes", and each rollup walks the
        /// open projects labelled with it.
        /// </summary>
        private List<object> ExecuteForProgram(Oid assetOid, bool byCount, string breakdownQuery, string breakdownSort,
            string noneFilterToken, int? page)
        {
            var result = new List<object>();
            // Program rows are ScopeLabel assets. Every attribute reaches projects through the
            // Scopes relation, which is limited to open projects.
            var scopeLabelClass = meta.GetAssetType("ScopeLabel");

            // Set only in breakdown mode. It is handed to AddFilterContext again after the
            // selection is built.
            Oid triageScopeOid = null;
            var hasBreakdownQuery = breakdownQuery != null;

            Query2 query;
            if (hasBreakdownQuery)
            {
                // Breakdown rows are programs matching the caller's filter, parsed against
                // ScopeLabel.
                query = new Query2(scopeLabelClass);
                query.Filter2.FromToken(breakdownQuery, scopeLabelClass);
                triageScopeOid = assetOid;
                // Binds the context's tokens, such as $Scope for a project context or $Team for a
                // team context.
                AddFilterContext(query, triageScopeOid);

                // The active-iteration limit applies only to a breakdown under a team.
                if (assetOid.AssetType == meta.GetAssetType("Team"))
                    query.FilterContext.Add("$TimeboxState", "ACTV");

                if (breakdownSort != null)
                {
                    var sortAttr = scopeLabelClass.GetAttributeDefinition(breakdownSort);
                    query.OrderBy = query.OrderBy.MajorSort(sortAttr, Order.Ascending);
                }

                ApplyQueryPaging(page, query);
            }
            else
            {
                // Summary mode queries the program itself, so exactly the given program forms the
                // row.
                query = new Query2(assetOid);
                // $ScopeLabel is bound so that the ChildrenAndDown terms below can exclude
                // sub-projects that carry this label themselves.
                query.FilterContext.Add("$ScopeLabel", assetOid);
                // $Scope becomes the program's resolved project list. The epicsWithoutSwag
                // definition below depends on it for its top-level test.
                query.FilterContext.Add("$Scope",
                    ResolveScope(scopeResolver, assetOid, Oid.Null, Oid.Null, Oid.Null, false, false));
            }

            // Counts walk the labelled open projects and every descendant of each. A descendant
            // project without the label is still counted through this walk.
            var totalPrimaryWorkitemCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    $"Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:PrimaryWorkitem[AssetState!='Dead';Super=$Epic;Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var closedPrimaryWorkitemCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    $"Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Super=$Epic;Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var unestimatedAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:Story[EffectiveAssetState!='Closed';Estimate='';Super=$Epic;Team=$Team].@Count");

            var estimateAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:PrimaryWorkitem[AssetState!='Dead';Estimate!='';Super=$Epic;Team=$Team].@Count");

            // Counts the program's open labelled projects directly, giving scopeCount. Descendants
            // are not included.
            var activeChildCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].@Count");

            // This returns the list of open project oids, not a count. It feeds the visibility
            // check below.
            var activeChildAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed']");

            var storyCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:Story[EffectiveAssetState!='Closed';Super=$Epic;Team=$Team].@Count");

            var defectCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:Defect[EffectiveAssetState!='Closed';Super=$Epic;Team=$Team].@Count");

            var testSetCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:TestSet[EffectiveAssetState!='Closed';Super=$Epic;Team=$Team].@Count");

            // Blocked open primary items across labelled projects and their descendants.
            var blockedItemsAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:PrimaryWorkitem[BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Super=$Epic;Team=$Team].@Count");

            var nameAttr = scopeLabelClass.GetAttributeDefinition("Name");

            // Actuals from primary items in labelled projects and their child items. Descendant
            // projects without the label are added from childrenAndDownTimeboxAttr in the loop.
            var detailEstimateAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].Workitems:PrimaryWorkitem[Super=$Epic;Team=$Team;AssetState!='Dead'].ChildrenMeAndDown[AssetState!='Dead'].Actuals.Value.@Sum");

            // Only the labelled projects' own primary items, with no descendant walk. Descendant
            // projects without the label are added from childrenAndDownEstimateAttr in the loop.
            var totalPrimaryWorkitemEstimateAttr =
                scopeLabelClass.GetAttributeDefinition(
                    $"Scopes[AssetState!='Closed'].Workitems:PrimaryWorkitem[Super=$Epic;Team=$Team;AssetState!='Dead'].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // An epic counts as top-level when no ancestor epic sits in a project carrying this
            // label. A child epic under a labelled parent is therefore not summed twice.
            var swagAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].Workitems:Epic[-SuperAndUp[Scope.ScopeLabels=$ScopeLabel];Super=$Epic;Team=$Team;AssetState!='Dead'].Swag.@Sum");

            // Unlike the swag sum, its top-level test uses the $Scope project list rather than the
            // label, and it walks descendants.
            var epicsWithoutSwagAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:Epic[Swag='';-SuperAndUp[Scope=$Scope];Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead'].@Count");

            // Walks descendants as the counts do. Dead teams are excluded and each team is counted
            // once.
            var teamCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems[AssetState!='Closed';Super=$Epic;Team=$Team;Team.AssetState!='Dead'].Team.@DistinctCount");

            // Unlike the project branch, this limits productivity to items in active iterations
            // and counts distinct items.
            var productivityAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenMeAndDown.Workitems:PrimaryWorkitem[Timebox.State.Code='ACTV';Team=$Team;Super=$Epic;EffectiveAssetState='Closed';ChangeDate>$weeksAgo].@DistinctCount");

            // This counts open projects, and their descendants, that have no EndDate. Any such
            // project makes the program open-ended.
            var nullEndScopeCountAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed';-EndDate].ChildrenMeAndDown.@Count");

            // The program begins at the earliest begin date among its open labelled projects and
            // their descendants. The next definition gives the latest end date.
            var beginDateAttr =
                scopeLabelClass.GetAttributeDefinition("Scopes[AssetState!='Closed'].ChildrenMeAndDown.BeginDate.@MinDate");

            var endDateAttr =
                scopeLabelClass.GetAttributeDefinition("Scopes[AssetState!='Closed'].ChildrenMeAndDown.EndDate.@MaxDate");

            // The "childrenAndDown" attributes add work in descendant projects that lack this
            // label. The walk from "Scopes" alone does not reach them, and labelled descendants
            // are left out so they are not counted twice.
            var childrenAndDownTimeboxAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenAndDown[ScopeLabels!=$ScopeLabel;AssetState!='Dead'].Workitems:PrimaryWorkitem[Super=$Epic;Team=$Team].ChildrenMeAndDown.Actuals.Value.@Sum");

            // Top-level epic values in labelled projects. Unlabelled descendants are added from
            // childrenAndDownValueAttr in the loop.
            var totalValueAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].Workitems:Epic[-SuperAndUp[Scope.ScopeLabels=$ScopeLabel];Super=$Epic;Team=$Team;AssetState!='Dead'].Value.@Sum");

            // Estimate or count in descendant projects that do not carry the label, added to
            // totalEstimate.
            var childrenAndDownEstimateAttr =
                scopeLabelClass.GetAttributeDefinition(
                    $"Scopes[AssetState!='Closed'].ChildrenAndDown[ScopeLabels!=$ScopeLabel;AssetState!='Dead'].Workitems:PrimaryWorkitem[Super=$Epic;Team=$Team;AssetState!='Dead'].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var childrenAndDownSwagAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenAndDown[ScopeLabels!=$ScopeLabel;AssetState!='Dead'].Workitems:Epic[-SuperAndUp[Scope.ScopeLabels=$ScopeLabel];Super=$Epic;Team=$Team;AssetState!='Dead'].Swag.@Sum");

            var childrenAndDownValueAttr =
                scopeLabelClass.GetAttributeDefinition(
                    "Scopes[AssetState!='Closed'].ChildrenAndDown[ScopeLabels!=$ScopeLabel;AssetState!='Dead'].Workitems:Epic[-SuperAndUp[Scope.ScopeLabels=$ScopeLabel];Super=$Epic;Team=$Team;AssetState!='Dead'].Value.@Sum");

            // Every attribute read in the loop must be listed here, plus activeChildAttr, which
            // only feeds visibility.
            query.Selection.Add(
                totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr, unestimatedAttr, estimateAttr,
                activeChildCountAttr, storyCountAttr, defectCountAttr,
                testSetCountAttr,
                blockedItemsAttr, nameAttr, totalPrimaryWorkitemEstimateAttr, childrenAndDownEstimateAttr, swagAttr,
                childrenAndDownSwagAttr, epicsWithoutSwagAttr, teamCountAttr, productivityAttr, beginDateAttr,
                endDateAttr, nullEndScopeCountAttr, detailEstimateAttr, childrenAndDownTimeboxAttr, activeChildAttr,
                totalValueAttr, childrenAndDownValueAttr);
            // In summary mode triageScopeOid is null, so this returns at once.
            AddFilterContext(query, triageScopeOid);

            // Four weeks back from now, matching the divisor 4 used for productivity.
            query.FilterContext.Add("$weeksAgo",
                CubeQuery.DateIncrement(CubeQuery.TimeInterval.Week, meta.LocalNow, -4));

            if (noneFilterToken != null)
            {
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            // A single round trip returns every program row with its rollups.
            var queryResult = services.Retrieve(query);

            // Visibility is judged per project in the program, not on the program asset.
            var queryOids = queryResult.Assets.SelectMany(asset => asset.GetAttributeValues(activeChildAttr).Cast<Oid>()).ToList();

            // Evaluated once for all rows, so a column hidden in every labelled project of every
            // returned program is dropped from each row.
            var removals = DetermineVisibility(queryOids);

            foreach (var queryResultAsset in queryResult.Assets)
            {
                var results = new Dictionary<string, List<object>>();

                var assetResult = queryResultAsset.Oid;

                // Total and closed parts for actualComplete, walked across labelled projects and
                // their descendants.
                var actualCompleteLeft =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemCountAttr));

                var actualCompleteRight =
                    ToDouble(queryResultAsset.GetAttributeValue(closedPrimaryWorkitemCountAttr));

                var unestimated =
                    ToDouble(queryResultAsset.GetAttributeValue(unestimatedAttr));

                // Counts open labelled projects only.
                var scopeCount =
                    ToDouble(queryResultAsset.GetAttributeValue(activeChildCountAttr));

                var activeWorkitems =
                    ToDouble(queryResultAsset.GetAttributeValue(storyCountAttr));
                var defects =
                    ToDouble(queryResultAsset.GetAttributeValue(defectCountAttr));
                var testSets =
                    ToDouble(queryResultAsset.GetAttributeValue(testSetCountAttr));

                // Effort is actuals in the labelled projects plus actuals in unlabelled descendant
                // projects.
                var detailEstimate =
                    Global.EffortTracking
                        ? ToDouble(queryResultAsset.GetAttributeValue(detailEstimateAttr)) +
                          ToDoublePadZeroes(queryResultAsset.GetAttributeValue(childrenAndDownTimeboxAttr))
                        : 0.0;

                var blockedItemsLeft =
                    ToDouble(queryResultAsset.GetAttributeValue(blockedItemsAttr));

                // Estimate in labelled projects plus unlabelled descendants. For example, 30 and
                // 12 give 42.
                var totalEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemEstimateAttr)) +
                    ToDoublePadZeroes(queryResultAsset.GetAttributeValue(childrenAndDownEstimateAttr));

                // Swag is summed the same way: labelled projects first, unlabelled descendants
                // second.
                var swag =
                    ToDouble(queryResultAsset.GetAttributeValue(swagAttr)) +
                    ToDoublePadZeroes(queryResultAsset.GetAttributeValue(childrenAndDownSwagAttr));

                var epicsWithoutSwag =
                    ToDouble(queryResultAsset.GetAttributeValue(epicsWithoutSwagAttr));

                var teamCount =
                    ToDouble(queryResultAsset.GetAttributeValue(teamCountAttr));

                var productivity =
                    ToDouble(queryResultAsset.GetAttributeValue(productivityAttr));

                // A program with no begin date among its projects gives null. CalculateDays then
                // returns the default counts.
                var beginDate = queryResultAsset.GetAttributeValueOrDefault<DateTime?>(beginDateAttr);

                // True when any open labelled project, or any of its descendants, lacks an end
                // date.
                var hasNullEndDate = ToDouble(queryResultAsset.GetAttributeValue(nullEndScopeCountAttr)) > 0;

                // Latest end date, or null when none is set.
                var endDate = queryResultAsset.GetAttributeValueOrDefault<DateTime?>(endDateAttr);

                // Value follows the same two-part sum as estimate and swag.
                var totalValue = ToDouble(queryResultAsset.GetAttributeValue(totalValueAttr)) +
                                 ToDoublePadZeroes(queryResultAsset.GetAttributeValue(childrenAndDownValueAttr));

                const double weeksAgo = 4;

                // An open-ended project pushes the program end to tonight. A fixed end in the
                // future is kept. For example, a program ending yesterday that has an open-ended
                // project ends tonight.
                if (hasNullEndDate && (!endDate.HasValue || endDate < EndOfToday))
                    endDate = EndOfToday;

                var days = CalculateDays(beginDate, endDate, _userSettings.ShowWeekends);

                var workitemTotal = CalculateTotalPrimaryWorkitemCount(activeWorkitems, defects, testSets);

                // Program rows carry no hierarchy or type override, so the type label comes from
                // the ScopeLabel token.
                results.Add("_meta", _Meta(assetResult, queryResultAsset.GetAttributeValue(nameAttr).ToString(),
                    beginDate, endDate, noneFilterToken));

                if (!hasBreakdownQuery)
                {
                    results.Add("expectedComplete",
                        PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                            days.TotalDays, days.PastDays));
                    results.Add("daysRemaining",
                        DataPoint("Scorecard'Element'DaysRemaining",
                            days.RemainingDays));
                    // Counts open labelled projects, shown on the summary only.
                    results.Add("scopeCount",
                        DataPoint("Scorecard'Element'ScopeCount", scopeCount));
                    results.Add("totalSwag",
                        DataPoint("Scorecard'Element'TotalSwag", swag));
                    results.Add("epicsWithoutSwag",
                        DataPoint("Scorecard'Element'EpicsWithoutSwag",
                            epicsWithoutSwag));
                    results.Add("totalValue",
                        DataPoint("Scorecard'Element'TotalValue",
                            totalValue));
                    if (teamCount > 0)
                    {
                        results.Add(
                            "teamCount",
                            DataPoint("Scorecard'Element'TeamCount",
                                teamCount));
                    }
                }

                results.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        actualCompleteLeft, actualCompleteRight));
                if (!byCount)
                {
                    results.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            activeWorkitems, unestimated));
                }
                results.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        workitemTotal, activeWorkitems));
                results.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        workitemTotal, defects));
                results.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        workitemTotal, testSets));
                // Unlike the project branch, every program row gets productivity, breakdown or
                // not.
                results.Add("productivity",
                    RateCalculationDataPoint("Scorecard'Element'Productivity",
                        Convert.ToDouble(productivity), Convert.ToDouble(weeksAgo)));
                results.Add("totalEffort",
                    DataPoint("Scorecard'Element'TotalEffort",
                        double.IsNaN(detailEstimate) ? 0 : detailEstimate));
                results.Add("blockedCount",
                    DataPoint("Scorecard'Element'BlockedItemCount", blockedItemsLeft));

                results.Add("totalEstimate",
                    DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                        totalEstimate));
                results.Add("contributionEstimate",
                    DataPoint("Scorecard'Element'PercentContribution",
                        totalEstimate));

                result.Add(FilterForVisibility(results, removals));
            }
            // A program breakdown's None row reruns the context's branch with $ScopeLabel bound to
            // Oid.Null. First() throws if that rerun returns no row.
            if (hasBreakdownQuery && ShouldIncludeContextlessRow(page, result.Count, queryResult.TotalAvailable))
                result.Add(NoneAttributeList(result.First(),
                    ExecuteAssetQuery(assetOid.IsNull ? "NULL" : assetOid.AssetType.Token,
                        assetOid, byCount, noneFilterToken: "$ScopeLabel").First()));
            return result;
        }

        /// <summary>
        /// Planning-room branch. The room's project, program, schedule and theme resolve to a
        /// project set. The query returns one row per project and this method folds them into a
        /// single summary row.
        /// </summary>
        private List<object> ExecuteForPlanningRoom(Oid assetOid, bool byCount, string noneFilterToken)
        {
            // At most one row is ever added, folded from every project row.
            var result = new List<object>();
            var scopeClass = meta.GetAssetType("Scope");
            // One extra query reads the room's project, program, schedule, name and theme.
            var planningRoomInfo = GetPlanningRoomDetails(assetOid);
            var scope = planningRoomInfo.Scope;
            var scopeLabel = planningRoomInfo.ScopeLabel;
            var schedule = planningRoomInfo.Schedule;
            var name = planningRoomInfo.Name;
            var strategicTheme = planningRoomInfo.StrategicTheme;

            // The room's project, program and schedule together decide the project set. Both
            // trailing flags are false.
            var resolvedScope = ResolveScope(scopeResolver, scope, scopeLabel, schedule, Oid.Null, false, false);

            // Rows are projects, one per resolved project, narrowed by the ID filter below.
            var query = new Query2(scopeClass);
            // $Scopes holds the whole set. Attributes use it to test ancestor epics and to bound
            // descendant dates.
            query.FilterContext.Add("$Scopes", resolvedScope);
            query.FilterContext.Add("$ScopeLabel", scopeLabel.Token);
            // "ID=$Scopes" limits the query to exactly the resolved projects.
            query.Filter2.FromToken("ID=$Scopes", scopeClass);

            // A room bound to a strategic theme limits the epics to that theme's epic tree through
            // $Epic and $DefaultStrategicTheme.
            if (!strategicTheme.IsNull)
                AddFilterContext(query, strategicTheme);

            // These attributes read only each project's own Workitems, without a ChildrenMeAndDown
            // walk, and the rows are summed after retrieval. Each item is therefore counted once,
            // under its own project.
            var totalPrimaryWorkitemCountAttr =
                scopeClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[AssetState!='Dead';Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Closed part of the same selection, for actualComplete.
            var closedPrimaryWorkitemCountAttr =
                scopeClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var unestimatedAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Story[EffectiveAssetState!='Closed';Estimate='';Team=$Team;Super=$Epic].@Count");

            var estimateAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[AssetState!='Dead';Estimate!='';Team=$Team;Super=$Epic].@Count");

            var storyCountAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Story[EffectiveAssetState!='Closed';Team=$Team;Super=$Epic].@Count");

            var defectCountAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Defect[EffectiveAssetState!='Closed';Team=$Team;Super=$Epic].@Count");

            var testSetCountAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:TestSet[EffectiveAssetState!='Closed';Team=$Team;Super=$Epic].@Count");

            // Open primary items with an open blocking issue, summed across projects in the fold.
            var blockedItemsAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Team=$Team;Super=$Epic].@Count");

            // Only top-level epics are counted: those with no ancestor epic in these projects
            // under the default theme.
            var epicsWithoutSwagAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Epic[Swag='';-SuperAndUp:Epic[Scope=$Scopes;StrategicThemes=$DefaultStrategicTheme];AssetState!='Dead';Team=$Team;ID=$Epic].@Count");
            // Counts top-level, theme-narrowed epics with an empty Value, reported as
            // epicsWithoutValue.
            var epicsWithoutValueAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Epic[Value='';-SuperAndUp:Epic[Scope=$Scopes;StrategicThemes=$DefaultStrategicTheme];AssetState!='Dead';Team=$Team;ID=$Epic].@Count");

            var nameAttr = scopeClass.GetAttributeDefinition("Name");

            // This returns team oids rather than a count, so teams shared across projects can be
            // de-duplicated after folding.
            var teamsAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Closed';Team.AssetState!='Dead'].Team");

            // Closed primary items changed within the four-week window, counted distinctly per
            // project.
            var productivityAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Team=$Team;Super=$Epic].@DistinctCount");

            // Counts the project and its descendants inside $Scopes that have no EndDate. A
            // descendant may be counted by several rows, but only whether the sum passes zero
            // matters.
            var nullEndScopeCountAttr =
                scopeClass.GetAttributeDefinition(
                    "ChildrenMeAndDown[ID=$Scopes;-EndDate;AssetState!='Dead'].@Count");

            // Each row gives its own subtree's earliest begin within the set. The fold then takes
            // the minimum across rows.
            var beginDateAttr = scopeClass.GetAttributeDefinition("ChildrenMeAndDown[ID=$Scopes].BeginDate.@MinDate");
            // Latest end within the set per row. The fold takes the maximum.
            var endDateAttr = scopeClass.GetAttributeDefinition("ChildrenMeAndDown[ID=$Scopes].EndDate.@MaxDate");

            // Actuals over the project's items, reported as totalEffort when tracking is on.
            var totalEffortAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems[Team=$Team;ParentAndMe.Super=$Epic].Actuals.Value.@Sum");

            var totalEstimateAttr =
                scopeClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[AssetState!='Dead';Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // An epic is top-level when no ancestor epic lies in the room's projects under the
            // default theme. This prevents double counting when both parent and child are present.
            var totalSwagAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Epic[-SuperAndUp:Epic[Scope=$Scopes;StrategicThemes=$DefaultStrategicTheme];AssetState!='Dead';Team=$Team;ID=$Epic].Swag.@Sum");

            // Top-level epic value, summed in the fold as totalValue.
            var totalValueAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Epic[-SuperAndUp:Epic[Scope=$Scopes;StrategicThemes=$DefaultStrategicTheme];AssetState!='Dead';Team=$Team;ID=$Epic].Value.@Sum");

            // The "None" epic row counts work whose epic is $Epic or is not Active.
            if (noneFilterToken == "$Epic")
            {
                // The None epic definitions replace Super=$Epic with an alternation that also
                // admits items under a non-Active epic.
                totalPrimaryWorkitemCountAttr =
                    scopeClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[(Super=$Epic|Super.EffectiveAssetState!='Active');AssetState!='Dead';Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");

                closedPrimaryWorkitemCountAttr =
                    scopeClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[(Super=$Epic|Super.EffectiveAssetState!='Active');EffectiveAssetState='Closed';Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");

                blockedItemsAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[(Super=$Epic|Super.EffectiveAssetState!='Active');BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Team=$Team].@Count");

                storyCountAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:Story[(Super=$Epic|Super.EffectiveAssetState!='Active');EffectiveAssetState!='Closed';Team=$Team].@Count");

                defectCountAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:Defect[(Super=$Epic|Super.EffectiveAssetState!='Active');EffectiveAssetState!='Closed';Team=$Team].@Count");

                testSetCountAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:TestSet[(Super=$Epic|Super.EffectiveAssetState!='Active');EffectiveAssetState!='Closed';Team=$Team].@Count");

                productivityAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[(Super=$Epic|Super.EffectiveAssetState!='Active');EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Team=$Team].@DistinctCount");

                totalEffortAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems[ParentAndMe:PrimaryWorkitem.Super=$Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active'].Actuals.Value.@Sum");

                unestimatedAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:Story[(Super=$Epic|Super.EffectiveAssetState!='Active');EffectiveAssetState!='Closed';Estimate='';Team=$Team].@Count");

                totalEstimateAttr =
                    scopeClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[(Super=$Epic|Super.EffectiveAssetState!='Active');AssetState!='Dead';Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");
            }


            // The selection must name every attribute read in the fold below, including those
            // replaced for the None epic row.
            query.Selection.Add(totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr, unestimatedAttr,
                estimateAttr, storyCountAttr, defectCountAttr,
                testSetCountAttr, blockedItemsAttr,
                nameAttr, totalEstimateAttr, totalSwagAttr, epicsWithoutSwagAttr, epicsWithoutValueAttr, teamsAttr,
                productivityAttr, beginDateAttr, endDateAttr, nullEndScopeCountAttr, totalEffortAttr, totalValueAttr
            );

            query.FilterContext.Add("$weeksAgo",
                CubeQuery.DateIncrement(CubeQuery.TimeInterval.Week, meta.LocalNow, -4));

            // Same override as in the other branches: the none token is dropped and rebound to
            // Oid.Null.
            if (noneFilterToken != null)
            {
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            // Returns one asset per resolved project that passes the ID filter.
            var queryResult = services.Retrieve(query);

            // A room that resolves to no projects gives no row. Callers that take First() on this
            // result then throw.
            if (queryResult.Assets.Count == 0)
                return result;

            // The project rows themselves feed visibility.
            var queryOids = queryResult.Assets.Select(asset => asset.Oid).ToList();

            var removals = DetermineVisibility(queryOids);

            // A single dictionary collects the folded figures. The room yields one row, not one
            // per project.
            var results = new Dictionary<string, List<object>>();

            // Each figure is summed across the per-project rows.
            var actualCompleteLeft =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(totalPrimaryWorkitemCountAttr)));
            var actualCompleteRight =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(closedPrimaryWorkitemCountAttr)));
            var unestimatedLeft =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(unestimatedAttr)));
            var activeWorkitems =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(storyCountAttr)));
            var defects =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(defectCountAttr)));
            var testSets =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(testSetCountAttr)));
            // With effort tracking off, the per-project actuals are not read at all.
            var totalEffort =
                Global.EffortTracking
                    ? queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(totalEffortAttr)))
                    : 0.0;

            // Blocked items are summed like the other counts.
            var blockedItemsLeft =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(blockedItemsAttr)));
            var totalEstimate =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(totalEstimateAttr)));
            var swag = 
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(totalSwagAttr)));
            var epicsWithoutSwag =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(epicsWithoutSwagAttr)));
            // Top-level epics lacking a value, summed across projects.
            var epicsWithoutValue =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(epicsWithoutValueAttr)));
            // Distinct team oids across all projects. A team working in three projects counts
            // once.
            var teamCount =
                queryResult.Assets.Select(asset => asset.GetAttributeValues(teamsAttr).Cast<Oid>()).SelectMany(x => x)
                    .ToList()
                    .Distinct()
                    .Count();
            // Productivity is summed across projects and later divided by four.
            var productivity =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(productivityAttr)));

            // The begin date is the earliest and the end date the latest across the project rows.
            var beginDate =
                queryResult.Assets.Select(asset => asset.GetAttributeValueOrDefault<DateTime?>(beginDateAttr)).Min();
            
            // One open-ended project anywhere in the set is enough: the sum only needs to pass
            // zero.
            var hasNullEndDate =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(nullEndScopeCountAttr))) >
                0;
            // LINQ's Min and Max over nullable dates skip nulls, so one dated project is enough.
            // The result is null only when every row lacks a date.
            var endDate =
                queryResult.Assets.Select(asset => asset.GetAttributeValueOrDefault<DateTime?>(endDateAttr)).Max();

            var totalValue = queryResult.Assets.Sum(
                    asset =>
                        ToDoublePadZeroes(asset.GetAttributeValue(totalValueAttr)));

            // An open-ended project stretches the room's end to tonight at the earliest.
            if (hasNullEndDate)
            {
                // A later fixed end is kept. An earlier end, or no end, becomes tonight.
                if (!endDate.HasValue || endDate < EndOfToday)
                    endDate = EndOfToday;
            }

            // A null begin date yields the default day counts.
            var days = CalculateDays(beginDate, endDate, _userSettings.ShowWeekends);

            // Denominator for the three share figures below, following defect and test-set
            // visibility.
            var totalPrimaryWorkitemCount =
                CalculateTotalPrimaryWorkitemCount(activeWorkitems, defects, testSets);

            // The context carries the room's resolved tokens. resolvedScope is a comma-separated
            // list of quoted tokens, for example 'Scope:1','Scope:2'.
            results.Add("_meta",
                _Meta(
                    assetOid, name, beginDate, endDate, noneFilterToken, null, null,
                    new Dictionary<string, string>
                    {
                        {"Project", scope.Token},
                        {"Schedule", schedule.Token},
                        {"Program", scopeLabel.Token},
                        {"StrategicTheme", strategicTheme.Token},
                        {"resolvedScope", string.Join(",", resolvedScope.Select(x => "'" + x.Token + "'"))}
                    }
                ));
            results.Add("expectedComplete",
                PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                    days.TotalDays, days.PastDays));
            results.Add("daysRemaining",
                DataPoint("Scorecard'Element'DaysRemaining",
                    days.RemainingDays));

            // Scope count is the size of the resolved project set, not a rollup attribute.
            results.Add("scopeCount",
                DataPoint("Scorecard'Element'ScopeCount", resolvedScope.Count));
            results.Add("totalSwag",
                DataPoint("Scorecard'Element'TotalSwag", swag));
            results.Add("totalValue",
                DataPoint("Scorecard'Element'TotalValue", totalValue));
            results.Add("epicsWithoutSwag",
                DataPoint("Scorecard'Element'EpicsWithoutSwag", epicsWithoutSwag));
            // Only this branch and the strategic-theme branch report epicsWithoutValue.
            results.Add("epicsWithoutValue",
                DataPoint("Scorecard'Element'EpicsWithoutValue", epicsWithoutValue));
            // Teams are counted after de-duplication. A room with no team work gets no teamCount
            // key.
            if (teamCount > 0)
            {
                results.Add(
                    "teamCount",
                    DataPoint("Scorecard'Element'TeamCount", teamCount));
            }
            // Summed closed part over summed total, so larger projects weigh more than small ones.
            results.Add("actualComplete",
                PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                    actualCompleteLeft, actualCompleteRight));
            if (!byCount)
            {
                results.Add("unestimatedWorkitems",
                    PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                        activeWorkitems, unestimatedLeft));
            }
            results.Add("storyPercentage",
                PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                    totalPrimaryWorkitemCount, activeWorkitems));
            results.Add("defectPercentage",
                PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                    totalPrimaryWorkitemCount, defects));
            results.Add("testSetPercentage",
                PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                    totalPrimaryWorkitemCount, testSets));
            // The divisor 4 matches the four-week $weeksAgo window.
            results.Add("productivity",
                RateCalculationDataPoint("Scorecard'Element'Productivity",
                    Convert.ToDouble(productivity), Convert.ToDouble(4)));
            results.Add("totalEffort",
                DataPoint("Scorecard'Element'TotalEffort",
                    double.IsNaN(totalEffort) ? 0 : totalEffort));
            results.Add("blockedCount",
                DataPoint("Scorecard'Element'BlockedItemCount", blockedItemsLeft));
            results.Add("totalEstimate",
                DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                    totalEstimate));
            results.Add("contributionEstimate",
                DataPoint("Scorecard'Element'PercentContribution",
                    totalEstimate));

            // The single folded row is pruned like any other row.
            result.Add(FilterForVisibility(results, removals));

            return result;
        }

        /// <summary>
        /// Epic branch. Rollups run over SubsMeAndDown, that is the epic and all its descendants.
        /// Dates fall back from the epic's planned dates to its project's dates.
        /// </summary>
        private List<object> ExecuteForEpic(Oid assetOid, bool byCount, string breakdownQuery, string breakdownSort,
            string noneFilterToken, bool ignoreScope, int? page)
        {
            var result = new List<object>();
            var epicClass = meta.GetAssetType("Epic");

            // Set only for a breakdown. In summary mode it stays null, and the AddFilterContext
            // call below does nothing.
            Oid triageEpicOid = null;
            var hasBreakdownQuery = breakdownQuery != null;

            Query2 query;
            if (hasBreakdownQuery)
            {
                query = new Query2(epicClass);
                // The breakdown filter is parsed against Epic, so it names epic attributes.
                query.Filter2.FromToken(breakdownQuery, epicClass);
                // Unlike the other branches, binding waits until after the selection, and it also
                // asks for closed projects to be included.
                triageEpicOid = assetOid;

                if (breakdownSort != null)
                {
                    var sortAttr = epicClass.GetAttributeDefinition(breakdownSort);
                    query.OrderBy = query.OrderBy.MajorSort(sortAttr, Order.Ascending);
                }

                ApplyQueryPaging(page, query);
            }
            else
                query = new Query2(assetOid);

            // Walks the epic and its descendants. Nothing in this branch, including
            // AddFilterContext, binds $TimeboxState.
            var totalPrimaryWorkitemCountAttr =
                epicClass.GetAttributeDefinition(
                    $"SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;AssetState!='Dead';Scope=$Scope;Team=$Team;Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var closedPrimaryWorkitemCountAttr =
                epicClass.GetAttributeDefinition(
                    $"SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;EffectiveAssetState='Closed';Scope=$Scope;Team=$Team;Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Planned dates come first. A missing one falls back to the project's date in the
            // loop.
            var beginDateAttr = epicClass.GetAttributeDefinition("PlannedStart");
            var endDateAttr = epicClass.GetAttributeDefinition("PlannedEnd");
            // The project's own dates serve as the fallback for the planned dates.
            var beginDateScopeAttr = epicClass.GetAttributeDefinition("Scope.BeginDate");
            var endDateScopeAttr = epicClass.GetAttributeDefinition("Scope.EndDate");

            // Open stories with no estimate in the epic's tree.
            var unestimatedAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:Story[Timebox.State.Code=$TimeboxState;EffectiveAssetState!='Closed';Estimate='';Scope=$Scope;Team=$Team;Timebox=$Timebox].@Count");

            // Open stories, used as the share part and as the unestimated denominator.
            var storyCountAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:Story[Timebox.State.Code=$TimeboxState;EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Timebox=$Timebox].@Count");

            var defectCountAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:Defect[Timebox.State.Code=$TimeboxState;EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Timebox=$Timebox].@Count");

            var testSetCountAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:TestSet[Timebox.State.Code=$TimeboxState;EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Timebox=$Timebox].@Count");

            // Super=$NoneEpic is bound only for the "None" epic row. Elsewhere this term is left
            // unbound by this method.
            var detailEstimateAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;Scope=$Scope;Team=$Team;Timebox=$Timebox;Super=$NoneEpic].ChildrenMeAndDown.Actuals[Timebox=$Timebox].Value.@Sum");

            // Open primary items with an open blocking issue.
            var blockedItemsAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Timebox=$Timebox].@Count");

            var nameAttr = epicClass.GetAttributeDefinition("Name");

            // Adds a Super=$NoneEpic term to the estimate total. That token is bound only for the
            // None epic row.
            var totalPrimaryWorkitemEstimateAttr =
                epicClass.GetAttributeDefinition(
                    $"SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;Super=$NoneEpic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Sums DetailEstimate over the epic's primary items and their children. It is reported
            // under detailEstimate, not totalEffort.
            var totalEffortAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].DetailEstimate.@Sum");

            var totalToDoAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].ToDo.@Sum");

            // Swag here is the epic's own value. Child epic swag is summed separately below.
            var swagAttr = epicClass.GetAttributeDefinition("Swag");

            // Direct child epics only. This sum is reported under totalSwag, while the epic's own
            // swag goes to individualSwag.
            var childEpicSwagAttr =
                epicClass.GetAttributeDefinition("Subs:Epic[Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].Swag.@Sum");

            // Counts direct child epics with an empty Swag, reported as epicsWithoutSwag.
            var childEpicSwagCountAttr =
                epicClass.GetAttributeDefinition("Subs:Epic[Swag='';Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].@Count");

            // Parent and grandparent epics give the _meta hierarchy, with the grandparent listed
            // first.
            var superAttr = epicClass.GetAttributeDefinition("Super");
            var superNameAttr = epicClass.GetAttributeDefinition("Super.Name");
            var supersAttr = epicClass.GetAttributeDefinition("Super.Super");
            var supersNameAttr = epicClass.GetAttributeDefinition("Super.Super.Name");
            // The category name stands in for the asset type as the _meta type label.
            var categoryNameAttr = epicClass.GetAttributeDefinition("Category.Name");

            // Uses SubsAndDown where the other counts use SubsMeAndDown, and excludes dead teams.
            var teamCountAttr =
                epicClass.GetAttributeDefinition(
                    "SubsAndDown:Workitem[Scope=$Scope;AssetState!='Dead';Team=$Team;Team.AssetState!='Dead';Timebox=$Timebox].Team.@DistinctCount");

            // Counts distinct open projects holding the epic's non-dead work.
            var scopeCountAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:Workitem[Scope=$Scope;Team=$Team;Timebox=$Timebox;AssetState!='Dead'].Scope[AssetState!='Closed'].@DistinctCount");

            // Returns those projects as oids for visibility, under the same filter as the count.
            var projectsAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:Workitem[Scope=$Scope;Team=$Team;Timebox=$Timebox;AssetState!='Dead'].Scope[AssetState!='Closed']");

            // Limited to active iterations and open projects, unlike the other epic counts.
            var productivityAttr =
                epicClass.GetAttributeDefinition(
                    "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code='ACTV';Scope.AssetState!='Closed';Team=$Team;Scope=$Scope;EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Timebox=$Timebox].@Count");

            // The epic's own Value, reported as individualValue.
            var totalValueAttr
                =
                epicClass.GetAttributeDefinition(
                    "Value");

            // The epic's own cost of delay, reported on every row.
            var costOfDelayAttr
                =
                epicClass.GetAttributeDefinition(
                    "CostOfDelay");



            // For the "None" epic row these attributes count work directly on the given epic, work
            // with no parent, and work whose parent epic is not Active.
            if (noneFilterToken == "$Epic")
            {
                // The None epic definitions admit work on the given epic itself, work with no
                // parent, and work under a non-Active parent.
                totalPrimaryWorkitemEstimateAttr =
                    epicClass.GetAttributeDefinition(
                        $"SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;(Super:Epic=$NoneEpic|-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

                unestimatedAttr =
                    epicClass.GetAttributeDefinition(
                        "SubsMeAndDown:Story[Timebox.State.Code=$TimeboxState;EffectiveAssetState!='Closed';Estimate='';Scope=$Scope;Team=$Team;Timebox=$Timebox;(Super:Epic=$NoneEpic|-Super|Super.EffectiveAssetState!='Active')].@Count");

                blockedItemsAttr =
                    epicClass.GetAttributeDefinition(
                        "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Timebox=$Timebox;(Super:Epic=$NoneEpic|-Super|Super.EffectiveAssetState!='Active')].@Count");

                totalEffortAttr =
                    epicClass.GetAttributeDefinition(
                        "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;(Super:Epic=$NoneEpic|-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].DetailEstimate.@Sum");

                totalToDoAttr =
                    epicClass.GetAttributeDefinition(
                        "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;(Super:Epic=$NoneEpic|-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].ToDo.@Sum");

                detailEstimateAttr =
                    epicClass.GetAttributeDefinition(
                        "SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;Scope=$Scope;Team=$Team;Timebox=$Timebox;(Super:Epic=$NoneEpic|-Super|Super.EffectiveAssetState!='Active')].ChildrenMeAndDown.Actuals.Value.@Sum");
            }

            // Definitions must be final before this call, which is why the None epic overrides
            // come first.
            query.Selection.Add(
                totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr,
                beginDateAttr, endDateAttr, beginDateScopeAttr, endDateScopeAttr,
                unestimatedAttr, storyCountAttr, defectCountAttr, testSetCountAttr,
                blockedItemsAttr, nameAttr, totalPrimaryWorkitemEstimateAttr,
                swagAttr, childEpicSwagAttr, childEpicSwagCountAttr, totalToDoAttr, totalEffortAttr,
                superAttr, superNameAttr, supersAttr, supersNameAttr, categoryNameAttr, teamCountAttr,
                scopeCountAttr, productivityAttr, detailEstimateAttr, projectsAttr, totalValueAttr, costOfDelayAttr);
            // Breakdowns under a project include its closed sub-projects, so epics in them are not
            // dropped.
            AddFilterContext(query, triageEpicOid, true);

            // Four weeks back from now, matching the productivity divisor.
            query.FilterContext.Add("$weeksAgo",
                CubeQuery.DateIncrement(CubeQuery.TimeInterval.Week, meta.LocalNow, -4));


            if (noneFilterToken != null)
            {
                if (noneFilterToken == "$Epic")
                {
                    // $NoneEpic is the given epic, so the "None" row covers work attached directly
                    // to it.
                    query.FilterContext.Add("$NoneEpic", assetOid);
                }
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            // "ignoreScope" drops the project limit after the context is built, so epics match
            // across all projects.
            if (ignoreScope)
            {
                query.FilterContext.Remove("$Scope");
            }

            // A theme context, or a planning room with a theme, limits the epics to that theme.
            if (query.FilterContext.Contains("$DefaultStrategicTheme"))
            {
                query.Filter2.FromToken("StrategicThemes=$DefaultStrategicTheme", epicClass);
            }

            // The theme filter and the scope removal above must come before this call, since both
            // change the filter or context it runs with.
            var queryResult = services.Retrieve(query);
            
            // Visibility is judged over the open projects holding each epic's work.
            var queryOids = queryResult.Assets.SelectMany(asset => asset.GetAttributeValues(projectsAttr).Cast<Oid>()).ToList();

            // Projects from every epic row are pooled, so visibility is judged across all of them
            // together.
            var removals = DetermineVisibility(queryOids);

            foreach (var queryResultAsset in queryResult.Assets)
            {
                var assetResult = queryResultAsset.Oid;

                var results = new Dictionary<string, List<object>>();

                // Total and closed parts for actualComplete.
                var actualCompleteLeft =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemCountAttr));
                var actualCompleteRight =
                    ToDouble(queryResultAsset.GetAttributeValue(closedPrimaryWorkitemCountAttr));
                // This cast requires the epic's project to have a BeginDate and throws when it
                // does not.
                var scopeBeginDate =
                    (DateTime) queryResultAsset.GetAttributeValue(beginDateScopeAttr);
                // A project with no EndDate ends tonight, and so does an epic in it with no
                // PlannedEnd.
                var scopeEndDate =
                    queryResultAsset.GetAttributeValueOrDefault(endDateScopeAttr, EndOfToday);

                // For example, an epic with no PlannedStart in a project beginning on 1 March uses
                // 1 March.
                var beginDate =
                    queryResultAsset.GetAttributeValueOrDefault(beginDateAttr, scopeBeginDate);
                // PlannedEnd wins when set. Otherwise the project's end, or tonight, is used.
                var endDate =
                    queryResultAsset.GetAttributeValueOrDefault(endDateAttr, scopeEndDate);

                var unestimated =
                    ToDouble(queryResultAsset.GetAttributeValue(unestimatedAttr));
                var activeWorkitems =
                    ToDouble(queryResultAsset.GetAttributeValue(storyCountAttr));
                var defects =
                    ToDouble(queryResultAsset.GetAttributeValue(defectCountAttr));
                var testSets =
                    ToDouble(queryResultAsset.GetAttributeValue(testSetCountAttr));
                var recordedEffort =
                    Global.EffortTracking
                        ? ToDouble(queryResultAsset.GetAttributeValue(detailEstimateAttr))
                        : 0.0;
                var blockedItemsLeft =
                    ToDouble(queryResultAsset.GetAttributeValue(blockedItemsAttr));
                // Estimate total with the $NoneEpic term, reported under totalEstimate and
                // contributionEstimate.
                var totalEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemEstimateAttr));
                // The epic's own swag, reported as individualSwag.
                var swag =
                    ToDouble(queryResultAsset.GetAttributeValue(swagAttr));
                // Child epic swag, reported as totalSwag.
                var childEpicSwag =
                    ToDouble(queryResultAsset.GetAttributeValue(childEpicSwagAttr));
                var epicsWithoutSwag =
                    ToDouble(queryResultAsset.GetAttributeValue(childEpicSwagCountAttr));
                // DetailEstimate sum, reported as detailEstimate.
                var detailEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(totalEffortAttr));
                var toDo = ToDouble(queryResultAsset.GetAttributeValue(totalToDoAttr));
                var parent = queryResultAsset.GetAttributeValue(superAttr);
                var parentName = queryResultAsset.GetAttributeValue(superNameAttr);
                var supers = queryResultAsset.GetAttributeValue(supersAttr);
                var supersName = queryResultAsset.GetAttributeValue(supersNameAttr);
                // Compared with zero on the summary before it is added.
                var totalTeamCount =
                    ToDouble(queryResultAsset.GetAttributeValue(teamCountAttr));
                var totalScopeCount =
                    ToDouble(queryResultAsset.GetAttributeValue(scopeCountAttr));
                var totalValue
                    =
                    ToDouble(queryResultAsset.GetAttributeValue(totalValueAttr));
                var costOfDelay
                    =
                    ToDouble(queryResultAsset.GetAttributeValue(costOfDelayAttr));
                var categoryName =
                    queryResultAsset.GetAttributeValue(categoryNameAttr);
                // Closed primary items in active iterations within four weeks.
                var productivity =
                    ToDouble(queryResultAsset.GetAttributeValue(productivityAttr));

                // Matches the four-week $weeksAgo window.
                const double weeksAgo = 4;

                // Uses the planned or project dates chosen above.
                var days = CalculateDays(beginDate, endDate, _userSettings.ShowWeekends);

                var workitemTotal = CalculateTotalPrimaryWorkitemCount(activeWorkitems, defects, testSets);

                // The category name becomes the type label, and the hierarchy lists the
                // grandparent epic first.
                results.Add("_meta", _Meta(assetResult, queryResultAsset.GetAttributeValue(nameAttr).ToString(),
                    beginDate, endDate, noneFilterToken,
                    new[] {new[] {supers.ToString(), supersName.ToString()}, new[] {parent.ToString(), parentName.ToString()}},
                    categoryName.ToString()));
                // Schedule, project and team counts appear only on a single epic's summary.
                if (!hasBreakdownQuery)
                {
                    results.Add("expectedComplete",
                        PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                            days.TotalDays, days.PastDays));
                    results.Add("daysRemaining",
                        DataPoint("Scorecard'Element'DaysRemaining",
                            days.RemainingDays));
                    // Distinct open projects holding the epic's work.
                    results.Add("scopeCount",
                        DataPoint("Scorecard'Element'ScopeCount", totalScopeCount));
                    // Team count also depends on the Team asset type being visible. Later removal
                    // handles that too, but this check skips the item up front.
                    if (VisibilityExtensions.IsAssetTypeVisible("Team") && totalTeamCount > 0)
                    {
                        results.Add(
                            "teamCount",
                            DataPoint("Scorecard'Element'TeamCount",
                                totalTeamCount));
                    }
                }
                else if (assetOid.AssetType == meta.GetAssetType("Team") ||
                         assetOid.AssetType == meta.GetAssetType("Timebox") ||
                         assetOid.AssetType == meta.GetAssetType("TeamRoom"))
                {
                    // A breakdown under a team, iteration or team room adds remaining and
                    // estimated hours.
                    results.Add("toDo",
                        DataPoint("Scorecard'Element'ToDo", toDo));
                    results.Add("detailEstimate",
                        DataPoint("Scorecard'Element'DetailEstimate",
                            detailEstimate));
                }
                // Swag and child swag appear on every epic row, summary or breakdown.
                results.Add("individualSwag",
                    DataPoint("Scorecard'Element'IndividualSwag",
                        swag));
                results.Add("totalSwag",
                    DataPoint("Scorecard'Element'TotalSwag", childEpicSwag));
                results.Add("epicsWithoutSwag",
                    DataPoint("Scorecard'Element'EpicsWithoutSwag",
                        epicsWithoutSwag));

                // Closed part over total for the epic's tree.
                results.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        actualCompleteLeft, actualCompleteRight));
                if (!byCount)
                {
                    results.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            activeWorkitems, unestimated));
                }
                results.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        workitemTotal, activeWorkitems));
                results.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        workitemTotal, defects));
                results.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        workitemTotal, testSets));
                // Iteration and team-room breakdowns skip productivity, as in the project branch.
                if (!hasBreakdownQuery ||
                    (assetOid.AssetType != meta.GetAssetType("Timebox") &&
                     assetOid.AssetType != meta.GetAssetType("TeamRoom")))
                {
                    results.Add("productivity",
                        RateCalculationDataPoint("Scorecard'Element'Productivity",
                            Convert.ToDouble(productivity), Convert.ToDouble(weeksAgo)));
                }
                results.Add("totalEffort",
                    DataPoint("Scorecard'Element'TotalEffort",
                        double.IsNaN(recordedEffort) ? 0 : recordedEffort));
                results.Add("blockedCount",
                    DataPoint("Scorecard'Element'BlockedItemCount",
                        blockedItemsLeft));
                results.Add("totalEstimate",
                    DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                        totalEstimate));
                // With ignoreScope in a breakdown, estimates span all projects, so the
                // contribution share is left out.
                if (!hasBreakdownQuery || !ignoreScope)
                {
                    results.Add("contributionEstimate",
                        DataPoint("Scorecard'Element'PercentContribution", totalEstimate));
                }
                // Value and cost of delay come straight from the epic and appear on every row.
                results.Add("individualValue",
                    DataPoint("Scorecard'Element'IndividualValue", totalValue));
                results.Add("costOfDelay",
                    DataPoint("Scorecard'Element'CostOfDelay", costOfDelay));

                result.Add(FilterForVisibility(results, removals));
            }

            // An epic breakdown's None row reruns the context's branch with $Epic bound to
            // Oid.Null. Under a project context, ExecuteForProject then binds $NoneScope to that
            // project. First() throws if the rerun returns no row.
            if (hasBreakdownQuery && ShouldIncludeContextlessRow(page, result.Count, queryResult.TotalAvailable))
                result.Add(NoneAttributeList(result.First(),
                    ExecuteAssetQuery(assetOid.IsNull ? "NULL" : assetOid.AssetType.Token,
                        assetOid, byCount, noneFilterToken: "$Epic").First()));
            return result;
        }

        /// <summary>
        /// Team branch. Rollups run over the team's work items in open projects. $Member narrows
        /// them to an owner when bound.
        /// </summary>
        private List<object> ExecuteForTeam(Oid assetOid, bool byCount, string breakdownQuery, string breakdownSort,
            string noneFilterToken, int? page)
        {
            var result = new List<object>();
            // Rows are Team assets, and every attribute reaches work through the team's Workitems.
            var teamClass = meta.GetAssetType("Team");

            Oid triageTeamOid = null;
            var hasBreakdownQuery = breakdownQuery != null;

            Query2 query;
            if (hasBreakdownQuery)
            {
                // Breakdown rows are teams matching the caller's filter.
                query = new Query2(teamClass);
                query.Filter2.FromToken(breakdownQuery, teamClass);
                // The context oid becomes the source of the filter tokens for every team row.
                triageTeamOid = assetOid;
                AddFilterContext(query, triageTeamOid);

                if (breakdownSort != null)
                {
                    var sortAttr = teamClass.GetAttributeDefinition(breakdownSort);
                    query.OrderBy = query.OrderBy.MajorSort(sortAttr, Order.Ascending);
                }

                // Paging is applied only to breakdowns.
                ApplyQueryPaging(page, query);
            }
            else
                query = new Query2(assetOid);

            // In summary mode assetOid is the team itself, so a team's own summary counts only
            // active-iteration work.
            if (assetOid.AssetType == meta.GetAssetType("Team"))
                query.FilterContext.Add("$TimeboxState", "ACTV");


            // Owners=$Member narrows to one owner when a member context is bound. Closed projects
            // are excluded.
            var totalPrimaryWorkitemCountAttr =
                teamClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Closed part of the same selection.
            var closedPrimaryWorkitemCountAttr =
                teamClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';EffectiveAssetState='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Open stories with no estimate.
            var unestimatedAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:Story[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';EffectiveAssetState!='Closed';Estimate='';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");

            var activeWorkitemsAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:Story[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';EffectiveAssetState!='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");

            var defectCountAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:Defect[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';EffectiveAssetState!='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");

            var testSetCountAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:TestSet[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';EffectiveAssetState!='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");

            // Actuals over primary items and their children, narrowed to $Timebox, reported as
            // totalEffort.
            var childrenTimeboxAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox].ChildrenMeAndDown.Actuals[Timebox=$Timebox].Value.@Sum");

            // Capacity values, reported as totalCapacity when capacity tracking is on.
            var timeboxAttr =
                teamClass.GetAttributeDefinition(
                    "Capacities[Member=$Member;Scope=$Scope;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Closed';Timebox=$Timebox].Value.@Sum");

            // Open primary items with an open blocking issue.
            var blockedItemsAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");

            var nameAttr = teamClass.GetAttributeDefinition("Name");

            var totalPrimaryWorkitemEstimateAttr =
                teamClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;AssetState!='Dead';Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // This counts or sums only items with no owner. Its figure is reported as
            // ownerlessEstimate.
            var unownedWorkitemsEstimatesAttr =
                teamClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Owners.@Count='0';AssetState!='Dead';Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // DetailEstimate over non-dead items and their children, reported as detailEstimate.
            var detailEstimateAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].DetailEstimate.@Sum");

            var totalToDoAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].ToDo.@Sum");

            // Distinct iterations holding the team's non-dead work, reported as sprintCount.
            var countTimeboxAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Timebox=$Timebox;AssetState!='Dead'].Timebox.@DistinctCount");

            // Task count, the numerator of taskPercentage.
            var countCommonAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:Task[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");

            // Test count, the numerator of testPercentage.
            var countTestsAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:Test[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");

            // Distinct owners across the team's work, reported as memberCount.
            var memberCountAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].Owners.@DistinctCount");

            // The date span runs from the earliest iteration begin to the latest iteration end
            // among the matched work items.
            var startDateAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].Timebox.BeginDate.@MinDate");

            // Latest iteration end among the matched items.
            var endDateAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].Timebox.EndDate.@MaxDate");

            // Distinct projects for scopeCount. The next definition lists them for visibility.
            var scopeCountAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].Scope.@DistinctCount");
            var scopesAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems[Owners=$Member;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Dead';Super=$Epic;Scope=$Scope;Timebox=$Timebox].Scope");

            // Omits Timebox.State.Code=$TimeboxState, so the active-iteration limit does not reach
            // productivity.
            var productivityAttr =
                teamClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[Owners=$Member;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Timebox=$Timebox].@Count");

            // The "None" member row uses "-Owners" to count unowned work instead of one owner.
            if (noneFilterToken == "$Member")
            {
                // The None member overrides replace Owners=$Member with -Owners in five
                // definitions.
                totalPrimaryWorkitemEstimateAttr =
                    teamClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[-Owners;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;AssetState!='Dead';Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

                detailEstimateAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[-Owners;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].DetailEstimate.@Sum");

                totalToDoAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[-Owners;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].ToDo.@Sum");

                childrenTimeboxAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[-Owners;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox].ChildrenMeAndDown.Actuals.Value.@Sum");

                unestimatedAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:Story[-Owners;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';EffectiveAssetState!='Closed';Estimate='';Super=$Epic;Scope=$Scope;Timebox=$Timebox].@Count");
            }
            else if (noneFilterToken == "$Epic")
            {
                // The None epic overrides admit items with no epic or with a non-Active one.
                totalPrimaryWorkitemEstimateAttr =
                    teamClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;(-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;AssetState!='Dead';Timebox=$Timebox].{(byCount ? "@Count" : "Estimate.@Sum")}");

                unestimatedAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:Story[Owners=$Member;Timebox.State.Code=$TimeboxState;EffectiveAssetState!='Closed';Estimate='';(-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Timebox=$Timebox].@Count");

                blockedItemsAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';(-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Timebox=$Timebox].@Count");

                detailEstimateAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;(-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].DetailEstimate.@Sum");

                totalToDoAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;(-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Team=$Team;AssetState!='Dead';Timebox=$Timebox].ChildrenMeAndDown[AssetState!='Dead'].ToDo.@Sum");

                childrenTimeboxAttr =
                    teamClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Owners=$Member;Timebox.State.Code=$TimeboxState;(-Super|Super.EffectiveAssetState!='Active');Scope=$Scope;Timebox=$Timebox].ChildrenMeAndDown.Actuals.Value.@Sum");
            }

            query.Selection.Add(
                totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr, unestimatedAttr,
                activeWorkitemsAttr, defectCountAttr, testSetCountAttr,
                blockedItemsAttr, nameAttr, totalPrimaryWorkitemEstimateAttr, totalToDoAttr,
                detailEstimateAttr, countTimeboxAttr, countCommonAttr, countTestsAttr, unownedWorkitemsEstimatesAttr,
                memberCountAttr, startDateAttr, endDateAttr, scopeCountAttr, productivityAttr,
                childrenTimeboxAttr, timeboxAttr, scopesAttr
            );
            
            // Four weeks back from now.
            query.FilterContext.Add("$weeksAgo",
                CubeQuery.DateIncrement(CubeQuery.TimeInterval.Week, meta.LocalNow, -4));

            if (noneFilterToken != null)
            {
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            // One round trip for every team row.
            var queryResult = services.Retrieve(query);

            // Projects from every team row are pooled for visibility.
            var queryOids = queryResult.Assets.SelectMany(asset => asset.GetAttributeValues(scopesAttr).Cast<Oid>()).ToList();

            var removals = DetermineVisibility(queryOids);

            foreach (var queryResultAsset in queryResult.Assets)
            {
                var assetResult = queryResultAsset.Oid;

                var results = new Dictionary<string, List<object>>();

                // Total and closed parts for actualComplete.
                var actualCompleteLeft =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemCountAttr));
                var actualCompleteRight =
                    ToDouble(queryResultAsset.GetAttributeValue(closedPrimaryWorkitemCountAttr));
                var unestimated =
                    ToDouble(queryResultAsset.GetAttributeValue(unestimatedAttr));
                var storyCount =
                    ToDouble(queryResultAsset.GetAttributeValue(activeWorkitemsAttr));
                var defectCount =
                    ToDouble(queryResultAsset.GetAttributeValue(defectCountAttr));
                var testSetCount =
                    ToDouble(queryResultAsset.GetAttributeValue(testSetCountAttr));
                var totalEffort =
                    Global.EffortTracking
                        ? ToDouble(queryResultAsset.GetAttributeValue(childrenTimeboxAttr))
                        : 0.0;
                // With capacity tracking off, capacity is forced to 0 and later removed.
                var totalCapacity =
                    Global.CapacityTracking
                        ? ToDouble(queryResultAsset.GetAttributeValue(timeboxAttr))
                        : 0.0;
                // Blocked open primary items.
                var blockedItemCount =
                    ToDouble(queryResultAsset.GetAttributeValue(blockedItemsAttr));
                var totalEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemEstimateAttr));
                var detailEstimateCount =
                    ToDouble(queryResultAsset.GetAttributeValue(detailEstimateAttr));
                var toDo =
                    ToDouble(queryResultAsset.GetAttributeValue(totalToDoAttr));
                var sprintCount =
                    ToDouble(queryResultAsset.GetAttributeValue(countTimeboxAttr));
                var countTests =
                    ToDouble(queryResultAsset.GetAttributeValue(countTestsAttr));
                var countCommon =
                    ToDouble(queryResultAsset.GetAttributeValue(countCommonAttr));
                // Ownerless count or estimate, reported on the summary only.
                var resultOwnerlessEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(unownedWorkitemsEstimatesAttr));
                var productivity =
                    ToDouble(queryResultAsset.GetAttributeValue(productivityAttr));
                // Iteration dates of the matched work. A team with no iteration work gets null and
                // the default day counts.
                var startDate = queryResultAsset.GetAttributeValueOrDefault<DateTime?>(startDateAttr);
                var endDate = queryResultAsset.GetAttributeValueOrDefault<DateTime?>(endDateAttr);

                var days = CalculateDays(startDate, endDate, _userSettings.ShowWeekends);

                var workitemTotal = CalculateTotalPrimaryWorkitemCount(storyCount, defectCount, testSetCount);


                // Team rows carry neither a hierarchy nor a type override.
                results.Add("_meta",
                    _Meta(assetResult, queryResultAsset.GetAttributeValue(nameAttr).ToString(),
                    startDate, endDate, noneFilterToken));

                // Member, project, sprint counts and task/test shares appear only on the summary.
                if (!hasBreakdownQuery)
                {
                    // Read only here, so breakdown rows never use member or project counts.
                    var memberCount =
                        ToDouble(queryResultAsset.GetAttributeValue(memberCountAttr));
                    var scopeCount =
                        ToDouble(queryResultAsset.GetAttributeValue(scopeCountAttr));
                    results.Add("expectedComplete",
                        PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                            days.TotalDays, days.PastDays));
                    results.Add("memberCount",
                        DataPoint("Scorecard'Element'MemberCount",
                            memberCount));
                    results.Add("scopeCount",
                        DataPoint("Scorecard'Element'ScopeCount", scopeCount));

                    // Distinct iterations holding the team's work.
                    results.Add("sprintCount",
                        DataPoint("Scorecard'Element'SprintCount", sprintCount));
                    // The task share is tasks out of tasks plus tests. For example, 6 tasks and 2
                    // tests give 75%.
                    results.Add("taskPercentage",
                        PercentageOfTotalDataPoint("Scorecard'Element'TaskPercentage",
                            countCommon + countTests, countCommon));
                    results.Add("testPercentage",
                        PercentageOfTotalDataPoint("Scorecard'Element'TestPercentage",
                            countCommon + countTests, countTests));
                    // Only items without owners. Its label follows byCount, as totalEstimate's
                    // does.
                    results.Add("ownerlessEstimate",
                        DataPoint(
                            byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                            resultOwnerlessEstimate));
                    results.Add("totalCapacity",
                        DataPoint("Scorecard'Element'TotalCapacity",
                            double.IsNaN(totalCapacity) ? 0 : totalCapacity));
                    results.Add("toDo",
                        DataPoint("Scorecard'Element'ToDo", toDo));
                    results.Add("detailEstimate",
                        DataPoint("Scorecard'Element'DetailEstimate",
                            detailEstimateCount));
                }
                // Breakdowns under an iteration or team room also show capacity and hours. Other
                // breakdowns do not.
                if (hasBreakdownQuery)
                {
                    if (assetOid.AssetType == meta.GetAssetType("Timebox") ||
                        assetOid.AssetType == meta.GetAssetType("TeamRoom"))
                    {
                        results.Add("totalCapacity",
                            DataPoint("Scorecard'Element'TotalCapacity",
                                double.IsNaN(totalCapacity) ? 0 : totalCapacity));
                        results.Add("toDo",
                            DataPoint("Scorecard'Element'ToDo", toDo));
                        results.Add("detailEstimate",
                            DataPoint("Scorecard'Element'DetailEstimate",
                                detailEstimateCount));
                    }
                }

                // Closed part over total.
                results.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        actualCompleteLeft, actualCompleteRight));
                if (!byCount)
                {
                    results.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            storyCount, unestimated));
                }
                results.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        workitemTotal, storyCount));
                results.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        workitemTotal, defectCount));
                results.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        workitemTotal, testSetCount));
                // Iteration and team-room breakdowns skip productivity.
                if (!hasBreakdownQuery ||
                    (assetOid.AssetType != meta.GetAssetType("Timebox") &&
                     assetOid.AssetType != meta.GetAssetType("TeamRoom")))
                {
                    results.Add("productivity",
                        RateCalculationDataPoint("Scorecard'Element'Productivity",
                            Convert.ToDouble(productivity), Convert.ToDouble(4)));
                }
                results.Add("totalEffort",
                    DataPoint("Scorecard'Element'TotalEffort",
                        double.IsNaN(totalEffort) ? 0 : totalEffort));
                results.Add("blockedCount",
                    DataPoint("Scorecard'Element'BlockedItemCount",
                        blockedItemCount));
                results.Add("totalEstimate",
                    DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                        totalEstimate));
                results.Add("contributionEstimate",
                    DataPoint("Scorecard'Element'PercentContribution",
                        totalEstimate));

                result.Add(FilterForVisibility(results, removals));
            }
            // A team breakdown's None row reruns the context's branch with $Team bound to
            // Oid.Null. First() throws if it returns no row.
            if (hasBreakdownQuery && ShouldIncludeContextlessRow(page, result.Count, queryResult.TotalAvailable))
                result.Add(NoneAttributeList(result.First(),
                    ExecuteAssetQuery(assetOid.IsNull ? "NULL" : assetOid.AssetType.Token,
                        assetOid, byCount, noneFilterToken: "$Team").First()));
            return result;
        }

        /// <summary>
        /// Member branch, computed as the team branch is, over the member's own work items in open
        /// projects; $Team narrows them to a team when bound. The team-only figures (member count,
        /// ownerless estimate) are left out.
        /// </summary>
        private List<object> ExecuteForMember(Oid assetOid, bool byCount, string breakdownQuery, string breakdownSort,
            string noneFilterToken, int? page)
        {
            var result = new List<object>();
            var memberClass = meta.GetAssetType("Member");
            // Unlike the other breakdown branches, the context oid is bound directly, with no
            // triage variable.
            var hasBreakdownQuery = breakdownQuery != null;

            Query2 query;
            if (hasBreakdownQuery)
            {
                // Breakdown rows are members matching the caller's filter.
                query = new Query2(memberClass);
                query.Filter2.FromToken(breakdownQuery, memberClass);
                AddFilterContext(query, assetOid);

                if (breakdownSort != null)
                {
                    var sortAttr = memberClass.GetAttributeDefinition(breakdownSort);
                    query.OrderBy = query.OrderBy.MajorSort(sortAttr, Order.Ascending);
                }

                ApplyQueryPaging(page, query);
            }
            else
                query = new Query2(assetOid);

            // In summary mode assetOid is the member, so this limit only applies when members are
            // broken down under a team.
            if (assetOid.AssetType == meta.GetAssetType("Team"))
                query.FilterContext.Add("$TimeboxState", "ACTV");

            // The "None" epic row counts work with no epic or an inactive one, as in the team branch.
            var epic = noneFilterToken == "$Epic" ? "(-Super|Super.EffectiveAssetState!='Active')" : "Super=$Epic";
            // Shared filter for most definitions. For a normal row it reads
            // Team=$Team;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';Super=$Epic;Scope=$Scope;Timebox=$Timebox.
            var where = $"Team=$Team;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';{epic};Scope=$Scope;Timebox=$Timebox";
            // Count mode counts items; otherwise estimates are summed.
            var measure = byCount ? "@Count" : "Estimate.@Sum";
            // A method-group delegate keeps each definition on one line.
            Func<string, IAttributeDefinition> attr = memberClass.GetAttributeDefinition;

            // Each definition walks OwnedWorkitems, so a member's row sees only work that member
            // owns.
            var totalPrimaryWorkitemCountAttr = attr($"OwnedWorkitems:PrimaryWorkitem[{where};AssetState!='Dead'].{measure}");
            var closedPrimaryWorkitemCountAttr = attr($"OwnedWorkitems:PrimaryWorkitem[{where};EffectiveAssetState='Closed'].{measure}");
            var unestimatedAttr = attr($"OwnedWorkitems:Story[{where};EffectiveAssetState!='Closed';Estimate=''].@Count");
            var activeWorkitemsAttr = attr($"OwnedWorkitems:Story[{where};EffectiveAssetState!='Closed'].@Count");
            var defectCountAttr = attr($"OwnedWorkitems:Defect[{where};EffectiveAssetState!='Closed'].@Count");
            var testSetCountAttr = attr($"OwnedWorkitems:TestSet[{where};EffectiveAssetState!='Closed'].@Count");
            // Actuals over owned primary items and their children, reported as totalEffort.
            var childrenTimeboxAttr = attr($"OwnedWorkitems:PrimaryWorkitem[{where}].ChildrenMeAndDown.Actuals[Timebox=$Timebox].Value.@Sum");
            // Capacity does not use the shared filter. It carries its own team, project, iteration
            // and state terms.
            var timeboxAttr = attr("Capacities[Team=$Team;Scope=$Scope;Timebox.State.Code=$TimeboxState;Scope.AssetState!='Closed';AssetState!='Closed';Timebox=$Timebox].Value.@Sum");
            var blockedItemsAttr = attr($"OwnedWorkitems:PrimaryWorkitem[{where};BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed'].@Count");
            var nameAttr = attr("Name");
            // DetailEstimate sum, reported as detailEstimate.
            var detailEstimateAttr = attr($"OwnedWorkitems:PrimaryWorkitem[{where};AssetState!='Dead'].ChildrenMeAndDown[AssetState!='Dead'].DetailEstimate.@Sum");
            var totalToDoAttr = attr($"OwnedWorkitems:PrimaryWorkitem[{where};AssetState!='Dead'].ChildrenMeAndDown[AssetState!='Dead'].ToDo.@Sum");
            // Distinct iterations, reported as sprintCount on the summary.
            var countTimeboxAttr = attr($"OwnedWorkitems[{where};AssetState!='Dead'].Timebox.@DistinctCount");
            var countCommonAttr = attr($"OwnedWorkitems:Task[{where};AssetState!='Dead'].@Count");
            var countTestsAttr = attr($"OwnedWorkitems:Test[{where};AssetState!='Dead'].@Count");
            // Earliest iteration begin. Together with the next definition, it gives the date span.
            var startDateAttr = attr($"OwnedWorkitems[{where};AssetState!='Dead'].Timebox.BeginDate.@MinDate");
            var endDateAttr = attr($"OwnedWorkitems[{where};AssetState!='Dead'].Timebox.EndDate.@MaxDate");
            var scopeCountAttr = attr($"OwnedWorkitems[{where};AssetState!='Dead'].Scope.@DistinctCount");
            // The projects of the owned work, used for visibility.
            var scopesAttr = attr($"OwnedWorkitems[{where};AssetState!='Dead'].Scope");
            // Productivity repeats most of the filter but leaves out the iteration-state term.
            var productivityAttr = attr($"OwnedWorkitems:PrimaryWorkitem[Team=$Team;Scope.AssetState!='Closed';{epic};Scope=$Scope;EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Timebox=$Timebox].@Count");

            // No member count or ownerless estimate is selected, since member rows do not report
            // them.
            query.Selection.Add(
                totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr, unestimatedAttr,
                activeWorkitemsAttr, defectCountAttr, testSetCountAttr,
                blockedItemsAttr, nameAttr, totalToDoAttr,
                detailEstimateAttr, countTimeboxAttr, countCommonAttr, countTestsAttr,
                startDateAttr, endDateAttr, scopeCountAttr, productivityAttr,
                childrenTimeboxAttr, timeboxAttr, scopesAttr
            );

            query.FilterContext.Add("$weeksAgo",
                CubeQuery.DateIncrement(CubeQuery.TimeInterval.Week, meta.LocalNow, -4));

            if (noneFilterToken != null)
            {
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            var queryResult = services.Retrieve(query);

            // Projects from every member row are pooled.
            var queryOids = queryResult.Assets.SelectMany(asset => asset.GetAttributeValues(scopesAttr).Cast<Oid>()).ToList();

            var removals = DetermineVisibility(queryOids);

            foreach (var queryResultAsset in queryResult.Assets)
            {
                var results = new Dictionary<string, List<object>>();

                // This one value serves as both actualComplete's total and totalEstimate. The
                // other branches read these from separate definitions.
                var totalEstimate = ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemCountAttr));
                var closedEstimate = ToDouble(queryResultAsset.GetAttributeValue(closedPrimaryWorkitemCountAttr));
                var unestimated = ToDouble(queryResultAsset.GetAttributeValue(unestimatedAttr));
                var storyCount = ToDouble(queryResultAsset.GetAttributeValue(activeWorkitemsAttr));
                var defectCount = ToDouble(queryResultAsset.GetAttributeValue(defectCountAttr));
                var testSetCount = ToDouble(queryResultAsset.GetAttributeValue(testSetCountAttr));
                var totalEffort = Global.EffortTracking ? ToDouble(queryResultAsset.GetAttributeValue(childrenTimeboxAttr)) : 0.0;
                var totalCapacity = Global.CapacityTracking ? ToDouble(queryResultAsset.GetAttributeValue(timeboxAttr)) : 0.0;
                var blockedItemCount = ToDouble(queryResultAsset.GetAttributeValue(blockedItemsAttr));
                var detailEstimateCount = ToDouble(queryResultAsset.GetAttributeValue(detailEstimateAttr));
                var toDo = ToDouble(queryResultAsset.GetAttributeValue(totalToDoAttr));
                var countTests = ToDouble(queryResultAsset.GetAttributeValue(countTestsAttr));
                var countCommon = ToDouble(queryResultAsset.GetAttributeValue(countCommonAttr));
                var productivity = ToDouble(queryResultAsset.GetAttributeValue(productivityAttr));
                // Null when the owned work has no iteration dates.
                var startDate = queryResultAsset.GetAttributeValueOrDefault<DateTime?>(startDateAttr);
                var endDate = queryResultAsset.GetAttributeValueOrDefault<DateTime?>(endDateAttr);

                var days = CalculateDays(startDate, endDate, _userSettings.ShowWeekends);
                var workitemTotal = CalculateTotalPrimaryWorkitemCount(storyCount, defectCount, testSetCount);

                results.Add("_meta",
                    _Meta(queryResultAsset.Oid, queryResultAsset.GetAttributeValue(nameAttr).ToString(),
                    startDate, endDate, noneFilterToken));

                // True only for breakdowns under an iteration or team room. It gates hours and
                // productivity below.
                var timeboxBreakdown = hasBreakdownQuery && (assetOid.AssetType == meta.GetAssetType("Timebox") ||
                                                             assetOid.AssetType == meta.GetAssetType("TeamRoom"));
                if (!hasBreakdownQuery)
                {
                    results.Add("expectedComplete",
                        PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                            days.TotalDays, days.PastDays));
                    // Project and sprint counts are read only here, so breakdown rows never read
                    // them.
                    results.Add("scopeCount",
                        DataPoint("Scorecard'Element'ScopeCount", ToDouble(queryResultAsset.GetAttributeValue(scopeCountAttr))));
                    results.Add("sprintCount",
                        DataPoint("Scorecard'Element'SprintCount", ToDouble(queryResultAsset.GetAttributeValue(countTimeboxAttr))));
                    results.Add("taskPercentage",
                        PercentageOfTotalDataPoint("Scorecard'Element'TaskPercentage",
                            countCommon + countTests, countCommon));
                    results.Add("testPercentage",
                        PercentageOfTotalDataPoint("Scorecard'Element'TestPercentage",
                            countCommon + countTests, countTests));
                }
                // Capacity and hours appear on the summary and in iteration or team-room
                // breakdowns.
                if (!hasBreakdownQuery || timeboxBreakdown)
                {
                    results.Add("totalCapacity",
                        DataPoint("Scorecard'Element'TotalCapacity",
                            double.IsNaN(totalCapacity) ? 0 : totalCapacity));
                    results.Add("toDo",
                        DataPoint("Scorecard'Element'ToDo", toDo));
                    results.Add("detailEstimate",
                        DataPoint("Scorecard'Element'DetailEstimate", detailEstimateCount));
                }

                results.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        totalEstimate, closedEstimate));
                if (!byCount)
                {
                    results.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            storyCount, unestimated));
                }
                results.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        workitemTotal, storyCount));
                results.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        workitemTotal, defectCount));
                results.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        workitemTotal, testSetCount));
                // Productivity is skipped exactly when timeboxBreakdown is true.
                if (!timeboxBreakdown)
                {
                    results.Add("productivity",
                        RateCalculationDataPoint("Scorecard'Element'Productivity",
                            productivity, 4.0));
                }
                results.Add("totalEffort",
                    DataPoint("Scorecard'Element'TotalEffort",
                        double.IsNaN(totalEffort) ? 0 : totalEffort));
                results.Add("blockedCount",
                    DataPoint("Scorecard'Element'BlockedItemCount", blockedItemCount));
                results.Add("totalEstimate",
                    DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                        totalEstimate));
                results.Add("contributionEstimate",
                    DataPoint("Scorecard'Element'PercentContribution", totalEstimate));

                result.Add(FilterForVisibility(results, removals));
            }
            // A member breakdown's None row reruns the context's branch with $Member bound to
            // Oid.Null. First() throws if it returns no row.
            if (hasBreakdownQuery && ShouldIncludeContextlessRow(page, result.Count, queryResult.TotalAvailable))
                result.Add(NoneAttributeList(result.First(),
                    ExecuteAssetQuery(assetOid.IsNull ? "NULL" : assetOid.AssetType.Token,
                        assetOid, byCount, noneFilterToken: "$Member").First()));
            return result;
        }

        /// <summary>
        /// Iteration branch. It always returns the given iteration's own row. A breakdown query
        /// only adds the blocked count and does not produce one row per item.
        /// </summary>
        private List<object> ExecuteForTimebox(Oid assetOid, bool byCount, string breakdownQuery, string noneFilterToken)
        {
            var timeboxClass = meta.GetAssetType("Timebox");
            var hasBreakdownQuery = breakdownQuery != null;

            // The row is always the given iteration. A breakdown never changes the query's target.
            var query = new Query2(assetOid);


            var nameAttr = timeboxClass.GetAttributeDefinition("Name");

            // The iteration's own target, reported as targetEstimate.
            var targetEstimateAttr = timeboxClass.GetAttributeDefinition("TargetEstimate");
            // Total and closed primary work in the iteration, for actualComplete.
            var totalAttr =
                timeboxClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");
            var closedAttr =
                timeboxClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Scope=$Scope;Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var activeWorkitemsAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems:Story[EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Super=$Epic].@Count");

            var defectCountAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems:Defect[EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Super=$Epic].@Count");

            var testSetCountAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems:TestSet[EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Super=$Epic].@Count");

            // Starts identical to totalAttr. Only the None epic row replaces it, so totalEstimate
            // can differ from actualComplete's total only there.
            var allEstimateAttr =
                timeboxClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Open stories with no Estimate, the part of unestimatedWorkitems.
            var activeEstimate =
                timeboxClass.GetAttributeDefinition(
                    "Workitems:Story[EffectiveAssetState!='Closed';-Estimate;Scope=$Scope;Team=$Team;Super=$Epic].@Count");

            // DetailEstimate sum, reported as detailEstimate.
            var totalEffortAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;ParentAndMe.Super=$Epic].DetailEstimate.@Sum");

            // Capacities in the iteration, reported as totalCapacity when capacity tracking is on.
            var capacityAttr =
                timeboxClass.GetAttributeDefinition("Capacities[AssetState!='Dead';Scope=$Scope;Team=$Team].Value.@Sum");

            // Actuals booked to the iteration, matched to epics through the item or its parent.
            // Reported as totalEffort.
            var detailEstimateAttr =
                timeboxClass.GetAttributeDefinition(
                    "Actuals[Scope=$Scope;Workitem.Team=$Team;(Workitem.Super=$Epic|Workitem.Parent.Super=$Epic)].Value.@Sum");

            // Distinct projects with work in the iteration, for scopeCount. The next definition
            // lists them for visibility.
            var projectsCountAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;Super=$Epic].Scope.@DistinctCount");
            var projectsAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;Super=$Epic].Scope");

            var teamCountAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;Team.AssetState!='Dead';Super=$Epic].Team.@DistinctCount");

            var toDoCountAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;ParentAndMe.Super=$Epic].ToDo.@Sum");
            // Read always, but reported only when a breakdown query was passed.
            var blockedItemsAttr =
                timeboxClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[Scope=$Scope;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Super=$Epic;Team=$Team].@Count");

            // Here the "None" epic row also honours $Member through Owners=$Member.
            if (noneFilterToken == "$Epic")
            {
                // The None epic overrides add Owners=$Member to each definition.
                allEstimateAttr =
                    timeboxClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team;(-Super|Super.EffectiveAssetState!='Active');Owners=$Member].{(byCount ? "@Count" : "Estimate.@Sum")}");

                activeEstimate =
                    timeboxClass.GetAttributeDefinition(
                        "Workitems:Story[EffectiveAssetState!='Closed';-Estimate;Scope=$Scope;Team=$Team;(-Super|Super.EffectiveAssetState!='Active');Owners=$Member].@Count");

                blockedItemsAttr =
                    timeboxClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Scope=$Scope;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';(-Super|Super.EffectiveAssetState!='Active');Team=$Team;Owners=$Member].@Count");

                totalEffortAttr =
                    timeboxClass.GetAttributeDefinition(
                        "Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Owners=$Member].DetailEstimate.@Sum");

                toDoCountAttr =
                    timeboxClass.GetAttributeDefinition(
                        "Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team;(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Owners=$Member].ToDo.@Sum");

                detailEstimateAttr =
                    timeboxClass.GetAttributeDefinition(
                        "Actuals[Workitem.Scope=$Scope;Workitem.Team=$Team;(-Workitem.ParentAndMe.Super:Epic|-Workitem.ParentAndMe.Super:Epic.Status);Workitem.Owners=$Member].Value.@Sum");
            }

            var timeboxCreatedAttr = timeboxClass.GetAttributeDefinition("CreateDate");
            // The begin and end dates drive the day counts. The casts in the loop need both.
            var timeboxStartDateAttr = timeboxClass.GetAttributeDefinition("BeginDate");
            var timeboxEndDateAttr = timeboxClass.GetAttributeDefinition("EndDate");

            query.Selection.Add(
                nameAttr, targetEstimateAttr, totalAttr, closedAttr, activeWorkitemsAttr, defectCountAttr,
                testSetCountAttr, timeboxStartDateAttr, timeboxEndDateAttr, timeboxCreatedAttr, totalEffortAttr,
                projectsCountAttr, teamCountAttr, toDoCountAttr, activeEstimate, allEstimateAttr, blockedItemsAttr,
                detailEstimateAttr, capacityAttr, projectsAttr
                );

            if (noneFilterToken != null)
            {
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            var result = new List<object>();
            // The query targets one oid, so the loop runs at most once.
            var queryResult = services.Retrieve(query);
            // Projects with work in the iteration feed visibility.
            var queryOids = queryResult.Assets.SelectMany(asset => asset.GetAttributeValues(projectsAttr).Cast<Oid>()).ToList();
            var removals = DetermineVisibility(queryOids);

            foreach (var queryResultAsset in queryResult.Assets)
            {
                var name = queryResultAsset.GetAttributeValue(nameAttr);
                var targetEstimate = ToDouble(queryResultAsset.GetAttributeValue(targetEstimateAttr));
                var total = ToDouble(queryResultAsset.GetAttributeValue(totalAttr));
                var closed = ToDouble(queryResultAsset.GetAttributeValue(closedAttr));
                var activeWorkitems = ToDouble(queryResultAsset.GetAttributeValue(activeWorkitemsAttr));
                var defects = ToDouble(queryResultAsset.GetAttributeValue(defectCountAttr));
                var testSets = ToDouble(queryResultAsset.GetAttributeValue(testSetCountAttr));
                var detailEstimate = ToDouble(queryResultAsset.GetAttributeValue(totalEffortAttr));
                var totalCapacity = Global.CapacityTracking
                    ? ToDouble(queryResultAsset.GetAttributeValue(capacityAttr))
                    : 0.0;
                var totalEffort = Global.EffortTracking
                    ? ToDouble(queryResultAsset.GetAttributeValue(detailEstimateAttr))
                    : 0.0;
                var scopes =
                    ToDouble(queryResultAsset.GetAttributeValue(projectsCountAttr));
                var teamCount =
                    ToDouble(queryResultAsset.GetAttributeValue(teamCountAttr));
                var toDo =
                    ToDouble(queryResultAsset.GetAttributeValue(toDoCountAttr));
                var unestimated =
                    ToDouble(queryResultAsset.GetAttributeValue(activeEstimate));
                var allEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(allEstimateAttr));
                var blockedItemCount =
                    ToDouble(queryResultAsset.GetAttributeValue(blockedItemsAttr));

                // Both casts require the iteration to have a BeginDate and an EndDate and throw
                // otherwise.
                var startDate = (DateTime) queryResultAsset.GetAttributeValue(timeboxStartDateAttr);
                var endDate = (DateTime) queryResultAsset.GetAttributeValue(timeboxEndDateAttr);

                var days = CalculateDays(startDate, endDate, _userSettings.ShowWeekends);

                var resultCustom = new Dictionary<string, List<object>>();
                // Uses assetOid, which equals the row's oid here.
                resultCustom.Add("_meta",
                    _Meta(assetOid, name.ToString(), startDate, endDate, noneFilterToken));
                resultCustom.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        total, closed));
                resultCustom.Add("expectedComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                        days.TotalDays, days.PastDays));
                resultCustom.Add("daysRemaining",
                    DataPoint("Scorecard'Element'DaysRemaining",
                        days.RemainingDays));

                var workitemTotal = CalculateTotalPrimaryWorkitemCount(activeWorkitems, defects, testSets);

                resultCustom.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        workitemTotal, activeWorkitems));
                resultCustom.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        workitemTotal, defects));
                resultCustom.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        workitemTotal, testSets));
                resultCustom.Add("detailEstimate",
                    DataPoint("Scorecard'Element'DetailEstimate", detailEstimate));
                resultCustom.Add("scopeCount",
                    DataPoint("Scorecard'Element'ScopeCount", scopes));
                if (teamCount > 0)
                    resultCustom.Add("teamCount",
                        DataPoint("Scorecard'Element'TeamCount", teamCount));
                resultCustom.Add("toDo",
                    DataPoint("Scorecard'Element'ToDo", toDo));
                resultCustom.Add("totalCapacity",
                    DataPoint("Scorecard'Element'TotalCapacity",
                        double.IsNaN(totalCapacity) ? 0 : totalCapacity));
                resultCustom.Add("totalEffort",
                    DataPoint("Scorecard'Element'TotalEffort",
                        double.IsNaN(totalEffort) ? 0 : totalEffort));
                if (!byCount)
                {
                    resultCustom.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            activeWorkitems, unestimated));
                }


                // Both keys carry allEstimate, so they agree on every iteration row.
                resultCustom.Add("contributionEstimate",
                    DataPoint("Scorecard'Element'PercentContribution",
                        allEstimate));
                resultCustom.Add("totalEstimate",
                    DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                        allEstimate));
                resultCustom.Add("targetEstimate",
                    DataPoint("Scorecard'Element'TargetEstimate",
                        targetEstimate));
                // A breakdown query only changes whether this key is present.
                if (hasBreakdownQuery)
                {
                    resultCustom.Add("blockedCount",
                        DataPoint("Scorecard'Element'BlockedItemCount",
                            blockedItemCount));
                }

                result.Add(FilterForVisibility(resultCustom, removals));
            }

            return result;
        }

        /// <summary>
        /// Team-room branch. The room's project set is queried per project, narrowed to its
        /// iteration and, optionally, to its team, and folded into one row.
        /// </summary>
        private List<object> ExecuteForTeamRoom(Oid assetOid, bool byCount, string breakdownQuery, string noneFilterToken)
        {
            var scopeClass = meta.GetAssetType("Scope");
            var hasBreakdownQuery = breakdownQuery != null;
            // GetTeamRoomDetails switches the current room before reading
            // _contextManager.ScopeContext, so later context reads follow this room.
            var roomOptions = GetTeamRoomDetails(assetOid);
            var scopeContext = roomOptions.ScopeContext;
            var primaryScopeContext = roomOptions.PrimaryScopeContext;
            var team = roomOptions.Team;
            var filterByTeam = roomOptions.FilterByTeam;
            var timebox = roomOptions.Timebox;
            var name = roomOptions.Name;

            // Rows are the room's projects, folded into one row below.
            var query = new Query2(scopeClass);
            // $Scopes limits the rows to the room's project context.
            query.FilterContext.Add("$Scopes", scopeContext);
            query.Filter2.FromToken("ID=$Scopes", scopeClass);
            // A kanban room has no iteration, so $Timebox stays unbound and the counts are not
            // limited by iteration.
            if (!timebox.IsNull)
                query.FilterContext.Add("$Timebox", timebox);
            // Without FilterByTeam, $Team stays unbound by this method.
            if (filterByTeam)
                query.FilterContext.Add("$Team", team);

            var nameAttr = scopeClass.GetAttributeDefinition("Name");

            // These definitions read each project's own Workitems, limited to the room's iteration
            // and optional team.
            var totalPrimaryWorkitemCountAttr =
                scopeClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[AssetState!='Dead';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var closedPrimaryWorkitemCountAttr =
                scopeClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var storyCountAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Story[EffectiveAssetState!='Closed';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].@Count");

            var defectCountAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Defect[EffectiveAssetState!='Closed';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].@Count");

            var testSetCountAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:TestSet[EffectiveAssetState!='Closed';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].@Count");

            // Starts identical to the total. Only the None epic row replaces it. It feeds
            // totalEstimate and contributionEstimate.
            var estimateAttr =
                scopeClass.GetAttributeDefinition(
                    $"Workitems:PrimaryWorkitem[AssetState!='Dead';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Open stories with no Estimate, for unestimatedWorkitems.
            var unestimatedAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:Story[EffectiveAssetState!='Closed';-Estimate;Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].@Count");

            // DetailEstimate sum, reported as detailEstimate.
            var detailEstimateAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Dead';Timebox=$Timebox;Team=$Team;ParentAndMe.Super=$Epic;Owners=$Member].DetailEstimate.@Sum");

            // Capacities for the iteration, team and member, reported as totalCapacity.
            var totalCapacityAttr =
                scopeClass.GetAttributeDefinition("Capacities[AssetState!='Dead';Timebox=$Timebox;Team=$Team;Member=$Member].Value.@Sum");

            // Actuals for the iteration, reported as totalEffort.
            var totalEffortAttr =
                scopeClass.GetAttributeDefinition(
                    "Actuals[Timebox=$Timebox;Workitem.Team=$Team;Workitem.ParentAndMe.Super=$Epic;Member=$Member].Value.@Sum");

            var totalToDoAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems[AssetState!='Dead';Timebox=$Timebox;Team=$Team;ParentAndMe.Super=$Epic;Owners=$Member].ToDo.@Sum");

            var blockedItemsAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[Timebox=$Timebox;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Super=$Epic;Team=$Team;Owners=$Member].@Count");
            // Team oids, de-duplicated after the fold.
            var teamsAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[AssetState!='Dead';Timebox=$Timebox;Team=$Team;Team.AssetState!='Dead';Super=$Epic;Owners=$Member].Team");
            // Project oids, used for visibility and for a de-duplicated scopeCount.
            var projectsAttr =
                scopeClass.GetAttributeDefinition(
                    "Workitems:PrimaryWorkitem[AssetState!='Dead';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].Scope");
            
            if (noneFilterToken == "$Epic")
            {
                estimateAttr =
                    scopeClass.GetAttributeDefinition(
                        $"Workitems:PrimaryWorkitem[AssetState!='Dead';Timebox=$Timebox;Team=$Team;(-Super|Super.EffectiveAssetState!='Active');Owners=$Member].{(byCount ? "@Count" : "Estimate.@Sum")}");

                unestimatedAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:Story[EffectiveAssetState!='Closed';-Estimate;Timebox=$Timebox;Team=$Team;(-Super|Super.EffectiveAssetState!='Active');Owners=$Member].@Count");

                blockedItemsAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems:PrimaryWorkitem[Timebox=$Timebox;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';(-Super|Super.EffectiveAssetState!='Active');Team=$Team;Owners=$Member].@Count");

                detailEstimateAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems[AssetState!='Dead';Timebox=$Timebox;Team=$Team;(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Owners=$Member].DetailEstimate.@Sum");

                totalToDoAttr =
                    scopeClass.GetAttributeDefinition(
                        "Workitems[AssetState!='Dead';Timebox=$Timebox;Team=$Team;(-ParentAndMe:PrimaryWorkitem.Super:Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active');Owners=$Member].ToDo.@Sum");

                totalEffortAttr =
                    scopeClass.GetAttributeDefinition(
                        "Actuals[Workitem.Timebox=$Timebox;Workitem.Team=$Team;(-Workitem.ParentAndMe.Super:Epic|-Workitem.ParentAndMe.Super:Epic.Status);Workitem.Owners=$Member;Timebox=$Timebox].Value.@Sum");
            }
            else if (noneFilterToken == "$Member")
            {
                // The None member row keeps only the dead and ownerless terms on these two
                // definitions.
                detailEstimateAttr =
                    scopeClass.GetAttributeDefinition("Workitems[AssetState!='Dead';-Owners].DetailEstimate.@Sum");

                totalToDoAttr =
                    scopeClass.GetAttributeDefinition("Workitems[AssetState!='Dead';-Owners].ToDo.@Sum");
            }

            var timeboxCreatedAttr = scopeClass.GetAttributeDefinition("CreateDate");
            var timeboxStartDateAttr = scopeClass.GetAttributeDefinition("BeginDate");
            var timeboxEndDateAttr = scopeClass.GetAttributeDefinition("EndDate");


            query.Selection.Add(
                nameAttr, totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr,
                storyCountAttr, defectCountAttr, testSetCountAttr,
                timeboxStartDateAttr, timeboxEndDateAttr, timeboxCreatedAttr, detailEstimateAttr, teamsAttr,
                totalToDoAttr, unestimatedAttr, estimateAttr, blockedItemsAttr, totalEffortAttr, totalCapacityAttr,
                projectsAttr
            );

            if (noneFilterToken != null)
            {
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            var result = new List<object>();
            var queryResult = services.Retrieve(query);
            // The projects holding the room's work feed visibility.
            var queryOids = queryResult.Assets.SelectMany(asset => asset.GetAttributeValues(projectsAttr).Cast<Oid>()).ToList();
            var removals = DetermineVisibility(queryOids);

            // Each figure is summed across the project rows. A room with no rows gives zeros
            // throughout.
            var actualCompleteLeft =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(totalPrimaryWorkitemCountAttr)));
            var actualCompleteRight =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(closedPrimaryWorkitemCountAttr)));
            var activeWorkitems =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(storyCountAttr)));
            var defects =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(defectCountAttr)));
            var testSets =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(testSetCountAttr)));
            // DetailEstimate sum, reported under detailEstimate.
            var recordedEffort =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(detailEstimateAttr)));
            // The tracking flag is checked per row. When it is off, every term is 0.
            var totalCapacity =
                queryResult.Assets.Sum(
                    asset => Global.CapacityTracking ? ToDoublePadZeroes(asset.GetAttributeValue(totalCapacityAttr)) : 0.0);
            var totalEffort =
                queryResult.Assets.Sum(
                    asset => Global.EffortTracking ? ToDoublePadZeroes(asset.GetAttributeValue(totalEffortAttr)) : 0.0);
            var toDo =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(totalToDoAttr)));
            var unestimatedLeft =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(unestimatedAttr)));
            var totalEstimate =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(estimateAttr)));
            var blockedItemsLeft =
                queryResult.Assets.Sum(asset => ToDoublePadZeroes(asset.GetAttributeValue(blockedItemsAttr)));
            // Distinct project and team oids across rows. Each is counted once however many rows
            // hold it.
            var totalScopeCount =
                queryResult.Assets.Select(asset => asset.GetAttributeValues(projectsAttr).Cast<Oid>()).SelectMany(x => x)
                    .ToList()
                    .Distinct()
                    .Count();
            // Distinct teams across rows. teamCount is omitted when the count is 0.
            var totalTeamCount =
                queryResult.Assets.Select(asset => asset.GetAttributeValues(teamsAttr).Cast<Oid>()).SelectMany(x => x)
                    .ToList()
                    .Distinct()
                    .Count();
            // The dates come from the room. They are the iteration's dates, or the last 28 days up
            // to today for kanban.
            var beginDate = roomOptions.TimeboxBegin;
            var endDate = roomOptions.TimeboxEnd;
            // The room's dates drive the day counts, not the projects' dates.
            var days = CalculateDays(beginDate, endDate, _userSettings.ShowWeekends);


            var results = new Dictionary<string, List<object>>();
            // Team is blanked when the room has no team.
            var metaData = new Dictionary<string, string>
            {
                {"ScopeContext", scopeContext.Token},
                {"PrimaryScopeContext", primaryScopeContext.Token},
                {"Team", team == null || team.IsNull ? "" : team.ToString()},
                {"FilterByTeam", filterByTeam.ToString()}
            };
            // A room with an iteration passes it to the client. Without one, a kanban room groups
            // by Status and any other room groups by RollupState.
            if (!timebox.IsNull)
            {
                // The iteration's token and name are passed to the client.
                metaData.Add("Timebox", timebox.Token);
                metaData.Add("TimeboxName", roomOptions.TimeboxName);
            }
            else if (roomOptions.IsKanban)
                metaData.Add("groupBy", "Status");
            else
                metaData.Add("groupBy", "RollupState");

            // The room row carries its metadata in place of a hierarchy.
            results.Add("_meta",
                _Meta(
                    assetOid, name, beginDate, endDate, noneFilterToken, null, null, metaData
                ));

            results.Add("actualComplete",
                PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                    actualCompleteLeft, actualCompleteRight));
            
            results.Add("expectedComplete",
                PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                    days.TotalDays, days.PastDays));
            results.Add("daysRemaining",
                DataPoint("Scorecard'Element'DaysRemaining",
                    days.RemainingDays));

            var workitemTotal = CalculateTotalPrimaryWorkitemCount(activeWorkitems, defects, testSets);

            results.Add("storyPercentage",
                PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                    workitemTotal, activeWorkitems));
            results.Add("defectPercentage",
                PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                    workitemTotal, defects));
            results.Add("testSetPercentage",
                PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                    workitemTotal, testSets));
            results.Add("detailEstimate",
                DataPoint("Scorecard'Element'DetailEstimate", recordedEffort));
            results.Add("scopeCount",
                DataPoint("Scorecard'Element'ScopeCount", totalScopeCount));
            if (totalTeamCount > 0)
                results.Add("teamCount",
                    DataPoint("Scorecard'Element'TeamCount", totalTeamCount));
            results.Add("toDo",
                DataPoint("Scorecard'Element'ToDo", toDo));
            results.Add("totalCapacity",
                DataPoint("Scorecard'Element'TotalCapacity",
                    double.IsNaN(totalCapacity) ? 0 : totalCapacity));
            results.Add("totalEffort",
                DataPoint("Scorecard'Element'TotalEffort",
                    double.IsNaN(totalEffort) ? 0 : totalEffort));
            if (!byCount)
            {
                results.Add("unestimatedWorkitems",
                    PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                        activeWorkitems, unestimatedLeft));
            }
            results.Add("contributionEstimate",
                DataPoint("Scorecard'Element'PercentContribution",
                    totalEstimate));
            results.Add("totalEstimate",
                DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate",
                    totalEstimate));
            // The blocked count is sent only with a breakdown query, as in the iteration branch.
            if (hasBreakdownQuery)
                results.Add("blockedCount",
                    DataPoint("Scorecard'Element'BlockedItemCount",
                        blockedItemsLeft));

            result.Add(FilterForVisibility(results, removals));

            return result;
        }

        /// <summary>
        /// Strategic-theme branch. Rollups run over the theme's epics and their descendants.
        /// </summary>
        private List<object> ExecuteForStrategicTheme(Oid assetOid, bool byCount, string noneFilterToken)
        {
            var themesClass = meta.GetAssetType("StrategicTheme");
            // The query targets the theme, so at most one row results.
            var query = new Query2(assetOid);

            var nameAttr = themesClass.GetAttributeDefinition("Name");
            var createdAttr = themesClass.GetAttributeDefinition("CreateDate");

            // Counts walk down from the theme's epics through SubsAndDown.
            var totalPrimaryWorkitemCountAttr =
                themesClass.GetAttributeDefinition(
                    $"Epics.SubsAndDown:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");
            var closedPrimaryWorkitemCountAttr =
                themesClass.GetAttributeDefinition(
                    $"Epics.SubsAndDown:PrimaryWorkitem[EffectiveAssetState='Closed';Scope=$Scope;Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");
            var activeWorkitemsAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsAndDown:Story[EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Super=$Epic].@Count");
            var defectCountAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsAndDown:Defect[EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Super=$Epic].@Count");
            var testSetCountAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsAndDown:TestSet[EffectiveAssetState!='Closed';Scope=$Scope;Team=$Team;Super=$Epic].@Count");
            // "StrategicThemes=$" takes the empty token as it stands. Only top-level epics are
            // summed.
            var totalSwagAttr = themesClass.GetAttributeDefinition("Epics[-SuperAndUp:Epic[StrategicThemes=$];AssetState!='Dead'].Swag.@Sum");
            var totalValueAttr = themesClass.GetAttributeDefinition("Epics[-SuperAndUp:Epic[StrategicThemes=$];AssetState!='Dead'].Value.@Sum");
            // Counts every non-dead theme epic with an empty Swag, not only top-level ones.
            var epicsWithoutSwag = themesClass.GetAttributeDefinition("Epics[Swag='';AssetState!='Dead'].@Count");
            // The same count for an empty Value.
            var epicsWithoutValue = themesClass.GetAttributeDefinition("Epics[Value='';AssetState!='Dead'].@Count");
            // This holds the total count or estimate of primary work items. It is the value
            // reported as contributionEstimate and totalEstimate.
            var recordedEffortAttr =
                themesClass.GetAttributeDefinition(
                    $"Epics.SubsAndDown:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team;Super=$Epic].{(byCount ? "@Count" : "Estimate.@Sum")}");
            // This counts open stories with no estimate. It is the part used for
            // unestimatedWorkitems.
            var totalEffortAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsAndDown:Story[EffectiveAssetState!='Closed';-Estimate;Scope=$Scope;Team=$Team;Super=$Epic].@Count");

            // This sums actuals over the theme's work. It feeds totalEffort when effort tracking
            // is on.
            var timeboxAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsMeAndDown:PrimaryWorkitem[Timebox.State.Code=$TimeboxState;Scope=$Scope;Team=$Team;Timebox=$Timebox;Super=$Epic].ChildrenMeAndDown.Actuals.Value.@Sum");

            // Distinct open projects. The next definition lists them for visibility.
            var scopeCountAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsMeAndDown[AssetState!='Dead';Scope=$Scope;Scope.AssetState!='Closed';Team=$Team;Super=$Epic].Scope.@DistinctCount");

            // Unlike scopeCountAttr, it carries $Timebox and $Member terms.
            var projectsAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsMeAndDown[AssetState!='Dead';Scope.AssetState!='Closed';Timebox=$Timebox;Team=$Team;Super=$Epic;Owners=$Member].Scope");

            var teamCountAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsMeAndDown[AssetState!='Dead';Scope=$Scope;Team=$Team;Team.AssetState!='Dead';Super=$Epic].Team.@DistinctCount");

            var blockedItemsAttr =
                themesClass.GetAttributeDefinition(
                    "Epics.SubsAndDown:PrimaryWorkitem[Scope=$Scope;BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed';Super=$Epic;Team=$Team].@Count");

            query.Selection.Add(
                nameAttr, createdAttr, totalPrimaryWorkitemCountAttr, closedPrimaryWorkitemCountAttr,
                activeWorkitemsAttr, defectCountAttr, testSetCountAttr,
                totalSwagAttr, totalValueAttr, epicsWithoutSwag, epicsWithoutValue, scopeCountAttr, projectsAttr, teamCountAttr, totalEffortAttr,
                recordedEffortAttr, blockedItemsAttr, timeboxAttr);

            if (noneFilterToken != null)
            {
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            var result = new List<object>();
            // One round trip reads every figure for the theme.
            var queryResult = services.Retrieve(query);
            var queryOids = queryResult.Assets.SelectMany(asset => asset.GetAttributeValues(projectsAttr).Cast<Oid>()).ToList();
            var removals = DetermineVisibility(queryOids);

            foreach (var asset in queryResult.Assets)
            {
                var name = asset.GetAttributeValue(nameAttr);
                var actualCompleteLeft =
                    ToDouble(asset.GetAttributeValue(totalPrimaryWorkitemCountAttr));
                var actualCompleteRight =
                    ToDouble(asset.GetAttributeValue(closedPrimaryWorkitemCountAttr));
                var activeWorkitems =
                    ToDouble(asset.GetAttributeValue(activeWorkitemsAttr));
                var defects =
                    ToDouble(asset.GetAttributeValue(defectCountAttr));
                var testSets =
                    ToDouble(asset.GetAttributeValue(testSetCountAttr));
                // Total count or estimate, reported as contributionEstimate and totalEstimate.
                var totalEstimate =
                    ToDouble(asset.GetAttributeValue(recordedEffortAttr));
                var totalSwag =
                    ToDouble(asset.GetAttributeValue(totalSwagAttr));
                var totalValue =
                    ToDouble(asset.GetAttributeValue(totalValueAttr));
                var epicsWithoutSwagCount = ToDouble(asset.GetAttributeValue(epicsWithoutSwag));
                var epicsWithoutValueCount = ToDouble(asset.GetAttributeValue(epicsWithoutValue));
                // Open unestimated stories, the part of unestimatedWorkitems.
                var unestimatedWorkitems =
                    ToDouble(asset.GetAttributeValue(totalEffortAttr));
                var recordedEffort =
                    Global.EffortTracking
                        ? ToDouble(asset.GetAttributeValue(timeboxAttr))
                        : 0.0;
                var blockedItems =
                    ToDouble(asset.GetAttributeValue(blockedItemsAttr));
                var scopes = ToDouble(asset.GetAttributeValue(scopeCountAttr));
                var teams = ToDouble(asset.GetAttributeValue(teamCountAttr));
                var results = new Dictionary<string, List<object>>();
                // The window ends tonight.
                var now = EndOfToday;
                // The window starts at the later of the creation date and twelve months before
                // tonight. A theme created three months ago starts then; one created two years ago
                // starts twelve months back.
                var nowMinus = now.AddMonths(-12);
                // Unboxing a missing CreateDate with this cast throws.
                var createDate = (DateTime)asset.GetAttributeValue(createdAttr);
                var startDate = createDate > nowMinus ? createDate : nowMinus;
                // The theme's dates are this computed window, not stored dates. No day counts are
                // reported for themes.
                results.Add("_meta", _Meta(
                    assetOid, name.ToString(), startDate, now,
                    noneFilterToken
                ));
                results.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        actualCompleteLeft, actualCompleteRight));
                results.Add("totalSwag",
                    DataPoint("Scorecard'Element'TotalSwag", totalSwag));
                results.Add("totalValue",
                    DataPoint("Scorecard'Element'TotalValue", totalValue));
                results.Add("epicsWithoutSwag",
                    DataPoint("Scorecard'Element'EpicsWithoutSwag", epicsWithoutSwagCount));
                results.Add("epicsWithoutValue",
                    DataPoint("Scorecard'Element'EpicsWithoutValue", epicsWithoutValueCount));
                var workitemTotal = CalculateTotalPrimaryWorkitemCount(activeWorkitems, defects, testSets);

                results.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        workitemTotal, activeWorkitems));
                results.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        workitemTotal, defects));
                results.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        workitemTotal, testSets));
                results.Add("scopeCount",
                    DataPoint("Scorecard'Element'ScopeCount", scopes));
                if (teams > 0)
                    results.Add("teamCount",
                        DataPoint("Scorecard'Element'TeamCount", teams));
                results.Add("totalEffort",
                    DataPoint("Scorecard'Element'TotalEffort", double.IsNaN(recordedEffort) ? 0 : recordedEffort));
                results.Add("blockedCount",
                    DataPoint("Scorecard'Element'BlockedItemCount", blockedItems));
                if (!byCount)
                {
                    results.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            activeWorkitems, unestimatedWorkitems));
                }
                results.Add("contributionEstimate",
                    DataPoint("Scorecard'Element'PercentContribution", totalEstimate));
                results.Add("totalEstimate",
                    DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate", totalEstimate));

                result.Add(FilterForVisibility(results, removals));
            }
            return result;
        }

        /// <summary>
        /// Summary for the current user context. With a primary project it rolls up that project
        /// tree. Without one it rolls up the member's projects through "Scopes". Either way the
        /// rollup is limited to the resolved project set.
        /// </summary>
        private List<object> ExecuteForCurrentScope(bool byCount, string noneFilterToken)
        {
            var result = new List<object>();
            var memberClass = meta.GetAssetType("Member");
            // A primary project in the user context selects the project tree. Otherwise the
            // member's projects are used.
            var forProject = !_contextManager.PrimaryScopeContext.IsNull;
            // Attribute paths are defined on Scope or on Member, to match the query target below.
            var stateClass = forProject ? meta.GetAssetType("Scope") : memberClass;
            // Both paths filter to ID=$Scope, so only projects in the resolved set contribute.
            var children = forProject ? "ChildrenMeAndDown[ID=$Scope]" : "Scopes[ID=$Scope]";

            // The resolved set honours the user's program, schedule, show-closed and single-level
            // (no rollup) choices.
            var resolvedScope = ResolveScope(scopeResolver, _contextManager.PrimaryScopeContext,
                _contextManager.ScopeLabelContext,
                _contextManager.UserSelectedSchedule, Oid.Null,
                _contextManager.ShowClosedProjects, !_contextManager.ScopeRollup);

            // The query targets one asset: the primary project or the current member.
            var query = new Query2(forProject ? _contextManager.PrimaryScopeContext : _contextManager.MemberContext);
            query.FilterContext.Add("$Scope", resolvedScope);
            // $Program feeds the program-name lookup in scopeLabelStop.
            query.FilterContext.Add("$Program", _contextManager.ScopeLabelContext);

            // Total and closed primary work for actualComplete, narrowed by $Team when it is
            // bound.
            var totalPrimaryWorkitemCountAttr =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:PrimaryWorkitem[AssetState!='Dead';Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");

            var closedPrimaryWorkitemCountAttr =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Earliest begin and latest end across the resolved projects.
            var beginDateAttr = stateClass
                .GetAttributeDefinition($"{children}.BeginDate.@MinDate");
            var endDateAttr =
                stateClass.GetAttributeDefinition($"{children}.EndDate.@MaxDate");

            // Counts non-dead resolved projects that have no EndDate.
            var nullEndScopeCountAttr =
                stateClass.GetAttributeDefinition(
                    $"{(forProject ? "ChildrenMeAndDown" : "Scopes")}[ID=$Scope;-EndDate;AssetState!='Dead'].@Count");

            var unestimatedAttr =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:Story[EffectiveAssetState!='Closed';Estimate='';Team=$Team].@Count");

            // Despite its name, this counts open primary items with an open blocking issue,
            // reported as blockedCount. Here Team=$Team sits inside the BlockingIssues filter.
            var totalWithoutDone =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:PrimaryWorkitem[BlockingIssues[AssetState!='Closed';Team=$Team];EffectiveAssetState!='Closed'].@Count");

            var nameAttr = stateClass.GetAttributeDefinition("Name");

            var activeWorkitemsAttr =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:Story[EffectiveAssetState!='Closed';Team=$Team].@Count");

            var defectCountAttr =
                stateClass
                    .GetAttributeDefinition(
                        $"{children}.Workitems:Defect[EffectiveAssetState!='Closed';Team=$Team].@Count");

            var testSetCountAttr =
                stateClass
                    .GetAttributeDefinition(
                        $"{children}.Workitems:TestSet[EffectiveAssetState!='Closed';Team=$Team].@Count");

            // Actuals, reported as totalEffort when effort tracking is on.
            var recordedEffortAttr = stateClass
                .GetAttributeDefinition($"{children}.Workitems[Team=$Team].Actuals.Value.@Sum");

            var totalEstimateAttr =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:PrimaryWorkitem[AssetState!='Dead';Team=$Team].{(byCount ? "@Count" : "Estimate.@Sum")}");

            // Top-level epic swag within the resolved set.
            var totalSwagAttr =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:Epic[-SuperAndUp[Scope=$Scope];AssetState!='Dead'].Swag.@Sum");
            var totalValueAttr =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems:Epic[-SuperAndUp[Scope=$Scope];AssetState!='Dead'].Value.@Sum");
            var epicsWithoutSwag = stateClass.GetAttributeDefinition(
                $"{children}.Workitems:Epic[Swag='';-SuperAndUp[Scope=$Scope];AssetState!='Dead'].@Count");

            // Dead teams are excluded. This definition has no $Team term.
            var teamCount =
                stateClass.GetAttributeDefinition(
                    $"{children}.Workitems[AssetState!='Closed';Team.AssetState!='Dead'].Team.@DistinctCount");
            

            var productivity =
                stateClass
                    .GetAttributeDefinition(
                        $"{children}.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';ChangeDate>$weeksAgo;Team=$Team].@Count");
            
            // These are defined on Scope, so they can only be selected when forProject is true.
            var scopeParentAttr = meta.GetAssetType("Scope").GetAttributeDefinition("Parent");
            var scopeParentNameAttr = meta.GetAssetType("Scope").GetAttributeDefinition("Parent.Name");
            var scopeGrandParentAttr = meta.GetAssetType("Scope").GetAttributeDefinition("Parent.Parent");
            var scopeGrandParentNameAttr = meta.GetAssetType("Scope").GetAttributeDefinition("Parent.Parent.Name");
            var scopePlanningLevelAttr = meta.GetAssetType("Scope").GetAttributeDefinition("PlanningLevel.Name");
            // The name of whichever program among the projects' labels matches $Program.
            var scopeLabelStop = stateClass.GetAttributeDefinition($"{children}.ScopeLabels[ID=$Program].Name");

            if (noneFilterToken != null)
            {
                if (noneFilterToken == "$Epic")
                {
                    // These two fragments are used by the "None" epic row: one on primary items
                    // and one on items and their parents.
                    const string superNoneAttr = "(Super=$Epic|Super.EffectiveAssetState!='Active')";
                    const string superNoneName = "(ParentAndMe:PrimaryWorkitem.Super=$Epic|ParentAndMe:PrimaryWorkitem.Super.EffectiveAssetState!='Active')";

                    // The None epic overrides place the alternation ahead of the other terms.
                    totalWithoutDone =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:PrimaryWorkitem[{superNoneAttr};BlockingIssues[AssetState!='Closed'];EffectiveAssetState!='Closed'].@Count");

                    closedPrimaryWorkitemCountAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:PrimaryWorkitem[{superNoneAttr};EffectiveAssetState='Closed'].{(byCount ? "@Count" : "Estimate.@Sum")}");

                    totalPrimaryWorkitemCountAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:PrimaryWorkitem[{superNoneAttr};AssetState!='Dead'].{(byCount ? "@Count" : "Estimate.@Sum")}");

                    teamCount =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems[{superNoneName};AssetState!='Closed';Team.AssetState!='Dead'].Team.@DistinctCount");

                    recordedEffortAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems[{superNoneName}].Actuals.Value.@Sum");

                    totalEstimateAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:PrimaryWorkitem[{superNoneAttr};AssetState!='Dead'].{(byCount ? "@Count" : "Estimate.@Sum")}");

                    activeWorkitemsAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:Story[{superNoneAttr};EffectiveAssetState!='Closed'].@Count");

                    defectCountAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:Defect[{superNoneAttr};EffectiveAssetState!='Closed'].@Count");

                    testSetCountAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:TestSet[{superNoneAttr};EffectiveAssetState!='Closed'].@Count");

                    productivity = stateClass.GetAttributeDefinition(
                        $"{children}.Workitems:PrimaryWorkitem[ChangeDate>$weeksAgo;EffectiveAssetState='Closed';{superNoneAttr}].@Count");

                    // In the None epic row, the unestimated count covers open primary items, not
                    // only stories.
                    unestimatedAttr =
                        stateClass.GetAttributeDefinition(
                            $"{children}.Workitems:PrimaryWorkitem[{superNoneAttr};EffectiveAssetState!='Closed';Estimate=''].@Count");
                }
                query.FilterContext.Remove(noneFilterToken);
                query.FilterContext.Add(noneFilterToken, Oid.Null);
            }

            query.Selection.Add(totalPrimaryWorkitemCountAttr,
                closedPrimaryWorkitemCountAttr, beginDateAttr, endDateAttr, unestimatedAttr, activeWorkitemsAttr,
                defectCountAttr, testSetCountAttr, totalWithoutDone, nameAttr,
                totalEstimateAttr,
                totalSwagAttr, epicsWithoutSwag, productivity, recordedEffortAttr, teamCount, scopeLabelStop,
                nullEndScopeCountAttr, totalValueAttr);

            // The parent and planning-level attributes are defined on Scope. They are selected
            // only when the row is a project.
            if (forProject)
                query.Selection.Add(scopeParentAttr, scopeParentNameAttr, scopeGrandParentAttr, scopeGrandParentNameAttr, scopePlanningLevelAttr);

            query.FilterContext.Add("$weeksAgo",
                CubeQuery.DateIncrement(CubeQuery.TimeInterval.Week, meta.LocalNow, -4));

            var queryResult = services.Retrieve(query);
            // The single row's oid drives visibility.
            var queryOids = queryResult.Assets.Select(asset => asset.Oid).ToList();
            var removals = DetermineVisibility(queryOids);

            foreach (var queryResultAsset in queryResult.Assets)
            {
                var results = new Dictionary<string, List<object>>();

                var allEstimateSum = ToDouble(queryResultAsset.GetAttributeValue(totalPrimaryWorkitemCountAttr));
                var closedSum = ToDouble(queryResultAsset.GetAttributeValue(closedPrimaryWorkitemCountAttr));
                var beginDate =
                    queryResultAsset.GetAttributeValueOrDefault<DateTime?>(beginDateAttr);
                var nullEndScopeCount = ToDouble(queryResultAsset.GetAttributeValue(nullEndScopeCountAttr));
                var hasNullEndDate = nullEndScopeCount > 0;
                var endDate =
                    queryResultAsset.GetAttributeValueOrDefault<DateTime?>(endDateAttr);

                // An open-ended project pushes the end to tonight unless a later end is already
                // set.
                if (hasNullEndDate && (!endDate.HasValue || endDate < EndOfToday))
                    endDate = EndOfToday;

                var unestimated = ToDouble(queryResultAsset.GetAttributeValue(unestimatedAttr));
                // Holds only the open story count. Defects and test sets are read separately.
                var eitherStoryOrDefaectOrTestSetCount =
                    ToDouble(queryResultAsset.GetAttributeValue(activeWorkitemsAttr));
                var defectCount =
                    ToDouble(queryResultAsset.GetAttributeValue(defectCountAttr));
                var testSetCount =
                    ToDouble(queryResultAsset.GetAttributeValue(testSetCountAttr));
                var recordedEffort =
                    Global.EffortTracking
                        ? ToDouble(queryResultAsset.GetAttributeValue(recordedEffortAttr))
                        : 0.0;
                var blockedItems =
                    ToDouble(queryResultAsset.GetAttributeValue(totalWithoutDone));
                var totalEstimate =
                    ToDouble(queryResultAsset.GetAttributeValue(totalEstimateAttr));
                var totalSwag =
                    ToDouble(queryResultAsset.GetAttributeValue(totalSwagAttr));
                var epicsWithoutSwagCount = ToDouble(queryResultAsset.GetAttributeValue(epicsWithoutSwag));
                var teamCountSum = ToDouble(queryResultAsset.GetAttributeValue(teamCount));

                var productivitySum = ToDouble(queryResultAsset.GetAttributeValue(productivity));

                var totalValue =
                    ToDouble(queryResultAsset.GetAttributeValue(totalValueAttr));

                ElviRa.Web.Util.TotalAndPastDays days;
                days = CalculateDays(beginDate, endDate, _userSettings.ShowWeekends);
                var totalPrimaryWorkitemCount =
                    CalculateTotalPrimaryWorkitemCount(eitherStoryOrDefaectOrTestSetCount, defectCount, testSetCount);
                var bmName = queryResultAsset.GetAttributeValue(nameAttr).ToString();
                // programName falls back to string.Empty when no label matches.
                var programName = queryResultAsset.GetAttributeValueOrDefault<string>(scopeLabelStop, string.Empty);
                string bmNameType = null;
                string[][] bmHeirarchy = null;
                // Project rows get the hierarchy and planning level. Member rows get neither.
                if (forProject)
                {
                    var parent = queryResultAsset.GetAttributeValue(scopeParentAttr);
                    var parentName = queryResultAsset.GetAttributeValue(scopeParentNameAttr);
                    var gpa = queryResultAsset.GetAttributeValue(scopeGrandParentAttr);
                    var gpaName = queryResultAsset.GetAttributeValue(scopeGrandParentNameAttr);
                    var planningLevel = queryResultAsset.GetAttributeValue(scopePlanningLevelAttr);

                    bmNameType = planningLevel.ToString();
                    bmHeirarchy = new[]
                    {
                        new[] {gpa.ToString(), gpaName.ToString()},
                        new[] {parent.ToString(), parentName.ToString()}
                    };
                }
                else
                {
                    // Without a project, the row is named by the localized "All" scope label and
                    // has no hierarchy.
                    bmName = localizer.Resolve("All'Scope");
                    bmNameType = null;
                    bmHeirarchy = null;
                }

                // A program context overrides the project name with the program's name.
                if (!_contextManager.ScopeLabelContext.IsNull)
                {
                    // A program context replaces the name and type, and drops any hierarchy.
                    bmName = programName;
                    bmNameType = "ScopeLabel";
                    bmHeirarchy = null;
                }

                var schedule = "";
                // This makes one extra query per row for the schedule name. First() throws if the
                // schedule asset is not returned.
                if (!_contextManager.ScheduleContext.IsNull)
                {
                    // The schedule name is fetched through a separate query on the schedule
                    // context.
                    var scheduleQuery = new Query2(_contextManager.ScheduleContext);
                    var scheduleNameAttr = meta.GetAttributeDefinition("Schedule.Name");
                    scheduleQuery.Selection.Add(scheduleNameAttr);
                    var scheduleAsset = services.Retrieve(scheduleQuery).Assets.First();
                    schedule = scheduleAsset.GetAttributeValue(scheduleNameAttr).ToString();
                }

                // The current-context row has no id. Its context records the user's selections so
                // the client can rebuild the view.
                results.Add("_meta", _Meta(
                    null, bmName,
                    beginDate,
                    endDate,
                    noneFilterToken, bmHeirarchy, bmNameType, new Dictionary<string, string>
                    {
                        {"scope", _contextManager.PrimaryScopeContextToken},
                        {"scopeLabel", _contextManager.ScopeLabelContext.Token},
                        {"schedule", _contextManager.UserSelectedSchedule.Token},
                        {"scheduleName", schedule},
                        {"showClosedProjects", _contextManager.ShowClosedProjects.ToString()},
                        {"isSingleLevel", (!_contextManager.ScopeRollup).ToString()},
                        {
                            "resolvedScope",
                            string.Join(",", resolvedScope.Select(x => "'" + x.Token + "'"))
                        }
                    }
                ));
                results.Add("expectedComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalExpectedPercentComplete",
                        days.TotalDays, days.PastDays));
                results.Add("daysRemaining",
                    DataPoint("Scorecard'Element'DaysRemaining",
                        days.RemainingDays));
                results.Add("totalSwag",
                    DataPoint("Scorecard'Element'TotalSwag", totalSwag));
                results.Add("totalValue",
                    DataPoint("Scorecard'Element'TotalValue", totalValue));
                results.Add("epicsWithoutSwag",
                    DataPoint("Scorecard'Element'EpicsWithoutSwag", epicsWithoutSwagCount));
                if (teamCountSum > 0)
                    results.Add("teamCount",
                        DataPoint("Scorecard'Element'TeamCount", teamCountSum));

                // scopeCount is the size of the resolved project list.
                results.Add("scopeCount",
                    DataPoint("Scorecard'Element'ScopeCount", resolvedScope.Count));
                results.Add("actualComplete",
                    PercentageOfTotalDataPoint("Scorecard'Element'TotalActualPercentComplete",
                        allEstimateSum, closedSum));
                if (!byCount)
                {
                    results.Add("unestimatedWorkitems",
                        PercentageOfTotalDataPoint("Scorecard'Element'UnestimatedWorkitems",
                            eitherStoryOrDefaectOrTestSetCount, unestimated));
                }
                results.Add("storyPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'StoryPercentage",
                        totalPrimaryWorkitemCount, eitherStoryOrDefaectOrTestSetCount));
                results.Add("defectPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'DefectPercentage",
                        totalPrimaryWorkitemCount, defectCount));
                results.Add("testSetPercentage",
                    PercentageOfTotalDataPoint("Scorecard'Element'TestSetPercentage",
                        totalPrimaryWorkitemCount, testSetCount));
                results.Add("totalEffort", DataPoint("Scorecard'Element'TotalEffort", double.IsNaN(recordedEffort) ? 0 : recordedEffort));
                results.Add("blockedCount", DataPoint("Scorecard'Element'BlockedItemCount", blockedItems));
                results.Add("productivity",
                    RateCalculationDataPoint("Scorecard'Element'Productivity",
                        Convert.ToDouble(productivitySum), Convert.ToDouble(4)));
                results.Add("totalEstimate", DataPoint(byCount ? "Scorecard'Element'WorkitemCount" : "Scorecard'Element'TotalEstimate", totalEstimate));
                results.Add("contributionEstimate", DataPoint("Scorecard'Element'PercentContribution", totalEstimate));

                result.Add(FilterForVisibility(results, removals));
            }
            return result;
        }

        /// <summary>
        /// Binds the filter tokens for a context asset. Null adds nothing. A null oid uses the
        /// current user context. Projects and programs resolve to a project list. Epics expand to
        /// their whole sub-epic tree. Rooms bind project, team and iteration. Other types bind "$"
        /// plus the type to the oid.
        /// </summary>
        private void AddFilterContext(Query2 query, Oid contextOid, bool includeClosedScopes = false)
        {
            if (contextOid == null)
                return;

            var assetType = contextOid.AssetType;
            if (contextOid.IsNull)
            {
                // An Oid.Null context binds the user's own project set, following the show-closed
                // and single-level choices.
                var projectList = ResolveScope(scopeResolver, _contextManager.PrimaryScopeContext,
                    _contextManager.ScopeLabelContext, _contextManager.UserSelectedSchedule, Oid.Null,
                    _contextManager.ShowClosedProjects,
                    !_contextManager.ScopeRollup);
                query.FilterContext.Add("$Scope", projectList);
            }
            else if (assetType.Equals(meta.GetAssetType("Scope")))
            {
                // includeClosedScopes reaches the resolver only here and in the program case.
                var projectList = ResolveScope(scopeResolver, contextOid, Oid.Null, Oid.Null, Oid.Null,
                    includeClosedScopes, false);
                // Here "$" plus the type yields "$Scope", the token the attribute filters use.
                query.FilterContext.Add("$" + assetType, projectList);
            }
            else if (assetType.Equals(meta.GetAssetType("ScopeLabel")))
            {
                // A program resolves to its project list, which is bound as $Scope.
                var projectList = ResolveScope(scopeResolver, Oid.Null, contextOid, Oid.Null, Oid.Null, includeClosedScopes,
                    false);
                query.FilterContext.Add("$Scope", projectList);
            }
            else if (assetType.Equals(meta.GetAssetType("Epic")))
            {
                var epicQuery = new Query2(contextOid);
                epicQuery.Select("SubsMeAndDown:Epic");
                // GetOnlyAsset expects exactly one asset for the epic oid.
                var epic = services.Retrieve(epicQuery).GetOnlyAsset();
                // $Epic is bound to the whole list, so Super=$Epic terms match work under any epic
                // in the tree.
                query.FilterContext.Add("$Epic", epic.GetAttributeValues("SubsMeAndDown:Epic"));
            }
            else if (assetType.Equals(meta.GetAssetType("TeamRoom")))
            {
                // This call also switches the current room.
                var teamResult = GetTeamRoomDetails(contextOid);
                var team = teamResult.Team;
                var filterByTeam = teamResult.FilterByTeam;
                // $Scope takes the room's project context.
                query.FilterContext.Add("$Scope", teamResult.ScopeContext);
                if (filterByTeam)
                    query.FilterContext.Add("$Team", team);
                // Kanban rooms have no iteration to bind.
                if (!teamResult.IsKanban)
                    query.FilterContext.Add("$Timebox", teamResult.Timebox);
                query.FilterContext.Add("$TeamRoom", contextOid);
            }
            else if (assetType.Equals(meta.GetAssetType("PlanningRoom")))
            {
                var planningRoomInfo = GetPlanningRoomDetails(contextOid);
                var scope = planningRoomInfo.Scope;
                var scopeLabel = planningRoomInfo.ScopeLabel;
                var schedule = planningRoomInfo.Schedule;
                var strategicTheme = planningRoomInfo.StrategicTheme;

                // This is the same resolution ExecuteForPlanningRoom uses, so a planning-room
                // context and a planning-room summary share one project set.
                var resolvedScope = ResolveScope(scopeResolver, scope, scopeLabel, schedule, Oid.Null, false, false);

                query.FilterContext.Add("$Scope", resolvedScope);

                // A theme also binds $Epic and $DefaultStrategicTheme.
                if (!strategicTheme.IsNull)
                    AddStrategicThemeFilterContext(strategicTheme, query);
            }
            else if (assetType.Equals(meta.GetAssetType("StrategicTheme")))
            {
                AddStrategicThemeFilterContext(contextOid, query);
            }
            else
            {
                // For example, a Team oid binds $Team and a Timebox oid binds $Timebox.
                query.FilterContext.Add("$" + assetType, contextOid);
            }
        }

        /// <summary>
        /// Binds $Epic to every epic in the theme's epic trees and records the theme token for the
        /// "StrategicThemes=$DefaultStrategicTheme" filters.
        /// </summary>
        private void AddStrategicThemeFilterContext(Oid contextOid, Query2 query)
        {
            var epicQuery = new Query2(contextOid);
            // Collects every epic under each of the theme's epics.
            epicQuery.Select("Epics.SubsMeAndDown:Epic");
            var epic = services.Retrieve(epicQuery).GetOnlyAsset();
            query.FilterContext.Add("$Epic", epic.GetAttributeValues("Epics.SubsMeAndDown:Epic"));
            // The theme is bound as a token string, not as an Oid.
            query.FilterContext.Add("$DefaultStrategicTheme", contextOid.Token);
        }

        #region Data functions
        /// <summary>
        /// Builds the row header. A "None" row has no id and is named "None", or the localized
        /// other-epic label for epics. "type" overrides the asset type for the label. Help falls
        /// back to the scorecard page when the type has no entry in HelpCids.
        /// </summary>
        private List<object> _Meta(Oid assetOid, string name, DateTime? startDate, DateTime? endDate,
            string noneFilterToken, string[][] hierarchy = null, string type = null,
            Dictionary<string, string> context = null)
        {
            // A null oid, as the current-context row passes, leaves assetType null and selects the
            // default help page.
            var assetType = assetOid?.AssetType.Token;
            // An explicit type, such as a planning level or category name, wins over the oid's
            // type.
            var resultType = type ?? assetType;
            // "NULL" and empty types produce no type label.
            if (string.IsNullOrEmpty(resultType) || "NULL".Equals(resultType))
                resultType = null;
            // Resolved on every call, even when a HelpCids entry replaces it.
            var defaultHelp = _urlResolver.ContextualCommunitySiteUrl(Name);
            // One anonymous object in a list, matching the List<object> shape of every other key.
            var result = new List<object>
            {
                new
                {
                    // The type label goes through the localizer, so planning level and category
                    // names are also looked up as keys.
                    type = resultType == null ? null : localizer.Resolve(resultType),
                    id = noneFilterToken != null || assetOid == null ? null : assetOid.Momentless.Token,
                    name = noneFilterToken != null
                        ? (noneFilterToken != "$Epic" ? localizer.Resolve("None") : localizer.Resolve("Scorecard'Label'Epic'Other"))
                        : name,
                    startDate, endDate,
                    help = assetType == null
                        ? defaultHelp
                        : HelpCids.ContainsKey(assetType)
                            ? _urlResolver.ContextualCommunitySiteUrl(HelpCids[assetType])
                            : defaultHelp,
                    hierarchy,
                    context
                }
            };
            return result;
        }

        /// <summary>
        /// Values are rounded to two places. For example, 3.14159 becomes 3.14.
        /// </summary>
        private List<object> DataPoint(string labelTag, double value)
        {
            // Math.Round's default rounds halves to even, so 0.125 becomes 0.12.
            return new List<object> {new {label = localizer.Resolve(labelTag), value = Math.Round(value, 2)}};
        }

        /// <summary>
        /// Wraps any object in a one-item list, the shape every row key uses.
        /// </summary>
        private static List<object> ComplexDataPoint(object data)
        {
            return new List<object> {data};
        }

        /// <summary>
        /// The rate keeps the raw sum and interval count next to the rounded rate. For example, 13
        /// closed over 4 weeks gives 3.25.
        /// </summary>
        private List<object> RateCalculationDataPoint(string labelTag, double value, double intervalCount)
        {
            // Every caller passes 4 as the interval count.
            return ComplexDataPoint(new
            {
                label = localizer.Resolve(labelTag),
                value = Math.Round(Convert.ToDouble(value / intervalCount), 2),
                sum = value,
                count = intervalCount
            });
        }

        /// <summary>
        /// A total below 1 gives 0% rather than dividing by zero or by a fraction. Otherwise part
        /// and total are passed through MakePercentage.
        /// </summary>
        private List<object> PercentageOfTotalDataPoint(string labelTag, double total, double part)
        {
            // The raw total and part travel with the value. A total of 40 and a part of 10 give
            // value 25, total 40 and part 10.
            return ComplexDataPoint(new
            {
                label = localizer.Resolve(labelTag),
                value = total < 1 ? 0 : MakePercentage(part, total),
                total,
                part
            });
        }

        /// <summary>
        /// Defects and test sets join the total only when their types are visible, so the shares
        /// sum over what the user can see. Test sets are gated by "RegressionTest" visibility here.
        /// </summary>
        private static double CalculateTotalPrimaryWorkitemCount(double storyCount, double defectCount,
            double testSetCount)
        {
            // Stories always count.
            var activeWorkitemsTotal = storyCount;
            if (VisibilityExtensions.IsAssetTypeVisible("Defect"))
                activeWorkitemsTotal += defectCount;
            if (VisibilityExtensions.IsAssetTypeVisible("RegressionTest"))
                activeWorkitemsTotal += testSetCount;
            return activeWorkitemsTotal;
        }

        /// <summary>
        /// Removing a key the row lacks is a no-op, so one removal list serves every branch.
        /// </summary>
        private static Dictionary<string, List<object>> FilterForVisibility(
            Dictionary<string, List<object>> results, List<string> removals)
        {
            foreach (var removal in removals)
            {
                results.Remove(removal);
            }
            return results;
        }
        /// <summary>
        /// Lists the row keys to hide because their asset types, tracking features or attributes
        /// are hidden in every given project. An empty list is judged by global visibility.
        /// </summary>
        private List<string> DetermineVisibility(List<Oid> scopeContext)
        {
            // The first checks depend only on global visibility and the tracking switches. The
            // attribute checks below depend on the given projects.
            var removals = new List<string>();
            if (!VisibilityExtensions.IsAssetTypeVisible("Defect"))
                removals.Add("defectPercentage");
            if (!VisibilityExtensions.IsAssetTypeVisible("TestSet"))
                removals.Add("testSetPercentage");
            if (!VisibilityExtensions.IsAssetTypeVisible("Issue"))
                removals.Add("blockedCount");
            if (!VisibilityExtensions.IsAssetTypeVisible("Team"))
                removals.Add("teamCount");
            if (!Global.EffortTracking)
            {
                removals.Add("totalEffort");
                removals.Add("daysSinceEffort");
            }
            if (!Global.CapacityTracking)
                removals.Add("totalCapacity");
            // To-do is hidden only when it is hidden for stories and also for every visible defect
            // or test-set type.
            if (!AttributeVisibleInAny("Story.ChildrenMeAndDown[AssetState!=\"Dead\"].ToDo.@Sum", scopeContext) &&
                (!VisibilityExtensions.IsAssetTypeVisible("Defect") ||
                 !AttributeVisibleInAny("Defect.ChildrenMeAndDown[AssetState!=\"Dead\"].ToDo.@Sum", scopeContext)) &&
                (!VisibilityExtensions.IsAssetTypeVisible("TestSet") ||
                 !AttributeVisibleInAny("TestSet.ChildrenMeAndDown[AssetState!=\"Dead\"].ToDo.@Sum", scopeContext)))
            {
                removals.Add("toDo");
                removals.Add("totalToDo");
            }
            // detailEstimate is dropped only when every DetailEstimate attribute listed here is
            // hidden in every given project.
            if (!AttributeVisibleInAny("Task.DetailEstimate", scopeContext) &&
                !AttributeVisibleInAny("Test.DetailEstimate", scopeContext) &&
                !AttributeVisibleInAny("Story.DetailEstimate", scopeContext) &&
                (!VisibilityExtensions.IsAssetTypeVisible("Defect") ||
                 !AttributeVisibleInAny("Defect.DetailEstimate", scopeContext)) &&
                (!VisibilityExtensions.IsAssetTypeVisible("TestSet") ||
                 !AttributeVisibleInAny("TestSet.DetailEstimate", scopeContext)) &&
                !AttributeVisibleInAny("Story.ChildrenMeAndDown[AssetState!=\"Dead\"].DetailEstimate.@Sum",
                    scopeContext) &&
                (!VisibilityExtensions.IsAssetTypeVisible("Defect") ||
                 !AttributeVisibleInAny("Defect.ChildrenMeAndDown[AssetState!=\"Dead\"].DetailEstimate.@Sum",
                     scopeContext)) &&
                (!VisibilityExtensions.IsAssetTypeVisible("TestSet") ||
                 !AttributeVisibleInAny("TestSet.ChildrenMeAndDown[AssetState!=\"Dead\"].DetailEstimate.@Sum",
                     scopeContext)))
            {
                removals.Add("detailEstimate");
                removals.Add("totalDetailEstimate");
            }
            // The swag keys are dropped when neither an epic's own swag nor child swag is visible
            // anywhere.
            if (!AttributeVisibleInAny("Epic.Swag", scopeContext) &&
                !AttributeVisibleInAny("Epic.Subs:Epic[AssetState!=\"Dead\"].Swag.@Sum", scopeContext))
            {
                removals.Add("totalSwag");
                removals.Add("individualSwag");
                removals.Add("epicsWithoutSwag");
            }
            // The estimate keys, including targetEstimate, are dropped when no estimate is visible
            // for any visible type.
            if (!AttributeVisibleInAny("Story.Estimate", scopeContext) &&
                (!VisibilityExtensions.IsAssetTypeVisible("Defect") ||
                 !AttributeVisibleInAny("Defect.Estimate", scopeContext)) &&
                (!VisibilityExtensions.IsAssetTypeVisible("TestSet") ||
                 !AttributeVisibleInAny("TestSet.Estimate", scopeContext)))
            {
                removals.Add("totalEstimate");
                removals.Add("unestimatedWorkitems");
                removals.Add("contributionEstimate");
                removals.Add("targetEstimate");
            }
            // totalEffort may already be listed from the EffortTracking check. A second entry only
            // causes a second Remove, which finds nothing.
            if (!AttributeVisibleInAny("Story.ChildrenMeAndDown[AssetState!=\"Dead\"].Actuals.Value.@Sum",
                    scopeContext) &&
                !AttributeVisibleInAny("Story.Actuals.Value.@Sum", scopeContext) &&
                !AttributeVisibleInAny("Task.Actuals.Value.@Sum", scopeContext) &&
                !AttributeVisibleInAny("Test.Actuals.Value.@Sum", scopeContext) &&
                (!VisibilityExtensions.IsAssetTypeVisible("Defect") ||
                 (!AttributeVisibleInAny("Defect.ChildrenMeAndDown[AssetState!=\"Dead\"].Actuals.Value.@Sum",
                      scopeContext) &&
                  !AttributeVisibleInAny("Defect.Actuals.Value.@Sum", scopeContext))) &&
                (!VisibilityExtensions.IsAssetTypeVisible("TestSet") ||
                 !AttributeVisibleInAny("TestSet.ChildrenMeAndDown[AssetState!=\"Dead\"].Actuals.Value.@Sum",
                     scopeContext)) &&
                !AttributeVisibleInAny("TestSet.Actuals.Value.@Sum", scopeContext))
            {
                removals.Add("totalEffort");
            }
            return removals;
        }
        #endregion Data functions

        #region Util functions
        /// <summary>
        /// True when the attribute is visible in at least one of the projects. With none, global
        /// visibility decides.
        /// </summary>
        private bool AttributeVisibleInAny(string attr, List<Oid> scopeContext)
        {
            // The attribute string is parsed on every call, and DetermineVisibility makes many
            // calls per branch run.
            var attrDef = meta.GetAttributeDefinition(attr);
            if (scopeContext.Count == 0)
            {
                return attrDef.IsVisible(Ambit.Global);
            }
            // Any stops at the first project where the attribute is visible.
            return scopeContext.Any(scope => _visibility.IsVisibleInScope(attrDef, scope));
        }

        private PlanningRoomDetails GetPlanningRoomDetails(Oid assetOid)
        {
            // One query reads all five room fields.
            var query = new Query2(assetOid);

            query.Select("ScopeLabel");
            query.Select("Schedule");
            query.Select("Name");
            query.Select("Scope");
            query.Select("StrategicTheme");

            var planningRoom = services.Retrieve(query).GetOnlyAsset();
            // The Oid casts take the values as stored. The theme may be Oid.Null, which callers
            // test with IsNull.
            var scopeLabel = (Oid) planningRoom.GetAttributeValue("ScopeLabel");
            var schedule = (Oid) planningRoom.GetAttributeValue("Schedule");
            var scope = (Oid) planningRoom.GetAttributeValue("Scope");
            var strategicTheme = (Oid) planningRoom.GetAttributeValue("StrategicTheme");
            var name = (string) planningRoom.GetAttributeValue("Name");

            return new PlanningRoomDetails
            {
                Scope = scope,
                ScopeLabel = scopeLabel,
                Schedule = schedule,
                Name = name,
                StrategicTheme = strategicTheme
            };
        }

        /// <summary>
        /// Reads the room's team, schedule and project, then its iteration. A kanban room gets a
        /// 28-day window ending today in place of an iteration.
        /// </summary>
        private TeamRoomDetails GetTeamRoomDetails(Oid assetOid)
        {
            var timeboxClass = meta.GetAssetType("Timebox");
            // The first query reads the room's own fields.
            var query = new Query2(assetOid);
            query.Select("Team");
            query.Select("Schedule");
            query.Select("Name");
            query.Select("FilterByTeam");
            query.Select("Scope");
            var teamRoom = services.Retrieve(query).GetOnlyAsset();
            var team = (Oid) teamRoom.GetAttributeValue("Team");
            var schedule = teamRoom.GetAttributeValue("Schedule");
            var name = (string) teamRoom.GetAttributeValue("Name");
            // Unboxing to bool throws if FilterByTeam comes back null.
            var filterByTeam = (bool) teamRoom.GetAttributeValue("FilterByTeam");
            var primaryScopeContext = (Oid) teamRoom.GetAttributeValue("Scope");

            // The room must be made current before IsKanban and ScopeContext are read. Both are
            // read from services after this call.
            Locator.Resolve<IRoom>().ChangeRoom(assetOid);
            var isKanban = Locator.Resolve<ITeamRoomService>().IsKanban;
            var scopeContext = _contextManager.ScopeContext;
            Oid currentTimebox = Oid.Null;
            var timeboxName = string.Empty;
            // Kanban defaults: the window runs 28 days back from today, for example from the 2nd
            // to the 30th of a month.
            var today = meta.LocalNow.Date;
            var timeboxBegin = today.AddDays(-28);
            var timeboxEnd = today;
            if (!isKanban)
            {
                var timeboxResolver = Locator.Resolve<IFilterMeta>();
                // The stored iteration selection is read from the room's filter.
                var timeboxSelection = timeboxResolver.GetResolver("TeamRoom/Iteration").LoadValue();
                // "-" selects the automatic iteration: the earliest-beginning active iteration in
                // the room's schedule. First() throws if there is none.
                if (timeboxSelection == "-")
                {
                    var autoTimeboxQuery = new Query2(timeboxClass);
                    // Iterations in the room's schedule, earliest begin first, active ones only.
                    autoTimeboxQuery.Filter.Include(timeboxClass.GetAttributeDefinition("Schedule"), schedule);
                    var orderAttr = timeboxClass.GetAttributeDefinition("BeginDate");
                    autoTimeboxQuery.OrderBy = autoTimeboxQuery.OrderBy.MajorSort(orderAttr, Order.Ascending);
                    autoTimeboxQuery.Filter2.FromToken("State.Code='ACTV'",
                        meta.GetAssetType("Timebox"));
                    var autoTimeboxes = services.Retrieve(autoTimeboxQuery).Assets;
                    // The first active iteration in begin order is the automatic choice.
                    currentTimebox = autoTimeboxes.First().Oid;
                }
                else
                {
                    // Otherwise the selection is an oid token.
                    currentTimebox = Oid.FromToken(timeboxSelection, meta);
                }
                var timeboxQuery = new Query2(currentTimebox);
                timeboxQuery.Select("Name");
                timeboxQuery.Select("BeginDate");
                timeboxQuery.Select("EndDate");
                // A second query reads the chosen iteration's name and dates, which replace the
                // kanban defaults.
                var timebox = services.Retrieve(timeboxQuery).GetOnlyAsset();
                timeboxName = (string) timebox.GetAttributeValue("Name");
                timeboxBegin = (DateTime) timebox.GetAttributeValue("BeginDate");
                timeboxEnd = (DateTime) timebox.GetAttributeValue("EndDate");
            }
            // The team oid is stored without its moment.
            return new TeamRoomDetails
            {
                ScopeContext = scopeContext,
                PrimaryScopeContext = primaryScopeContext,
                Team = team.Momentless,
                Timebox = currentTimebox,
                TimeboxName = timeboxName,
                TimeboxBegin = timeboxBegin,
                TimeboxEnd = timeboxEnd,
                Name = name,
                IsKanban = isKanban,
                FilterByTeam = filterByTeam
            };
        }

        /// <summary>
        /// The result is clamped to 0..100 and rounded to two places. For example, 7 of 9 gives
        /// 77.78 and 12 of 10 gives 100.
        /// </summary>
        private static double MakePercentage(double numerator, double denominator)
        {
            // Rounding comes before clamping, so 99.996 rounds to 100 and passes through
            // unchanged.
            return Math.Max(Math.Min(Math.Round((numerator / denominator) * 100, 2), 100), 0);
        }

        /// <summary>
        /// No begin date gives the default day counts. Otherwise today and the optional end date
        /// come from the local clock.
        /// </summary>
        private ElviRa.Web.Util.TotalAndPastDays CalculateDays(DateTime? beginDate, DateTime? endDate, bool showWeekends)
        {
            if (!beginDate.HasValue)
                return ElviRa.Web.Util.TotalAndPastDays.Default;
                                
            // Today is the local date at midnight. A null end date is passed through to
            // TotalAndPastDays.Of unchanged.
            return ElviRa.Web.Util.TotalAndPastDays.Of(beginDate.Value, meta.LocalNow.Date, endDate, showWeekends);
        }

        #region Context Information
        /// <summary>
        /// Carries the five room values read by GetPlanningRoomDetails.
        /// </summary>
        private class PlanningRoomDetails
        {
            public Oid Scope { get; set; }
            public Oid ScopeLabel { get; set; }
            public Oid Schedule { get; set; }
            public string Name { get; set; }
            public Oid StrategicTheme { get; set; }
        }

        /// <summary>
        /// Carries the room values read by GetTeamRoomDetails. For kanban rooms, Timebox is
        /// Oid.Null and the dates are the 28-day window.
        /// </summary>
        private class TeamRoomDetails
        {
            public OidCollection ScopeContext { get; set; }
            public Oid PrimaryScopeContext { get; set; }
            public Oid Team { get; set; }
            public Oid Timebox { get; set; }
            public string TimeboxName { get; set; }
            public DateTime TimeboxBegin { get; set; }
            public DateTime TimeboxEnd { get; set; }
            public string Name { get; set; }
            public bool IsKanban { get; set; }
            public bool FilterByTeam { get; set; }
        }
        #endregion Context Information
        #endregion Util functions

        /// <summary>
        /// Answers 501 Not Implemented, with the reason in both the status phrase and the body.
        /// </summary>
        public class UnavailableAssetTypeException : HttpResponseException
        {
            /// <summary>
            /// The response is built on each construction and handed to HttpResponseException.
            /// </summary>
            public UnavailableAssetTypeException() : base(CreateResponseMessage())
            {
            }

            private static HttpResponseMessage CreateResponseMessage()
            {
                const string reasonString = "This Asset Type is not currently supported by the Scorecard API.";
                var response = new HttpResponseMessage(HttpStatusCode.NotImplemented)
                {
                    ReasonPhrase = reasonString,
                    Content = new StringContent(reasonString)
                };
                return response;
            }
        }
    }
}
