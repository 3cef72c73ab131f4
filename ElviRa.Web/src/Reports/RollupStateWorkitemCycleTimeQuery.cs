/*
 * Computes the average active cycle time of closed primary workitems for a report over a scope and
 * an optional team. It reads each item's history, sums the days it spent in the Active state, and
 * averages those sums over items changed on or after a start date. When no start date is given, it
 * is derived by stepping back a number of intervals from the current local time. The result always
 * includes localized names for the two states, and includes the average and a "HasWorkitems" flag
 * only when at least one value was found.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports
{
    public class RollupStateWorkitemCycleTimeQuery : BaseReportQuery
    {
	    public const string Name = "RollupStateWorkitemCycleTime";
	    private const string Description = "Provides information on continuous flow workitem cycle times between two status over the time periods specified.";

	    /// <summary>
	    /// With defaults, period "13" and interval "Week" make the lookback window thirteen weeks
	    /// when startDate is absent.
	    /// </summary>
	    private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>{
			new ReportQueryParameter("period","13"), // Number of increments to look for cycle time
			new ReportQueryParameter("interval","Week"), // Increment of time to back for cycle time
			new ReportQueryParameter("team",false), // Team context to restrict results to
			new ReportQueryParameter("startDate",false), // Date to start looking for cycle time
		}
		.Union(ScopeParameterList, x => x.Name).ToList();

        private readonly Meta.IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly Localization.ILocalizerResolver localizer;

        public RollupStateWorkitemCycleTimeQuery(Meta.IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver, Localization.ILocalizerResolver localizer)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.localizer = localizer;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var parameters = new ReportQueryParameters(inputParameters, ParameterList);
            // The report queries the asset type that owns this Status attribute, not a type looked
            // up by name.
            var cycleAttr = meta.GetAttributeDefinition("PrimaryWorkitem.Status");
			var period = parameters.GetInt("period");
			var interval = parameters.GetTimeInterval("interval");
			var team = parameters.GetOid(meta, "team");
			// When missing, replaced below by stepping back period intervals from meta.LocalNow:
			// with defaults, thirteen weeks before now.
			var startDate = parameters.GetDate("startDate");

            var badParams = new Queue<string>();
			if (badParams.Count > 0)
				throw new ParameterMissingException(badParams.ToArray());

			//Default the start date if it wasn't found above
			if (startDate == null)
				startDate = CubeQuery.DateIncrement(interval.GetValueOrDefault(), meta.LocalNow, -1 * period.GetValueOrDefault());

            var scope = ResolveScope(scopeResolver, meta, parameters);
            var workitemType = meta.GetAssetType("PrimaryWorkitem");
            var mainType = cycleAttr.AssetType;

            // Per item, the sum of Days over history records whose EffectiveAssetState is Active,
            // giving the total time the item spent active.
            var timeInCycleAttr = mainType.GetAttributeDefinition("History[EffectiveAssetState='Active'].Days.@Sum");

			var selectionList = new[] { timeInCycleAttr };
            var query = new Query2(mainType);
            query.Selection.Add(selectionList);

			AddFilterInclude(query, "PrimaryWorkitem.Scope", scope);
			AddFilterInclude(query, "PrimaryWorkitem.Team", team);
			// Only closed workitems contribute, so each summed value covers a completed cycle.
			query.Filter.Include(meta.GetAttributeDefinition("PrimaryWorkitem.EffectiveAssetState"), AssetState.Closed);
			// Restricts to items whose ChangeDateUTC is on or after $StartDate, bound a few lines
			// below.
			query.Filter2.FromToken("ChangeDateUTC>=$StartDate", mainType);
			query.Filter2.FromToken(cycleAttr.Name + ">=$CycleEnd", mainType);

			query.FilterContext.Add("$StartDate", startDate);

			QueryResult queryResult = services.Retrieve(query);
			var data = new Dictionary<string, List<object>>();

			// Items without a history sum (DB.Null) are dropped before averaging; over an empty
			// sequence Average on double? returns null rather than throwing.
			double? avgCycleTime = queryResult.Assets.Select(a => a.GetAttributeValue(timeInCycleAttr))
				.Where(value => value != DB.Null).Cast<double?>().Average();
			// Both keys are left out when nothing matched, so callers must treat a missing
			// "AverageCycleTime" as no data.
			if (avgCycleTime.HasValue)
			{
				data.Add("AverageCycleTime", new List<object> {avgCycleTime});
				data.Add("HasWorkitems", new List<object> {true});
			}

			// Always added, even with no matching workitems.
			data.Add("CycleNames", new List<object> { localizer.Resolve("RollupState'Active"), localizer.Resolve("RollupState'Closed") });

            return data;
        }
    }
}
