/*
 * Builds a time series of primary-workitem estimates, showing total, open and closed amounts, or,
 * in count mode, item counts. Execute parses the request, builds a time dimension and runs a
 * historical Query2. The manager from BuildAssetCreator turns each returned row into an
 * EstimateByDateAsset, and its predicates route every attribute read and write to a typed field.
 * In count mode the rows are rewritten after retrieval so that each one counts as 1. PopulateData
 * then sums rows per time bucket through CubeQuery, adds ideal trend columns and turns each summed
 * row into a CountEntry or EstimateEntry under a series key. The manager's predicates are invoked
 * without a null check, so all of them must be set before any row is loaded or read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static ElviRa.Extensions;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports {
	/// <summary>
	/// Carries per-definition predicates so EstimateByDateAsset can map query attributes to its
	/// typed fields without knowing the definitions.
	/// </summary>
	public class EstimateByDateAssetManager : LightAssetManager<EstimateByDateAsset, EstimateByDateAssetManager> {
		/// <summary>
		/// Each predicate answers whether a definition maps to one field of EstimateByDateAsset.
		/// BuildAssetCreator sets every one of them as a reference comparison against the
		/// definition instances the query selected.
		/// </summary>
		public Func<IAttributeDefinition, bool> IsAssetChangeDateAttributeDefinition { get; set; }
		public Func<IAttributeDefinition, bool> IsAssetRetireDateAttributeDefinition { get; set; }
		public Func<IAttributeDefinition, bool> IsWorkitemStateAttributeDefinition { get; set; }
		public Func<IAttributeDefinition, bool> IsOpenEstimateAttributeDefinition { get; set; }
		public Func<IAttributeDefinition, bool> IsEstimateAttributeDefinition { get; set; }
		public Func<IAttributeDefinition, bool> IsClosedEstimateAttributeDefinition { get; set; }
		public Func<IAttributeDefinition, bool> IsWorkItemOwnersAttributeDefinition { get; set; }
		/// <summary>
		/// Compared against the report's group attribute, which is null unless grouping is by
		/// Priority, AssetType or Project. In the other cases it matches only a null definition.
		/// </summary>
		public Func<IAttributeDefinition, bool> IsGroupAttributeDefinition { get; set; }
	}

	/// <summary>
	/// Lightweight historical workitem row holding only the attributes this report reads. Unmatched
	/// definitions read as null.
	/// </summary>
	public class EstimateByDateAsset : LightAsset<EstimateByDateAsset, EstimateByDateAssetManager> {
		/// <summary>
		/// Together with the retire date, this is what CubeQuery uses to place the row on the
		/// timeline.
		/// </summary>
		DateTime assetChangeDate;
		/// <summary>
		/// Nullable so that a row whose retire date arrives as DBNull keeps null here instead of a
		/// default date.
		/// </summary>
		DateTime? assetRetireDate;
		AssetState workitemState;
		/// <summary>
		/// Created once per asset and never replaced, so appended owners accumulate.
		/// GetAttributeValues hands out this list object itself.
		/// </summary>
		readonly List<Oid> workItemOwners = new List<Oid>();
		float openEstimate;
		float estimate;
		float closedEstimate;
		/// <summary>
		/// Kept as a plain object because the grouping attribute varies: a priority name, an asset
		/// type or a scope reference.
		/// </summary>
		object group;

		/// <summary>
		/// Predicates are tested in a fixed order and the first match wins, so if two predicates
		/// accepted the same definition, the earlier field would be returned. Owners are not served
		/// here; read them through GetAttributeValues.
		/// </summary>
		public override object GetAttributeValue(IAttributeDefinition attribdef) {
			if (AssetCreator.IsAssetChangeDateAttributeDefinition(attribdef))
				return assetChangeDate;
			if (AssetCreator.IsAssetRetireDateAttributeDefinition(attribdef))
				return assetRetireDate;
			if (AssetCreator.IsWorkitemStateAttributeDefinition(attribdef))
				return workitemState;
			if (AssetCreator.IsOpenEstimateAttributeDefinition(attribdef))
				return openEstimate;
			if (AssetCreator.IsEstimateAttributeDefinition(attribdef))
				return estimate;
			if (AssetCreator.IsClosedEstimateAttributeDefinition(attribdef))
				return closedEstimate;
			if (AssetCreator.IsGroupAttributeDefinition(attribdef))
				return group;
			return null;
		}

		/// <summary>
		/// Owners is the only multi-valued attribute. Any other definition yields null, so callers
		/// must pass exactly the owners definition instance.
		/// </summary>
		public override IList GetAttributeValues(IAttributeDefinition attribdef) {
			if (AssetCreator.IsWorkItemOwnersAttributeDefinition(attribdef))
				return workItemOwners;
			return null;
		}

		/// <summary>
		/// Unlike GetAttributeValue, every predicate is tested without returning early, so a
		/// definition that matches several predicates sets each of those fields. The casts unbox,
		/// so the boxed value must be exactly the field's type (float, DateTime, AssetState); a
		/// boxed double, for example, throws InvalidCastException.
		/// </summary>
		public override void LoadAttribute(IAttributeDefinition attribdef, object value) {
			// DB nulls are skipped, so the field keeps its default, 0 for estimates and the
			// default date.
			if (value is DBNull)
				return; // NOTE: do not load nulls

			if (AssetCreator.IsAssetChangeDateAttributeDefinition(attribdef)) assetChangeDate = (DateTime) value;
			// Unboxing a boxed DateTime straight to DateTime? is allowed, so the query's plain
			// dates load here unchanged.
			if (AssetCreator.IsAssetRetireDateAttributeDefinition(attribdef)) assetRetireDate = (DateTime?) value;
			if (AssetCreator.IsWorkitemStateAttributeDefinition(attribdef)) workitemState = (AssetState) value;
			if (AssetCreator.IsOpenEstimateAttributeDefinition(attribdef)) openEstimate = (float) value;
			if (AssetCreator.IsEstimateAttributeDefinition(attribdef)) estimate = (float) value;
			if (AssetCreator.IsClosedEstimateAttributeDefinition(attribdef)) closedEstimate = (float) value;
			// Owners is multi-valued: each loaded value is appended rather than replaced.
			if (AssetCreator.IsWorkItemOwnersAttributeDefinition(attribdef)) workItemOwners.Add((Oid) value);
			if (AssetCreator.IsGroupAttributeDefinition(attribdef)) group = value;
		}
	}
    /// <summary>
    /// Charts total, open and closed estimate or item counts over a time dimension, optionally
    /// split by priority, asset type, member or project.
    /// </summary>
    public class EstimateByDateQuery : BaseReportQuery
    {
        /// <summary>
        /// Serves both as the report name given to the base class and as the name of the
        /// total-estimate attribute looked up in Execute.
        /// </summary>
        public const string Name = "Estimate";
        private const string Description = "Estimate values organized either by the combined current scope, divided by contained scopes, or divided by members";
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        /// <summary>
        /// Combined by Name with the shared scope parameters. The merged list is passed to the base
        /// class and is also used to parse inputs in Execute.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("startDate", "1/1/1970"),
            new ReportQueryParameter("endDate", false),
            new ReportQueryParameter("duration", false),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("intervalSize", false),
            new ReportQueryParameter("timebox", false),
            new ReportQueryParameter("theme", false),
            new ReportQueryParameter("team", false),
            new ReportQueryParameter("strategicTheme", false),
            new ReportQueryParameter("epic", false),
            new ReportQueryParameter("assetType", false),
            new ReportQueryParameter("showWeekends", "true"),
            new ReportQueryParameter("memberLabel", false),
            new ReportQueryParameter("includeClosed", false),
            new ReportQueryParameter("aggregationType", false),
            new ReportQueryParameter("member", false),
            new ReportQueryParameter("groupByMember", false),
            new ReportQueryParameter("groupByProject", false),
            new ReportQueryParameter("onlyActive", "false"),
            new ReportQueryParameter("velocity", false),
            new ReportQueryParameter("remaining", false),
            new ReportQueryParameter("priority", false),
            new ReportQueryParameter("groupBy", false),
            new ReportQueryParameter("endToday", false)
        }.Union(ScopeParameterList, x => x.Name).ToList();

        /// <summary>
        /// meta supplies attribute definitions and the local clock. services runs the queries.
        /// scopeResolver turns the scope parameters into the OidCollection used for the project
        /// filter.
        /// </summary>
        public EstimateByDateQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList) {
                this.meta = meta;
                this.services = services;
                this.scopeResolver = scopeResolver;
        }

        /// <summary>
        /// Returns series keyed by name ("Results", a group value or a member name). Each list
        /// holds CountEntry objects in count mode and EstimateEntry objects otherwise, one per time
        /// bucket.
        /// </summary>
        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var args = new ReportQueryParameters(inputParameters, ParameterList);

            // If no date is obtained, GetValueOrDefault yields DateTime.MinValue as the start.
            DateTime startDate = args.GetDate("startDate").GetValueOrDefault();
            DateTime? endDate = args.GetDate("endDate");
            int? duration = args.GetInt("duration");
            // A missing interval falls back to the enum's default value.
            CubeQuery.TimeInterval interval = args.GetTimeInterval("interval").GetValueOrDefault();
            // Each time bucket spans intervalSize intervals, with a default of 1.
            int intervalSize = args.GetInt("intervalSize").GetValueOrDefault(1);
            bool endToday = args.GetBool("endToday").GetValueOrDefault();
            OidCollection scope = ResolveScope(scopeResolver, meta, args);
            Oid timeBoxOid = args.GetOid(meta, "timebox");
            // Theme, strategic theme and epic are read only when present, otherwise null, and that
            // null is what reaches GetDescendants. Timebox and team are read directly.
            Oid themeOid = args.HasValue("theme") ? args.GetOid(meta, "theme") : null;
            Oid teamOid = args.GetOid(meta, "team");
            Oid strategicThemeOid = args.HasValue("strategicTheme") ? args.GetOid(meta, "strategicTheme") : null;
            Oid epicOid = args.HasValue("epic") ? args.GetOid(meta, "epic") : null;
            // Checked against the raw inputs so that a blank assetType string means no type
            // filter, not a parse attempt.
            IAssetType assetType = inputParameters.ContainsKey("assetType") && !String.IsNullOrWhiteSpace(inputParameters["assetType"]) ? args.GetAssetType("assetType") : null;
            bool showWeekends = args.GetBool("showWeekends").GetValueOrDefault(true);
            bool includeClosed = args.GetBool("includeClosed").GetValueOrDefault(true);
            Oid memberLabelOid = args.GetOid(meta, "memberLabel");
            // When true, the scope filter is skipped and rows from every project are counted.
            bool showAllProjects = args.GetBool("showAllProjects").GetValueOrDefault();
            // Lowercased so that any casing of "count" selects count mode. An absent value gives
            // null, which selects estimate mode.
            string aggregationType = args.GetString("aggregationType")?.ToLowerInvariant();

            Oid selectedMemberOid = args.GetOid(meta, "member");
            var onlyActive = args.GetBool("onlyActive").GetValueOrDefault();

            var velocity = args.HasValue("velocity") ? args.GetInt("velocity") : null;
            var remaining = args.HasValue("remaining") ? args.GetInt("remaining") : null;
            // An absent priority list becomes empty, which skips the priority filter further down.
            var priorityCollection = args.GetOidCollection(meta, "priority") ?? new OidCollection();

            var groupByMember = args.GetBool("groupByMember").GetValueOrDefault();
            var groupByProject = args.GetBool("groupByProject").GetValueOrDefault();
            // The member and project flags take precedence over the free-form groupBy value.
            var groupBy = groupByMember ? "Member" : groupByProject ? "Project" : args.GetString("groupBy");

            // With endToday, a start date in the future returns an empty "results" series rather
            // than an empty time range.
            if (endToday) {
                // Compares with today's local date. A start date equal to today passes and later
                // yields a duration of 0 buckets, not the default of 12. The returned key is
                // "results", not the "Results" that PopulateData uses.
                if (startDate > meta.LocalNow.Date) {
                    var emptyData = new Dictionary<string, List<object>>();
                    emptyData.Add("results", new List<object>());
                    return emptyData;
                }
            }
            // With endToday, any supplied duration is overwritten. An explicit endDate still takes
            // precedence over it below.
            if (endToday) {
                // Duration runs from start to today in interval units, then is divided by
                // intervalSize and rounded up. Example: 20 days, Week, size 2 gives 3 buckets.
                duration =
                    new Duration(meta.LocalNow.Date.Subtract(startDate).Days, Duration.Unit.Day).As(interval.ToDurationUnit()).Amount;
                duration = (int)Math.Ceiling((double)duration / intervalSize);
            }
            DataTable timeLine;
            // An explicit endDate wins over duration. Without either, the timeline has 12 buckets.
            if (endDate != null) {
                // With an endDate, the bucket count comes from the date range rather than from
                // duration.
                timeLine = CubeQuery.CreateTimeDimension("Time", startDate, endDate.Value, interval, intervalSize, !showWeekends);
            }
            else {
                timeLine = CubeQuery.CreateTimeDimension("Time", interval, startDate, duration ?? 12, intervalSize, !showWeekends);
            }
            // Ignore Deleted stories
            var workitem = meta.GetAssetType("PrimaryWorkitem");

            // These definition instances are passed on to BuildAssetCreator and PopulateData. The
            // manager matches them with ==, which on interface types compares references, so a
            // separately looked-up copy of the same attribute would not match.
            var assetChangeDateAttr = workitem.GetAttributeDefinition("ChangeDate");
            var assetRetireDateAttr = workitem.GetAttributeDefinition("RetireDate");
            var moment = workitem.GetAttributeDefinition("Moment");
            var scopeNumber = workitem.GetAttributeDefinition("Scope#");
            var workItemOwnersAttr = workitem.GetAttributeDefinition("Owners.Now");
            var workItemStateAttr = workitem.GetAttributeDefinition("EffectiveAssetState");
            var openEstimateAttr = workitem.GetAttributeDefinition("OpenEstimate");
            // Name is "Estimate", so this selects the Estimate attribute. Renaming the report
            // constant changes the attribute too.
            var estimateAttr = workitem.GetAttributeDefinition(EstimateByDateQuery.Name);
            var closedEstimateAttr = workitem.GetAttributeDefinition("ClosedEstimate");

            // The three estimate attributes selected in estimate mode. PopulateData builds its own
            // array in the same total, open, closed order.
            var attrList = new [] {
                openEstimateAttr,
                estimateAttr,
                closedEstimateAttr
            };
            var changeDates = new [] {
                assetChangeDateAttr,
                assetRetireDateAttr
            };

            // The query is historical, so each change of a workitem is a separate row that is
            // placed on the timeline by its change and retire dates.
            var gwQuery = new Query2(workitem) {
                IsHistorical = true
            };
            // The change and retire dates are selected in both modes, since every row needs them
            // to be placed on the timeline.
            gwQuery.Selection.Add(changeDates);

            gwQuery.Filter.Exclude(meta.GetAttributeDefinition("BaseAsset.AssetState"), AssetState.Dead);
            // Closed rows are kept unless includeClosed is explicitly false, because the flag
            // defaults to true.
            if (!includeClosed) gwQuery.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.EffectiveAssetState"), AssetState.Closed);
            
            // Count mode selects only state, and the estimate fields are synthesized after
            // retrieval. Estimate mode drops items whose Estimate is zero or null.
            if (aggregationType == "count") {
                // Count mode does not select the estimate attributes, so those fields start at 0
                // and are filled in after retrieval.
                gwQuery.Selection.Add(workItemStateAttr);
            }
            else {
                gwQuery.Selection.Add(attrList);
                gwQuery.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.Estimate"), ZeroAndNull);
            }
            if (!showAllProjects) {
                AddFilterInclude(gwQuery, "Workitem.Scope", scope);
            }
            AddFilterInclude(gwQuery, "Workitem.Timebox", timeBoxOid); 
            AddFilterInclude(gwQuery, "Workitem.Team", teamOid);
            AddFilterInclude(gwQuery, "PrimaryWorkitem.AssetType", assetType);
            AddFilterInclude(gwQuery, "Workitem.Owners.Now.MemberLabels", memberLabelOid);
            AddFilterInclude(gwQuery, "Workitem.Owners", selectedMemberOid);
            // The priority filter is added only when at least one priority was given.
            if(priorityCollection.Any()) {
                AddFilterInclude(gwQuery, "PrimaryWorkitem.Now.Priority", priorityCollection);
            }
            // Theme, strategic theme and epic filters each include all descendants of the given
            // node.
            AddFilterInclude(gwQuery, "PrimaryWorkitem.Parent", GetDescendants(services, themeOid));
            
            // Strategic theme and epic both target PrimaryWorkitem.Super, so when both are given,
            // two include filters are added on the same attribute.
            AddFilterInclude(gwQuery, "PrimaryWorkitem.Super", GetDescendants(services, strategicThemeOid));
            AddFilterInclude(gwQuery, "PrimaryWorkitem.Super", GetDescendants(services, epicOid));
            if (onlyActive) {
                // onlyActive keeps rows whose timebox is in an active state and drops rows from
                // closed projects.
                AddFilterInclude(gwQuery, "PrimaryWorkitem.Timebox#.State", new TimeboxStateList(meta).Active);
                gwQuery.Filter.Exclude(meta.GetAttributeDefinition("Workitem.Scope#.AssetState"), AssetState.Closed);
            }

            // Rows are sorted by Moment ascending so history is applied in order. The group sorts
            // below become the major key ahead of it.
            gwQuery.OrderBy = gwQuery.OrderBy.MajorSort(moment, Order.Ascending);
            // Uses the timeline's bounds together with the change and retire dates to limit which
            // historical rows the query returns.
            CubeQuery.FilterToTimeBounds(gwQuery, timeLine, assetChangeDateAttr, assetRetireDateAttr);

            // Stays null for Member grouping and for any missing or unrecognised groupBy value,
            // and a null group makes PopulateData produce a single series.
            IAttributeDefinition groupAttr = null;
            if (groupBy == "Priority") {
                groupAttr = workitem.GetAttributeDefinition("Priority#.Name");
                gwQuery.Selection.Add(groupAttr);
                // Priority groups are ordered by the priority's Order, not its name, and this key
                // sorts ahead of Moment.
                gwQuery.OrderBy = gwQuery.OrderBy.MajorSort(workitem.GetAttributeDefinition("Priority#.Order"), Order.Ascending);
            }
            else if (groupBy == "AssetType") {
                groupAttr = workitem.GetAttributeDefinition("AssetType");
                gwQuery.Selection.Add(groupAttr);
                // Asset-type groups sort in descending order.
                gwQuery.OrderBy = gwQuery.OrderBy.MajorSort(groupAttr, Order.Descending);
            }
            else if (groupBy == "Member") {
                // Member grouping selects the owners but leaves groupAttr null, because rows are
                // split per member after retrieval instead of by CubeQuery.
                gwQuery.Selection.Add(workItemOwnersAttr);
            }
            else if (groupBy == "Project") {
                // Series keys become the ToString of each row's Scope# value.
                groupAttr = scopeNumber;
                gwQuery.Selection.Add(groupAttr);
            }

            // Built from the exact definition instances selected above. groupAttr may be null
            // here.
            var assetCreator = BuildAssetCreator(assetChangeDateAttr, 
                assetRetireDateAttr, 
                workItemStateAttr, 
                openEstimateAttr,
                estimateAttr,
                closedEstimateAttr,
                workItemOwnersAttr,
                groupAttr);
            // Passing the manager makes each returned row an EstimateByDateAsset, whose fields the
            // count-mode loop can overwrite.
            var result = services.Retrieve(gwQuery, assetCreator);

            // In count mode each row contributes 1 to the total and 1 to either closed or open, so
            // the sums become item counts.
            if (aggregationType == "count") {
                foreach (var asset in result.Assets) {
                    // Worked case: a bucket that sums three open rows and two closed rows gives
                    // Count 5, OpenCount 3 and ClosedCount 2.
                    var workitemState = asset.GetAttributeValue(workItemStateAttr);
                    // The state is read from a value loaded by the query; a missing state leaves
                    // the field at its default.
                    if (workitemState.Equals(AssetState.Closed)) {
                        // Boxed float literals match the float unboxing casts in LoadAttribute. A
                        // double such as 1.0 would throw there.
                        asset.LoadAttribute(closedEstimateAttr, 1f);
                        asset.LoadAttribute(openEstimateAttr, 0f);
                    }
                    else {
                        asset.LoadAttribute(closedEstimateAttr, 0f);
                        asset.LoadAttribute(openEstimateAttr, 1f);
                    }
                    asset.LoadAttribute(estimateAttr, 1f);
                }
            }

            var data = new Dictionary<string, List<object>>();
            // Each member gets a separate series built from the rows that member currently owns,
            // so a row with several owners counts toward each of them.
            if (groupBy == "Member") {
                // Non-historical, so it lists current members. It uses the same label and
                // selected-member filters as the workitem query.
                var memberType = meta.GetAssetType("Member");
                var memberQuery = new Query2(memberType) {
                    IsHistorical = false
                };
                memberQuery.Selection.Add(meta.GetAttributeDefinition("Member.Name"));
                AddFilterInclude(memberQuery, "Member.MemberLabels", memberLabelOid);
                AddFilterInclude(memberQuery, "Member.ID", selectedMemberOid);
                var members = services.Retrieve(memberQuery);

                foreach (var member in members.Assets) {
                    var memberOid = member.Oid;
                    // Matches on the current owners because the owners attribute is Owners.Now.
                    var memberAssets = new AssetList(result.Assets.Where(x => x.GetAttributeValues(workItemOwnersAttr).Contains(memberOid)));
                    var memberName = member.GetAttributeValue("Name").ToString();

                    // No group attribute is passed, so each member becomes exactly one series. The
                    // oid token is passed so that a duplicate name can be made unique.
                    PopulateData(aggregationType,
                        null,
                        data,
                        timeLine,
                        memberAssets,
                        assetChangeDateAttr,
                        assetRetireDateAttr,
                        estimateAttr,
                        openEstimateAttr,
                        closedEstimateAttr,
                        memberName,
                        memberOid.Token);
                }
            }
            else {
                // Falls back to the default series name "Results" when there is no group
                // attribute.
                PopulateData(aggregationType,
                    groupAttr,
                    data,
                    timeLine,
                    result.Assets,
                    assetChangeDateAttr,
                    assetRetireDateAttr,
                    estimateAttr,
                    openEstimateAttr,
                    closedEstimateAttr);
            }

            return data;
        }

        private static EstimateByDateAssetManager BuildAssetCreator(IAttributeDefinition assetChangeDateAttr, IAttributeDefinition assetRetireDateAttr, IAttributeDefinition workitemStateAttr,
            IAttributeDefinition openEstimateAttr, IAttributeDefinition estimateAttr, IAttributeDefinition closedEstimateAttr, IAttributeDefinition workItemOwnersAttr, IAttributeDefinition groupAttr) {
            return new EstimateByDateAssetManager {
                IsAssetChangeDateAttributeDefinition = attribdef => assetChangeDateAttr == attribdef,
                IsAssetRetireDateAttributeDefinition = attribdef => assetRetireDateAttr == attribdef,
                IsWorkitemStateAttributeDefinition = attribdef => workitemStateAttr == attribdef,
                IsOpenEstimateAttributeDefinition = attribdef => openEstimateAttr == attribdef,
                IsEstimateAttributeDefinition = attribdef => estimateAttr == attribdef,
                IsClosedEstimateAttributeDefinition = attribdef => closedEstimateAttr == attribdef,
                IsWorkItemOwnersAttributeDefinition = attribdef => workItemOwnersAttr == attribdef,
                IsGroupAttributeDefinition = attribdef => groupAttr == attribdef
            };
        }

        /// <summary>
        /// Adds series to data. Without groupAttr all rows go under name. With it, one key is made
        /// per group value.
        /// </summary>
        private void PopulateData(string aggregationType, IAttributeDefinition groupAttr, Dictionary<string, List<object>> data, DataTable timeLine, AssetList assets, IAttributeDefinition changeDateAttr, IAttributeDefinition retireDateAttr, IAttributeDefinition totalAttr, IAttributeDefinition openAttr, IAttributeDefinition closedAttr, string name = "Results", string oidToken = null) {
            // Column names derived from the definitions. They are used to read the summed values
            // and as the source columns for the ideal lines.
            var totalAttrName = CubeQuery.DataTableColumnName(totalAttr);
            var openAttrName = CubeQuery.DataTableColumnName(openAttr);
            var closedAttrName = CubeQuery.DataTableColumnName(closedAttr);
            var attrList = new [] {
                totalAttr,
                openAttr,
                closedAttr
            };

            var isCountAggregationType = aggregationType == "count";

            // The grouped overload adds the group attribute as an extra key per row. Both
            // overloads take LocalNow.
            var results = groupAttr != null
                ? CubeQuery.SumGroupedByTime("Result", timeLine, assets, changeDateAttr, retireDateAttr, attrList, new [] { groupAttr }, meta.LocalNow, false)
                : CubeQuery.SumGroupedByTime("Result", timeLine, assets, changeDateAttr, retireDateAttr, attrList, meta.LocalNow);

            // A name already used by another member gets the oid token appended, which keeps
            // same-named members apart.
            if (name != "") {
                // If the token-extended name is also taken, Dictionary.Add throws
                // ArgumentException.
                if (data.ContainsKey(name))
                    name += oidToken;
                data.Add(name, new List<object>());
            }
            if (isCountAggregationType) {
                // The ideal columns are trend lines: a closing trend against the total and a
                // falling trend against the open amount.
                CubeQuery.AddIdealColumn(results, totalAttrName, "IdealClosedCount", rising: true, finalAsMax: true);
                // The ideal open line takes the defaults, unlike the rising closed line above it.
                CubeQuery.AddIdealColumn(results, openAttrName, "IdealOpenCount");
            }
            else {
                CubeQuery.AddIdealColumn(results, openAttrName, "IdealOpenEstimate");
                CubeQuery.AddIdealColumn(results, totalAttrName, "IdealClosedEstimate", rising: true, finalAsMax: true);
            }

            var groupAttrName = groupAttr != null ? CubeQuery.DataTableColumnName(groupAttr) : null;
            // Each result row is appended to its series list in table order, so entries within a
            // series follow the order of the rows in results.
            foreach (DataRow result in results.Rows) {
                if (groupAttrName != null) {
                    // DBNull.ToString returns an empty string, so a row with no group value lands
                    // in "(None)".
                    var groupValue = result[groupAttrName].ToString();
                    // An empty group value is reported as "(None)".
                    if (groupValue == "")
                        groupValue = "(None)";
                    if (!data.ContainsKey(groupValue))
                        data.Add(groupValue, new List<object>());
                    // Grouped rows reassign name, so the key added above for name may stay empty.
                    name = groupValue;
                }
                if (isCountAggregationType) {
                    // The Display column holds the bucket's label, cast directly to string.
                    data[name].Add(new CountEntry {
                        Date = (String)result["Display"],
                        Count = ToDouble(result[totalAttrName]),
                        OpenCount = ToDouble(result[openAttrName]),
                        ClosedCount = ToDouble(result[closedAttrName]),
                        IdealClosedCount = Math.Round(ToDouble(result["IdealClosedCount"]), 2),
                        IdealOpenCount = Math.Round(ToDouble(result["IdealOpenCount"]), 2)
                    });
                }
                else {
                    data[name].Add(new EstimateEntry {
                        Date = (String)result["Display"],
                        OpenEstimate = ToDouble(result[openAttrName]),
                        IdealOpenEstimate = Math.Round(ToDouble(result["IdealOpenEstimate"]), 2),
                        Estimate = ToDouble(result[totalAttrName]),
                        ClosedEstimate = ToDouble(result[closedAttrName]),
                        IdealClosedEstimate = Math.Round(ToDouble(result["IdealClosedEstimate"]), 2)
                    });
                }
            }
        }
    }

    /// <summary>
    /// One count-mode bucket of a series: Date is the bucket's display label, and the other fields
    /// are the summed counts and the rounded ideal lines.
    /// </summary>
    public class CountEntry {
        public string Date;
        public double OpenCount;
        public double IdealOpenCount;
        public double Count;
        public double ClosedCount;
        public double IdealClosedCount;
    }

    /// <summary>
    /// One estimate-mode bucket, with the same layout as CountEntry but holding summed estimate
    /// amounts.
    /// </summary>
    public class EstimateEntry {
        public string Date;
        public double OpenEstimate;
        public double IdealOpenEstimate;
        public double Estimate;
        public double ClosedEstimate;
        public double IdealClosedEstimate;
    }
}
