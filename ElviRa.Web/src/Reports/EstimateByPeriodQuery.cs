/*
 * Builds a throughput report of closed primary workitems, split into fixed-length time buckets.
 * Execute reads the request parameters and builds one Query2 over PrimaryWorkitem, filtered by
 * team, asset type, scope, epic, theme and done-date range, then retrieves the matching assets
 * once. It then cuts the date range into buckets and sums each asset's estimate into a series per
 * grouping label. When counting, each asset adds 1 instead of its estimate. The result holds these
 * series together with the total and the average per active bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;

namespace ElviRa.Web.Reports {
    public class EstimateByPeriodQuery : BaseReportQuery {
        public const string Name = "VelocityByDate";
        private const string Description = "Provides information on closed workitems over periods defined by user.";
        /// <summary>
        /// Parameters given a string here carry that default, for example period "13" and interval
        /// "Week"; the base class scope parameters are joined in by Name.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter> {
            new ReportQueryParameter("team", false),
            new ReportQueryParameter("theme", false),
            new ReportQueryParameter("assetType", false),
            new ReportQueryParameter("epic", false),
            new ReportQueryParameter("startDate", false),
            new ReportQueryParameter("endDate", false),
            new ReportQueryParameter("period", "13"),
            new ReportQueryParameter("interval", "Week"),
            new ReportQueryParameter("grouping", false),
            new ReportQueryParameter("aggregationType", "estimate"),
        }.Union(ScopeParameterList, x => x.Name).ToList();
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public EstimateByPeriodQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver) :
            base(Name, Description, ParameterList) {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters) {
            var paramList = new ReportQueryParameters(inputParameters, ParameterList);
            var team = paramList.GetOid(meta, "team");
            var theme = paramList.GetOid(meta, "theme");
            var assetType = paramList.GetAssetType("assetType");
            var scopeList = ResolveScope(scopeResolver, meta, paramList);
            var epic = paramList.GetOid(meta, "epic");
            var startDate = paramList.GetDate("startDate") ?? DateTime.MinValue;
            var endDate = paramList.GetDate("endDate") ?? meta.LocalNow;
            // Clamped to at least 1, so a missing, zero or negative period still moves the bucket
            // boundaries forward.
            var period = Math.Max(paramList.GetInt("period") ?? 0, 1);
            var interval = paramList.GetTimeInterval("interval");
            var grouping = paramList.GetString("grouping");
            var aggregationType = paramList.GetString("aggregationType");
            // Despite its name, this is true only for the "count" aggregation; every retrieved
            // estimate is then replaced by 1.0, so the sums become item counts.
            var estimate = aggregationType == "count";

            var assetTypeStory = meta.GetAssetType("PrimaryWorkitem");
            var query = new Query2(assetTypeStory) { IsHistorical = false };
            var nameAttr = assetTypeStory.GetAttributeDefinition("Name");
            var estimateAttr = meta.GetAttributeDefinition("PrimaryWorkitem.Estimate");
            var statusAttr = meta.GetAttributeDefinition("PrimaryWorkitem.Status.Name");
            var statusOrderAttr = meta.GetAttributeDefinition("PrimaryWorkitem.Status.Order");
            var priorityAttr = meta.GetAttributeDefinition("PrimaryWorkitem.Priority.Name");
            var priorityOrderAttr = meta.GetAttributeDefinition("PrimaryWorkitem.Priority.Order");
            var projectAttr = meta.GetAttributeDefinition("PrimaryWorkitem.Scope.Name");
            var doneDateAttr = meta.GetAttributeDefinition("PrimaryWorkitem.DoneDate");

            // These bind the $StartDate and $EndDate tokens used by the DoneDate filters below, so
            // they must be added before the query is retrieved.
            query.FilterContext.Add("$StartDate", startDate);
            query.FilterContext.Add("$EndDate", endDate);
            query.Filter.Include(meta.GetAttributeDefinition("PrimaryWorkitem.EffectiveAssetState"), AssetState.Closed);
            AddFilterInclude(query, "PrimaryWorkitem.Team", team);
            AddFilterInclude(query, "PrimaryWorkitem.AssetType", assetType);
            AddFilterInclude(query, "PrimaryWorkitem.Scope", scopeList);
            query.Filter2.FromToken("DoneDate>=$StartDate", assetTypeStory);
            query.Filter2.FromToken("DoneDate<=$EndDate", assetTypeStory);
            AddFilterInclude(query, "PrimaryWorkitem.Super.Now.SuperMeAndUp:Epic", epic);
            AddFilterInclude(query, "PrimaryWorkitem.Parent.Now.ParentMeAndUp:Theme", theme);
            var attributesToSelect = new[] {
                nameAttr, estimateAttr, statusAttr, priorityAttr, projectAttr, doneDateAttr
            };
            query.Selection.Add(attributesToSelect);
            query.Selection.Add(statusOrderAttr);
            query.Selection.Add(priorityOrderAttr);
            query.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.AssetState"), AssetState.Closed | AssetState.Dead);
            IAttributeDefinition groupBy = null;
            // For Priority and Status the results are sorted by the order attribute, descending.
            // Series labels are taken in retrieval order, so the series follow that order; Scope
            // grouping gets no sort.
            if (grouping == "Priority") {
                groupBy = priorityAttr;
                query.OrderBy = query.OrderBy.MajorSort(priorityOrderAttr, Order.Descending);
            }
            else if (grouping == "Status") {
                groupBy = statusAttr;
                query.OrderBy = query.OrderBy.MajorSort(statusOrderAttr, Order.Descending);
            }
            else if (grouping == "Scope")
                groupBy = projectAttr;
            var queryResult = services.Retrieve(query);
            // This overwrite happens in memory on the retrieved assets, after the query has run.
            if (estimate)
                foreach (Asset s in queryResult.Assets)
                    s.SetAttributeValue(estimateAttr, 1.0);

            var timeList = new List<DateTime>();

            // Converts period to days for the Day increment below: the default 13 weeks gives 91
            // days, and Month is treated as 30 days. Any other interval, or none, leaves period in
            // days.
            if (interval.GetValueOrDefault() == CubeQuery.TimeInterval.Week)
                period *= 7;
            else if (interval.GetValueOrDefault() == CubeQuery.TimeInterval.Month)
                period *= 30;

            timeList.Add(startDate);

            // Boundaries are added until one passes endDate, so the last bucket covers endDate.
            // With start at day 0, end at day 20 and period 7, the boundaries are 0, 7, 14 and 21,
            // which gives three buckets.
            while (timeList[timeList.Count - 1] <= endDate)
                timeList.Add(CubeQuery.DateIncrement(CubeQuery.TimeInterval.Day, timeList[timeList.Count - 1], period));

            var seriesLabels = new Dictionary<string, List<object>>();

            if (groupBy != null) {
                // Items with a null group value share one "None" series, matching how each item's
                // label is chosen in the bucket loop.
                var labels = queryResult.Assets
                    .Select(x => x.GetAttributeValue(groupBy))
                    .Distinct()
                    .Select(x => (x == DB.Null ? "None" : x));

                foreach (string v in labels)
                    seriesLabels.Add(v, new List<object>());
            }
            else
                seriesLabels.Add("Velocity", new List<object>());

            double velocity = 0;
            double numberOfIterations = 0;
            // Bucket i is the half-open range from timeList[i-1] up to timeList[i]. Every series
            // gets exactly one point per bucket, stamped with the bucket's end boundary, even when
            // that point is zero.
            for (int i = 1; i < timeList.Count; i++) {
                var cumValue = new Dictionary<string, double>();

                foreach (string label in seriesLabels.Keys)
                    cumValue.Add(label, 0);

                foreach (Asset story in queryResult.Assets) {
                    var datetime = (DateTime)story.GetAttributeValue(doneDateAttr);

                    if (datetime >= timeList[i - 1] && datetime < timeList[i]) {
                        string label = null;

                        if (groupBy != null)
                            label = story.GetAttributeValue(groupBy) != DB.Null ? story.GetAttributeValue(groupBy).ToString() : "None";
                        else
                            label = "Velocity";

                        // An item without an estimate adds 0.
                        cumValue[label] += story.GetAttributeValueOrDefault(estimateAttr, 0.0);
                    }
                }

                foreach (string key in cumValue.Keys) {
                    seriesLabels[key].Add(new { Date = new DB.DateTime(timeList[i]).ToString(-1), Data = cumValue[key] });
                    // velocity is a running total over all buckets and all labels, and becomes
                    // TotalVelocity in the result.
                    velocity += cumValue[key];
                }
                // Buckets are counted from the first one where the running total is positive, and
                // every bucket after it counts even if empty. With bucket sums 0, 0, 5, 3, 0,
                // three buckets count, so the average is 8/3.
                if (numberOfIterations > 0 || velocity > 0) {
                    numberOfIterations += 1;
                }
            }

            // Each key maps to a one-element list. Average throughput falls back to 0.0 when
            // nothing was closed, which avoids dividing by zero.
            var data = new Dictionary<string, List<object>> { 
                { "VelocityGroups",  new List<object> { seriesLabels } },
                { "AverageThroughput",  new List<object> { numberOfIterations > 0 ? velocity / numberOfIterations : 0.0 } },
                { "TotalVelocity",  new List<object> { velocity } }
            };
            return data;
        }
    }
}
