/*
 * Builds a historical query over epics and turns its result into one time series per group for a
 * cumulative flow report. Execute reads the parameters and picks the attribute to group by. It
 * then adds filters for scope, category, epic ancestry and strategic themes, selects the date and
 * group columns, and limits the query to the timeline's range. Finally it retrieves the data and
 * hands it to AggregateResults in the base class. Count aggregation gives each epic a value of
 * 1.0, so the sums become counts; value aggregation sums the epic's own Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports {
	public class GroupedEpicByDateQuery : GroupedWorkitemByDateQueryBase {
		public const string Name = "GroupedEpicByDate";

		private const string Description = @"Provides information on epic status over the time periods specified.";

		private readonly IDataRetriever services;
		private readonly Config.IScopeContextResolver scopeResolver;
		private readonly Localization.ILocalizerResolver localizer;

		public GroupedEpicByDateQuery(Meta.IMetaModel meta, IDataRetriever services, Config.IScopeContextResolver scopeResolver,
			Localization.ILocalizerResolver localizer)
			: base(meta, Name, Description, ParameterList) {
			this.services = services;
			this.scopeResolver = scopeResolver;
			this.localizer = localizer;
		}

		/// <summary>
		/// Defaults apply when a parameter is absent; the shared scope parameters are merged in,
		/// keyed by parameter name.
		/// </summary>
		private static readonly List<ReportQueryParameter> ParameterList =
			new List<ReportQueryParameter> {
				new ("startDate"          , "1/1/1970" ),
				new ("endDate"            , false      ),
				new ("period"             , "13"       ),
				new ("interval"           , "Week"     ),
				new ("endToday"           , "false"    ),
				new ("strategicTheme"     , false      ),
				new ("strategicThemeDirectEpicsOnly", false      ),
				new ("epicCategory"       , false      ),
				new ("epic"               , false      ),
				new ("showWeekends"       , "true"     ),
				new ("aggregationType"    , "Count"    ),
				new ("groupBy"				, "Status"),
			}.Union(ScopeParameterList, p => p.Name).ToList();

		public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
			var parameters = new ReportQueryParameters(inputParameters, ParameterList);
			var startDate = parameters.GetDate("startDate");
			var endDate = parameters.GetDate("endDate");
			int period = parameters.GetInt("period") ?? 1;
			var interval = parameters.GetTimeInterval("interval");
			bool endToday = parameters.GetBool("endToday") ?? false;


			var strategicTheme = parameters.GetOid(meta, "strategicTheme");
			var strategicThemeDirectEpicsOnly = parameters.GetOid(meta, "strategicThemeDirectEpicsOnly");
			var epicCategory = parameters.GetOid(meta, "epicCategory");
			var epic = parameters.GetOid(meta, "epic");
			var scope = ResolveScope(scopeResolver, meta, parameters);
			bool showWeekends = parameters.GetBool("showWeekends") ?? true;
			// Lowercased so the default "Count" matches the "count" check after retrieval, and
			// "Value" matches "value".
			string aggregationType = parameters.GetString("aggregationType").ToLowerInvariant();
			string groupBy = parameters.GetString("groupBy");

			var epicType = meta.GetAssetType("Epic");
			var epicStatus = epicType.GetAttributeDefinition("Status#");
			var epicStatusName = epicType.GetAttributeDefinition("Status#.Name");
			var epicStatusOrder = epicType.GetAttributeDefinition("Status#.Order");
			var epicRollupStatus = epicType.GetAttributeDefinition("EffectiveAssetState");
			var epicValue = epicType.GetAttributeDefinition("Value");
			var epicChangeDate = epicType.GetAttributeDefinition("ChangeDate");
			var epicRetireDate = epicType.GetAttributeDefinition("RetireDate");

			// With endToday the end bound becomes the next local midnight, so all of today is in
			// range; a local time of 14:30 gives 00:00 of the following day.
			if (endToday) {
				var now = meta.LocalNow;
				now = now.Date; //zeros out time
				endDate = now.AddDays(1); // tomorrow at 0:00 AM
			}

			// Both bounds are optional; the order check only runs when both are present.
			if (startDate != null && endDate != null && endDate < startDate) {
				throw new DateBoundsOrderException();
			}

			var q = new Query2(epicType) { IsHistorical = true };


			// Status is the default grouping, with key, display name and sort order taken from the
			// Status relation; RollupState groups only by EffectiveAssetState and has no name or
			// order attribute; any other value throws.
			IAttributeDefinition byName = epicStatusName;
			IAttributeDefinition byFk = epicStatus;
			IAttributeDefinition byOrder = epicStatusOrder;
			switch (groupBy) {
				case "RollupState":
					byFk = epicRollupStatus;
					byName = null;
					byOrder = null;
					break;
				case "Status":
					break;
				default:
					throw new InvalidValueException("groupBy");
			}

			var eventDates = new[] { epicChangeDate, epicRetireDate };
			var dataAttrs = new[] { epicValue };
			var timeline = GetTimeline(startDate, endDate, interval, period, showWeekends);


			// Dead epics never enter the report.
			q.Filter.Exclude(meta.GetAttributeDefinition("Epic.AssetState"), AssetState.Dead);
			AddFilterInclude(q, "Epic.Scope", scope);
			AddFilterInclude(q, "Epic.Category", epicCategory);
			AddFilterInclude(q, "Epic.Now.SuperAndUp:Epic", epic);			
			AddFilterInclude(q, "Epic.Now.SuperMeAndUp:Epic.StrategicThemes", strategicTheme);
			AddFilterInclude(q, "Epic.Now.StrategicThemes", strategicThemeDirectEpicsOnly);
			// If the epic parameter is given but holds a null oid, the bracketed condition
			// requires no Super; otherwise it requires SuperAndUp to match $Epic.
			var superFilter = epic != null && epic.IsNull ? ";-Super" : ";SuperAndUp=$Epic";
			// The $Scope, $Category and $Epic placeholders in this token are bound through
			// FilterContext just below.
			q.Filter2.FromToken("-Now.SuperAndUp:Epic[Scope=$Scope;AssetState!='Dead';Category=$Category"+ superFilter+ "]",epicType);
			
			q.FilterContext.Add("$Scope", scope);
			q.FilterContext.Add("$Category", epicCategory);
			q.FilterContext.Add("$StrategicTheme", strategicTheme);
			q.FilterContext.Add("$Epic", epic);

			// Value aggregation drops epics whose Value is zero or null, since they add nothing,
			// and selects Value so it can be summed.
			if (aggregationType == "value") {
				q.Filter.Exclude(epicValue, 0);
				q.Filter.Exclude(epicValue, DB.Null);
				q.Selection.Add(dataAttrs);
			}

			q.Selection.Add(eventDates);
			q.Selection.Add(byFk);
			if (byName != null) { q.Selection.Add(byName); }

			// Rows are ordered by change date, and MajorSort applies the status order on top when
			// the grouping has one.
			q.OrderBy = new OrderBy(epicChangeDate, Order.Ascending);
			if (byOrder != null) { q.OrderBy = q.OrderBy.MajorSort(byOrder); }
			// Restricts the query to the timeline's date range, using the change and retire dates.
			CubeQuery.FilterToTimeBounds(q, timeline, epicChangeDate, epicRetireDate);

			var result = services.Retrieve(q);
			// Value was not selected for count aggregation, so each asset is given 1.0; three
			// epics in one status on a date then sum to 3.
			if (aggregationType == "count") {
				foreach (var asset in result.Assets) {
					asset.LoadAttribute(epicValue, 1.0);
				}
			}

			// epicValue is passed as the value column whichever aggregation was chosen.
			return AggregateResults(result, timeline, groupBy, byFk, byName, epicChangeDate, epicRetireDate, epicValue, dataAttrs, localizer);
		}
	}
}
