/*
 * Produces per-group velocity series across a range of timeboxes in one schedule. Three queries
 * run in sequence. The schedule query finds the begin date of the start timebox and the begin and
 * end dates of the end timebox. The timebox query lists, in begin-date order, the names of the
 * schedule's timeboxes that start within that range. The primary-workitem query fetches items in
 * those timeboxes together with their grouping attributes. CubeQuery.SumGroupedByAttrs then sums
 * Estimate (or counts items) by group and timebox name. The sums are laid out per group with one
 * zero-filled entry per timebox.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports
{
    public class EstimateByTimeboxGroupingQuery : BaseReportQuery
    {
        public const string Name = "VelocityGrouping";
        private const string Description = "Provides velocity information per timebox between the provided dates, grouped in a specific manner.";
        public const string None = "(None)";

        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
                                                                               {
                                                                                   new ReportQueryParameter("theme", false),
                                                                                   new ReportQueryParameter("team", false),
                                                                                   new ReportQueryParameter("assetType", false),
                                                                                   new ReportQueryParameter("startTimebox", false),
                                                                                   new ReportQueryParameter("endTimebox", false),
                                                                                   new ReportQueryParameter("storyCategory", false),
                                                                                   new ReportQueryParameter("schedule", true),
                                                                                   new ReportQueryParameter("groupBy", false),
                                                                                   new ReportQueryParameter("aggregationType", "estimate"),
                                                                                   new ReportQueryParameter("includeActive", false)
                                                                               }.Union(ScopeParameterList, x => x.Name).ToList();

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        public EstimateByTimeboxGroupingQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var reportParameters = new ReportQueryParameters(inputParameters, ParameterList);
            var scope = ResolveScope(scopeResolver, meta, reportParameters);
            var theme = reportParameters.GetOid(meta, "theme");
            var team = reportParameters.GetOid(meta, "team");
            var storyCategory = reportParameters.GetOid(meta, "storyCategory");
            var startTimebox = reportParameters.GetOid(meta, "startTimebox");
            var endTimebox = reportParameters.GetOid(meta, "endTimebox");
            var assetType = reportParameters.GetAssetType("assetType");
            var schedule = reportParameters.GetOid(meta, "schedule");
            var aggregationType = reportParameters.GetString("aggregationType");
            // Only the exact value "count" switches to counting. The default "estimate" and any
            // other value sum Estimate.
            var isCount = (aggregationType == "count");
            // This is nullable and is compared with true below, so a missing value behaves like
            // false and only closed items are included.
            var includeActive = reportParameters.GetBool("includeActive");
            var aggregateName = reportParameters.GetString("groupBy");

            var timeboxType = meta.GetAssetType("Timebox");
            var scheduleType = meta.GetAssetType("Schedule");
            var workitemType = meta.GetAssetType("PrimaryWorkitem");

            // The schedule query reads current data instead of a moment slice.
            var scheduleQuery = new Query2(scheduleType) {IsHistorical = false};
            scheduleQuery.FilterContext.Add("$StartTimebox", startTimebox);
            scheduleQuery.FilterContext.Add("$EndTimebox", endTimebox);

            // The $StartTimebox and $EndTimebox context values narrow the schedule's Timeboxes
            // collection to the chosen start and end timebox. This yields the begin date of the
            // first timebox and the begin and end dates of the last one.
            var timeboxBeginDateAttr = meta.GetAttributeDefinition("Schedule.Timeboxes[ID=$StartTimebox].BeginDate");
            var timeboxEndDateAttr = meta.GetAttributeDefinition("Schedule.Timeboxes[ID=$EndTimebox].EndDate");
            var timeboxBeginDateAttrLast = meta.GetAttributeDefinition("Schedule.Timeboxes[ID=$EndTimebox].BeginDate");
            var timeboxLengthAttr = meta.GetAttributeDefinition("Schedule.TimeboxLength");

            AddFilterInclude(scheduleQuery, "Schedule.ID", schedule);

            scheduleQuery.Selection.Add(timeboxBeginDateAttr);
            scheduleQuery.Selection.Add(timeboxEndDateAttr);
            scheduleQuery.Selection.Add(timeboxBeginDateAttrLast);
            scheduleQuery.Selection.Add(timeboxLengthAttr);
            var scheduleResult = services.Retrieve(scheduleQuery);

            var resultDict = new Dictionary<string, List<object>>();

            // With no matching schedule, the result holds a single empty "Velocity" list instead
            // of group-keyed series.
            if(scheduleResult.Assets.Count == 0)
            {
                resultDict.Add("Velocity", new List<object>());
                return resultDict;
            }

            // Only the first schedule asset is read. First and Last throw when a selected timebox
            // list is empty, for example when the start or end timebox is not in the schedule.
            var beginDates = scheduleResult.Assets.First().GetAttributeValues(timeboxBeginDateAttr).Cast<DateTime>().ToList();
            var endDates = scheduleResult.Assets.First().GetAttributeValues(timeboxEndDateAttr).Cast<DateTime>().ToList();
            var lastBeginDates = scheduleResult.Assets.First().GetAttributeValues(timeboxBeginDateAttrLast).Cast<DateTime>().ToList();

            var firstBeginDate = beginDates.First();
            var lastBeginDate = lastBeginDates.Last();
            var lastEndDate = endDates.Last();

            var timeboxQuery = new Query2(timeboxType) {IsHistorical = false};
            var timeboxNameAttr = timeboxType.GetAttributeDefinition("Name");
            AddFilterInclude(timeboxQuery, "Timebox.Schedule.ID", schedule);
            // Both bounds apply, so only timeboxes of the schedule that begin between the first
            // and last selected timebox are listed.
            timeboxQuery.Filter2.FromToken("BeginDate>=$BeginDate;BeginDate<=$BeginDateLastTimebox", timeboxType);
            timeboxQuery.FilterContext.Add("$BeginDate", firstBeginDate);
            timeboxQuery.FilterContext.Add("$BeginDateLastTimebox", lastBeginDate);
            timeboxQuery.Selection.Add(timeboxNameAttr);
            timeboxQuery.OrderBy = timeboxQuery.OrderBy.MajorSort(meta.GetAttributeDefinition("Timebox.BeginDate"), Order.Ascending);
            var timeboxResult = services.Retrieve(timeboxQuery);
            // The names are in ascending begin-date order. They become the zero-filled columns of
            // every group, and timeboxes sharing a name collapse into one column.
            var timeboxesList = timeboxResult.Assets.ToList().Select(x => x.GetAttributeValue(timeboxNameAttr).ToString()).ToList();


            var timeboxNameAttribute = workitemType.GetAttributeDefinition("Timebox.Name");
            var estimateAttrDef = workitemType.GetAttributeDefinition("Estimate");
            var scopeAttrDef = workitemType.GetAttributeDefinition("Scope");
            var statusAttrDef = workitemType.GetAttributeDefinition("Status");
            var statusAttrOrderDef = workitemType.GetAttributeDefinition("Status.Order");
            var priorityAttrDef = workitemType.GetAttributeDefinition("Priority");
            var priorityAttrOrderDef = workitemType.GetAttributeDefinition("Priority.Order");
            var priorityNameAttribute = workitemType.GetAttributeDefinition("Priority.Name");
            var timeboxAttribute = workitemType.GetAttributeDefinition("Timebox");
            var scopeNameAttribute = workitemType.GetAttributeDefinition("Scope.Name");
            var statusNameAttribute = workitemType.GetAttributeDefinition("Status.Name");
            var storyRiskAttribute = meta.GetAttributeDefinition("Story.Risk");
            var storyRiskOrderAttribute = meta.GetAttributeDefinition("Story.Risk.Order");
            var storyRiskNameAttribute = meta.GetAttributeDefinition("Story.Risk.Name");
            var storyCategoryAttribute = meta.GetAttributeDefinition("Story.Category");
            var storyCategoryNameAttribute = meta.GetAttributeDefinition("Story.Category.Name");
            var storyCategoryOrderAttribute = meta.GetAttributeDefinition("Story.Category.Order");
            // This single-element array is the summed value column passed to SumGroupedByAttrs. It
            // is also added to the selection so Estimate is loaded.
            var storyOrderByAttribute = new[] { estimateAttrDef };
            var workitemQuery = new Query2(workitemType) {IsHistorical = false};
            workitemQuery.Selection.Add(timeboxAttribute);
            workitemQuery.Selection.Add(timeboxNameAttribute);
            workitemQuery.Selection.Add(storyOrderByAttribute);
            workitemQuery.Selection.Add(scopeAttrDef);
            workitemQuery.Selection.Add(scopeNameAttribute);
            workitemQuery.Selection.Add(statusAttrDef);
            workitemQuery.Selection.Add(statusNameAttribute);
            workitemQuery.Selection.Add(priorityAttrDef);
            workitemQuery.Selection.Add(priorityNameAttribute);
            workitemQuery.Selection.Add(storyRiskAttribute);
            workitemQuery.Selection.Add(storyRiskOrderAttribute);
            workitemQuery.Selection.Add(storyRiskNameAttribute);
            workitemQuery.Selection.Add(storyCategoryAttribute);
            workitemQuery.Selection.Add(storyCategoryNameAttribute);
            workitemQuery.Selection.Add(statusAttrOrderDef);
            workitemQuery.Selection.Add(priorityAttrOrderDef);
            workitemQuery.Selection.Add(storyCategoryOrderAttribute);
            AddFilterInclude(workitemQuery, "PrimaryWorkitem.Team", team);
            AddFilterInclude(workitemQuery, "PrimaryWorkitem.Parent.Now.ParentMeAndUp:Theme", theme);
            AddFilterInclude(workitemQuery, "PrimaryWorkitem.AssetType", assetType);
            AddFilterInclude(workitemQuery, "PrimaryWorkitem.Scope", scope);
            AddFilterInclude(workitemQuery, "Story.Category", storyCategory);
            // Dead items and items in dead timeboxes are both left out.
            workitemQuery.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.Timebox.AssetState"), AssetState.Dead);
            workitemQuery.Filter.Exclude(meta.GetAttributeDefinition("PrimaryWorkitem.AssetState"), AssetState.Dead);
            workitemQuery.FilterContext.Add("$Schedule", schedule);
            workitemQuery.FilterContext.Add("$BeginDate", firstBeginDate);
            workitemQuery.FilterContext.Add("$EndDate", lastEndDate);
            // Items must sit in a timebox of the chosen schedule that starts on or after the first
            // begin date and ends on or before the last end date.
            workitemQuery.Filter2.FromToken("Timebox.Schedule=$Schedule;Timebox.BeginDate>=$BeginDate;Timebox.EndDate<=$EndDate", workitemType);
            // Unless includeActive is true, only items whose effective state is Closed are
            // counted.
            if(includeActive != true)
            {
                workitemQuery.Filter.Include(meta.GetAttributeDefinition("PrimaryWorkitem.EffectiveAssetState"), AssetState.Closed);
            }

            var groupAttribute = scopeNameAttribute;
            if (aggregateName == "Project")
            {
                groupAttribute = scopeNameAttribute;
            }
            else if (aggregateName == "Status")
            {
                groupAttribute = statusNameAttribute;
                workitemQuery.OrderBy = workitemQuery.OrderBy.MajorSort(statusAttrOrderDef, Order.Descending);
            }
            else if (aggregateName == "Priority")
            {
                groupAttribute = priorityNameAttribute;
                workitemQuery.OrderBy = workitemQuery.OrderBy.MajorSort(priorityAttrOrderDef, Order.Descending);
            }
            else if (aggregateName == "Category")
            {
                groupAttribute = storyCategoryNameAttribute;
                workitemQuery.OrderBy = workitemQuery.OrderBy.MajorSort(storyCategoryOrderAttribute, Order.Descending);
            }
            else if (aggregateName == "Risk")
            {
                groupAttribute = storyRiskNameAttribute;
                workitemQuery.OrderBy = workitemQuery.OrderBy.MajorSort(storyRiskOrderAttribute, Order.Descending);
            }

            // The grouping key is the chosen attribute plus the timebox name, so each sum covers
            // one group within one timebox.
            var groupBy = new[] { groupAttribute, timeboxNameAttribute };
            var workitemResult = services.Retrieve(workitemQuery);

            // In count mode every retrieved asset's Estimate is overwritten with 1.0 in memory, so
            // the same sum yields item counts. For example, three items in group A and timebox X
            // give 3.
            if (isCount)
            {
                foreach (var asset in workitemResult.Assets)
                {
                    asset.SetAttributeValue(estimateAttrDef, 1.0);
                }
            }

            // Each row holds the group value in column 0, the timebox name in column 1 and the sum
            // in column 2, as read by the loop below.
            var dtdata = CubeQuery.SumGroupedByAttrs("adsfadsf", workitemResult.Assets, storyOrderByAttribute, groupBy);

            // Empty group values are keyed as "None". Because ToDictionary rejects duplicate keys,
            // a real group value of "None" alongside an empty one would throw.
            var groupByValues = workitemResult.Assets.Select(x => x.GetAttributeValue(groupAttribute).ToString()).Distinct();
            var seriesHash = groupByValues.ToDictionary(item => item == "" ? "None" : item, item => new Dictionary<string, double>());
            var resultsHash = groupByValues.ToDictionary(item => item == "" ? "None" : item, item => new List<object>());

            // Every group gets a 0 entry for every listed timebox before sums are filled in, so
            // timeboxes with no matching items still appear.
            foreach (var seriesItem in seriesHash)
            {
                for (int i = 0; i < timeboxesList.Count; i++)
                {
                    if (!seriesItem.Value.ContainsKey(timeboxesList[i]))
                    {
                        seriesItem.Value.Add(timeboxesList[i], 0);
                    }
                }
            }

            // If the sum does not parse, TryParse leaves it 0. A timebox name that is not in the
            // zero-filled list is appended as a new entry by the indexer.
            for (int i = 0; i < dtdata.Rows.Count; i++)
            {
                string categoryKeyName = dtdata.Rows[i].ItemArray[0].ToString();
                categoryKeyName = categoryKeyName == "" ? "None" : categoryKeyName;
                string timeboxKeyName = dtdata.Rows[i].ItemArray[1].ToString();
                double value = 0;
                Double.TryParse(dtdata.Rows[i].ItemArray[2].ToString(), out value);
                seriesHash[categoryKeyName][timeboxKeyName] = value;
            }

            // The output maps each group name to a list of { timebox, value } objects in the order
            // that group's timebox entries were inserted.
            foreach (var resultItem in resultsHash)
            {
                foreach (var seriesItem in seriesHash[resultItem.Key])
                {
                    resultItem.Value.Add(new { timebox = seriesItem.Key, value = seriesItem.Value });
                }
            }
            return resultsHash;
        }
    }
}
