/*
 * Holds one epic as read by the timeline query. Attribute paths on the properties pull rollups
 * over the epic's non-dead primary work items, plus scope details and planned dates. ColorName,
 * ColorByRelationName, ColorByRelationOrder and GroupBy are filled by the EpicTimelineData
 * mapping. Derived members prefer planned dates over scope dates and spread Swag or Estimate
 * evenly across the resulting date range.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices.Timeline
{
    [AssetType("Epic")]
    public class TimelineEpicModel : DTO
    {
        /// <summary>
        /// Built on first use of DateRange and then kept, so later date changes do not update it.
        /// </summary>
        private DateRange _dateRange;

        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead'].Estimate.@Sum")]
        public double? Estimate { get; set; }

        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead'].OpenEstimate.@Sum")]
        public double? OpenEstimate { get; set; }

        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead'].ClosedEstimate.@Sum")]
        public double? TotalDone { get; set; }
        
        /// <summary>
        /// Counts closed primary work items across the epic and its descendants; CountToDo counts
        /// the non-dead ones still open.
        /// </summary>
        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[EffectiveAssetState='Closed'].@Count")]
        [JsonProperty("countDone")]
        public double? CountDone { get; set; }

        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead';EffectiveAssetState!='Closed'].@Count")]
        [JsonProperty("countToDo")]
        public double? CountToDo { get; set; }

        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition]
        public double? Swag { get; set; }

        [AttributeDefinition("Scope.Name")]
        public string ScopeName { get; set; }

        public string ColorName { get; set; }

        public string ColorByRelationName { get; set; }

        [AttributeDefinition("Scope.ID")]
        [JsonProperty("scope")]
        public string Scope { get; set; }

        [AttributeDefinition("Scope.IsReadOnly")]
        public bool ScopeIsReadOnly { get; set; }

        [AttributeDefinition("Scope.BeginDate")]
        public DateTime ScopeBeginDate { get; set; }

        [AttributeDefinition("Scope.EndDate")]
        public DateTime? ScopeEndDate { get; set; }

        public DateTime? EndDate
        {
            get
            {
                // A null scope end stays null; otherwise the end moves back one day, so a scope
                // ending on day 10 shows as ending on day 9.
                if (ScopeEndDate == null)
                    return ScopeEndDate;

                return ScopeEndDate.Value.AddDays(-1);
            }
        }

        [AttributeDefinition("PlannedStart")]
        public DateTime? EpicPlanedStart { get; set; }

        [AttributeDefinition("PlannedEnd")]
        public DateTime? EpicPlannedEnd { get; set; }

        public IEnumerable<GroupByItem> GroupBy { get; set; }

        [Column("ID")]
        public AssetLinkFieldViewModel ID { get; set; }

        [Column("Project")]
        public AssetLinkFieldViewModel Project { get; set; }

        [Column("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        [AttributeDefinition("Order")]// it's not necessary to specify it. It is done to explicitly rescriting relaitonship between property name and mapped attribute
        public Rank Order { get; set; }
        
        public DateTime RelevantBeginDate
        {
            // The planned start wins over the scope begin date; RelevantEndDate applies the same
            // rule to the end and stays null when neither end date is set.
            get { return EpicPlanedStart ?? ScopeBeginDate; }
        }

        public DateTime? RelevantEndDate
        {
            get { return EpicPlannedEnd ?? this.ScopeEndDate; }
        }

        public DateRange DateRange
        {
            get { return _dateRange ?? (_dateRange = new DateRange(RelevantBeginDate, RelevantEndDate)); }
        }

        public string content { get; set; }

        public bool VisualizationEnabled
        {
            get { return ElviRa.Web.Visibility.VisibilityExtensions.IsFeatureVisible("Visualization"); }
        }

        public double DailySwag
        {
            get { return DailyValue(Swag); }
        }

        public double DailyEstimate
        {
            get { return DailyValue(Estimate); }
        }

        [AttributeDefinition("Super.ID")]
        public string SuperOidToken { get; set; }

        /// <summary>
        /// Counts non-dead child epics that have both a start (planned or scope) and an end
        /// (planned or scope).
        /// </summary>
        [AttributeDefinition("Subs:Epic[AssetState!='Dead';(PlannedStart|Scope.BeginDate);(PlannedEnd|Scope.EndDate)].@Count")]
        public int BoundedSubsCount { get; set; }

        public Rank ColorByRelationOrder { get; set; }

        [AttributeDefinition("Scope.IsClosed")]
        public bool ScopeIsClosed { get; set; }

        private double DailyValue(double? dataPoint)
        {
            // A range of zero or fewer days gives 0, and so does a null data point; for example,
            // Swag 10 over a 5-day range gives 2 per day.
            var timelineDays = this.DateRange.Days;
            if (timelineDays <= 0)
                return 0;
            
            return !dataPoint.HasValue || timelineDays == 0 ? 0 : dataPoint.Value / timelineDays;
        }

        public double PeriodValue(DateTime begin, DateTime end, double? value)
        {
            var timelineDays = this.DateRange.Days;
            if (timelineDays <= 0)
                return 0;

            // Scales the value by the share of the range that overlaps the period: a 10-day range
            // with a 4-day overlap and a value of 20 gives 8, and a null value gives 0.
            return (this.DateRange.Intercept(begin, end).Days * (value ?? 0)) / timelineDays;
        }

        public double PeriodSwag(DateTime begin, DateTime end)
        {
            return PeriodValue(begin, end, Swag);
        }

        public double PeriodEstimate(DateTime begin, DateTime end)
        {
            return PeriodValue(begin, end, Estimate);
        }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }
    }
}
