/*
 * Builds a historical query over primary workitems and turns its result into one time series per
 * group for a cumulative flow report. Filters cover scope, team, asset type, timebox, theme,
 * owner, epic, strategic theme, timebox state and closed state. Unlike the epic report, it
 * retrieves through a custom asset creator, so each record keeps only its estimate, change and
 * retire dates, and group key and name. Grouping can be by status, priority, defect resolution or
 * rollup state. Estimate aggregation sums Estimate after dropping zero and null estimates, while
 * count aggregation sets every estimate to 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports {
	public class GroupedPrimaryWorkitemByDateQuery : GroupedWorkitemByDateQueryBase {
		public const string Name = "GroupedPrimaryWorkitemByDate";
		const string Description = @"Provides information on workitem status over the time periods specified.";

		readonly IDataRetriever services;
		readonly Config.IScopeContextResolver scopeResolver;
		readonly Localization.ILocalizerResolver localizer;

		public GroupedPrimaryWorkitemByDateQuery(Meta.IMetaModel meta, IDataRetriever services, Config.IScopeContextResolver scopeResolver,
				Localization.ILocalizerResolver localizer)
			: base(meta, Name, Description, ParameterList) {
			this.services = services;
			this.scopeResolver = scopeResolver;
			this.localizer = localizer;
		}

		static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
				new ("startDate"          , "1/1/1970" ),
				new ("endDate"            , false      ),
				new ("period"             , "13"       ),
				new ("interval"           , "Week"     ),
				new ("endToday"           , "false"    ),
				new ("timebox"            , false      ),
				new ("team"               , false      ),
				new ("epic"               , false      ),
				new ("strategicTheme"     , false      ),
				new ("assetType"          , false      ),
				new ("theme"              , false      ),
				new ("showWeekends"       , "true"     ),
				new ("showClosed"         , "true"     ),
				new ("showOnlyClosedDefects", "false"  ),
				new ("aggregationType"    , "estimate" ),
				new ("groupBy"				, "Status"),
				new ("member"             , false      ),
				new ("onlyActive"         , "false"),
			}.Union(ScopeParameterList, p => p.Name).ToList();

		public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
			var parameters = new ReportQueryParameters(inputParameters, ParameterList);
			var startDate = parameters.GetDate("startDate");
			var endDate = parameters.GetDate("endDate");
			int period = parameters.GetInt("period") ?? 1;
			var interval = parameters.GetTimeInterval("interval");
			bool endToday = parameters.GetBool("endToday") ?? false;


			var timebox = parameters.GetOid(meta, "timebox");
			var scopeTheme = parameters.GetOid(meta, "theme");
			var scope = ResolveScope(scopeResolver, meta, parameters);
			var team = parameters.GetOid(meta, "team");
			var epic = parameters.GetOid(meta, "epic");
			var strategicTheme = parameters.GetOid(meta, "strategicTheme");
			var assetType = parameters.GetAssetType("assetType");
			bool showWeekends = parameters.GetBool("showWeekends") ?? true;
			bool showClosed = parameters.GetBool("showClosed") ?? false;
			bool showOnlyClosedDefects = parameters.GetBool("showOnlyClosedDefects") ?? false;
			string aggregationType = parameters.GetString("aggregationType").ToLowerInvariant();
			string groupBy = parameters.GetString("groupBy");
			var owner = parameters.GetOid(meta, "member");
			bool onlyActive = parameters.GetBool("onlyActive") ?? false;
			var project = parameters.GetOid(meta, "project");
			var program = parameters.GetOid(meta, "program");
			bool showAllProjects = parameters.GetBool("showAllProjects") ?? false;

			var offeringPwiType = meta.GetAssetType("PrimaryWorkitem");
			var pwiEstimate = meta.GetAttributeDefinition("PrimaryWorkitem.Estimate");
			var pwiChangeDate = offeringPwiType.GetAttributeDefinition("ChangeDate");
			var pwiRetire = offeringPwiType.GetAttributeDefinition("RetireDate");
			var pwiPriority = offeringPwiType.GetAttributeDefinition("Priority#");
			var pwiPriorityName = offeringPwiType.GetAttributeDefinition("Priority#.Name");
			var pwiPriorityOrder = offeringPwiType.GetAttributeDefinition("Priority#.Order");
			var pwiStatus = offeringPwiType.GetAttributeDefinition("Status#");
			var pwiStatusName = offeringPwiType.GetAttributeDefinition("Status#.Name");
			var pwiStatusOrder = offeringPwiType.GetAttributeDefinition("Status#.Order");
			var defectResolution = meta.GetAttributeDefinition("Defect.ResolutionReason#");
			var defectResolutionName = meta.GetAttributeDefinition("Defect.ResolutionReason#.Name");
			var defectResolutionOrder = meta.GetAttributeDefinition("Defect.ResolutionReason#.Order");
			var pwiStatusRollup =  offeringPwiType.GetAttributeDefinition("Moment");


			// With endToday the end bound becomes the next local midnight, so all of today is
			// included.
			if (endToday) {
				var now = meta.LocalNow;
				now = now.Date; //zeros out time
				endDate = now.AddDays(1); // tomorrow at 0:00 AM
			}

			if (startDate != null && endDate != null && endDate < startDate) {
				throw new DateBoundsOrderException();
			}

			var q = new Query2(offeringPwiType) { IsHistorical = true };


			// Status is the default grouping; Priority and Resolution supply their own key, name
			// and order attributes; RollupState groups only by EffectiveAssetState, with no name
			// or order; StatusAll keeps the status attributes and is handled like Status here and
			// in AggregateResults; any other value throws.
			IAttributeDefinition byName = pwiStatusName;
			IAttributeDefinition byFk = pwiStatus;
			IAttributeDefinition byOrder = pwiStatusOrder;
			switch (groupBy) {
				case "Priority":
					byFk = pwiPriority;
					byName = pwiPriorityName;
					byOrder = pwiPriorityOrder;
					break;
				case "Resolution":
					byFk = defectResolution;
					byName = defectResolutionName;
					byOrder = defectResolutionOrder;
					break;
				case "RollupState":
					byFk = meta.GetAttributeDefinition("PrimaryWorkitem.EffectiveAssetState");
					byName = null;
					byOrder = null;
					break;
				case "Status":
					break;
				case "StatusAll":
					break;
				default:
					throw new InvalidValueException("groupBy");
			}

			var eventDates = new[] { pwiChangeDate, pwiRetire };
			var dataAttrs = new[] { pwiEstimate };
			// When showAllProjects is true, the scope filter is skipped and workitems from every
			// scope are included.
			if (!showAllProjects) {
				AddFilterInclude(q, "PrimaryWorkitem.Scope", scope);
			}
			AddFilterInclude(q, "PrimaryWorkitem.Team", team);
			AddFilterInclude(q, "PrimaryWorkitem.AssetType", assetType);
			AddFilterInclude(q, "PrimaryWorkitem.Timebox", timebox);
			// Theme, epic and strategic theme filters use the oid set returned by GetDescendants,
			// not the single oid passed in.
			AddFilterInclude(q, "PrimaryWorkitem.Parent", GetDescendants(services, scopeTheme));
			AddFilterInclude(q, "PrimaryWorkitem.Owners", owner);

			AddFilterInclude(q, "PrimaryWorkitem.Super", GetDescendants(services, epic));
			AddFilterInclude(q, "PrimaryWorkitem.Super", GetDescendants(services, strategicTheme));
			// onlyActive keeps workitems whose current timebox is in one of the active timebox
			// states.
			if (onlyActive) {
				AddFilterInclude(q, "PrimaryWorkitem.Now.Timebox.State", new TimeboxStateList(meta).Active);
			}

			var timeline = GetTimeline(startDate, endDate, interval, period, showWeekends);

			// showOnlyClosedDefects keeps only items whose effective state is closed; otherwise
			// showClosed picks what is hidden: Dead items when true, so closed ones stay, and
			// Closed items when false.
			if (showOnlyClosedDefects) {
				q.Filter.Include(meta.GetAttributeDefinition("PrimaryWorkitem.EffectiveAssetState"), AssetState.Closed); //this is effective closed asset state meaning a workitem or super was done
			} else {
				q.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.AssetState"), showClosed ? AssetState.Dead : AssetState.Closed); //only closed are hidden 
			}
			// Estimate aggregation drops zero and null estimates and selects Estimate so it can be
			// summed.
			if (aggregationType == "estimate") {
				q.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.Estimate"), ZeroAndNull);
				q.Selection.Add(dataAttrs);
			}

			q.Selection.Add(eventDates);
			q.Selection.Add(byFk);
			if (byName != null) { q.Selection.Add(byName); }

			// Ordered by Moment, with the group's order attribute as the major sort when the
			// grouping has one.
			q.OrderBy = new OrderBy(pwiStatusRollup, Order.Ascending);
			if (byOrder != null) { q.OrderBy = q.OrderBy.MajorSort(byOrder); }
			CubeQuery.FilterToTimeBounds(q, timeline, pwiChangeDate, pwiRetire);


			// Retrieval builds every record through this creator, which keeps only the attributes
			// its predicates recognise.
			var assetCreator = BuildAssetCreator(pwiEstimate, pwiChangeDate, pwiRetire, byName, byFk);
			var result = services.Retrieve(q, assetCreator);
			// The literal must be a float: LoadAttribute unboxes the estimate with a float cast,
			// and a boxed double would throw an InvalidCastException there.
			if (aggregationType == "count") {
				foreach (var asset in result.Assets) {
					asset.LoadAttribute(pwiEstimate, 1.0f);
				}
			}

			
			return AggregateResults(result, timeline, groupBy, byFk, byName, pwiChangeDate, pwiRetire, pwiEstimate, dataAttrs, localizer);
		}

		/// <summary>
		/// Each predicate compares against a captured definition by reference; in RollupState mode
		/// groupNameAttr is null, so the name predicate only matches a null definition.
		/// </summary>
		private static PrimaryWorkitemMomentAssetManager BuildAssetCreator(IAttributeDefinition pwiEstimateAttr,
			IAttributeDefinition pwiChangeDateAttr,
			IAttributeDefinition pwiRetireAttr,
			IAttributeDefinition groupNameAttr,
			IAttributeDefinition groupAttr) {
			var creator = new PrimaryWorkitemMomentAssetManager {
				IsRetireDateDef = attribdef => pwiRetireAttr   == attribdef,
				IsChangeDateDef = attribdef => pwiChangeDateAttr        == attribdef,
				IsEstimateAttrDef    = attribdef => pwiEstimateAttr == attribdef,
				IsGroupAttributeDefinition = attribdef => groupAttr == attribdef,
				IsGroupNameAttributeDefinition = attribdef => groupNameAttr == attribdef
			};
			return creator;
		}
	}
}
