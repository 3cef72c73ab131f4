/*
 * Retrieval DTO for Epic assets on a roadmap, filled from attribute definitions and columns and
 * serialized to JSON for the client. Besides stored fields, it computes derived values. These
 * include whether planned dates are visible in the epic's scope, URLs built by a resolver from the
 * service locator, and rollup sums and counts over child primary workitems. It also gives
 * effective begin and end dates that fall back to the scope's dates. GetDailyValue spreads a value
 * evenly over those effective dates.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices.Timeline;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa ;
using ElviRa.Web.Visibility;
using JsonIgnoreAttribute = Newtonsoft.Json.JsonIgnoreAttribute;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace ElviRa.Web.DomainServices.Roadmapping {
    [AssetType("Epic")]
    public class RoadmappingEpicModel : DTO {
        /// <summary>
        /// The resolver is fetched here because the type has only a parameterless constructor.
        /// DetailsUrl and HoverUrl depend on it.
        /// </summary>
        public RoadmappingEpicModel() {
            _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();
        }

        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [AssetTypeToken]
        [JsonProperty("assetType")]
        public string AssetType { get; set; }
        
        [AttributeDefinition]
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Reads ID.Text, so a null ID makes serializing this property throw a
        /// NullReferenceException.
        /// </summary>
        [JsonProperty("number")]
        public string Number { get { return ID.Text; } }

        [Column("ID")]
        public AssetLinkFieldViewModel ID { set; get; }

        [AttributeDefinition("PlannedStart")]
        [JsonProperty("epicPlannedStart")]
        public DateTime? EpicPlannedStart { get; set; }

        [AttributeDefinition("PlannedEnd")]
        [JsonProperty("epicPlannedEnd")]
        public DateTime? EpicPlannedEnd { get; set; }

        [JsonProperty("isStartDateVisible")]
        public bool StartDateVisible {
            get {
                // A new ScopeAmbit is built from the Scope token on every read, so the answer
                // follows the current Scope value.
                var scopeAmbit = new ScopeAmbit(Scope.ToOid());
                return Helper.ToAttributeDefinition("Epic.PlannedStart").IsVisible(scopeAmbit);
            }
        }

        [JsonProperty("isEndDateVisible")]
        public bool EndDateVisible {
            get {
                var scopeAmbit = new ScopeAmbit(Scope.ToOid());
                return Helper.ToAttributeDefinition("Epic.PlannedEnd").IsVisible(scopeAmbit);
            }
        }

        [AttributeDefinition]
        [JsonProperty("scope")]
        public string Scope { get; set; }

        [JsonProperty("detailsUrl")]
        public string DetailsUrl { get { return _urlResolver.DetailPath(OidToken); } }

        [JsonProperty("hoverUrl")]
        public string HoverUrl { get { return _urlResolver.HoverPath(OidToken); } }

        [JsonProperty("colorName")]
        public string ColorName { get; set; }

        [JsonProperty("colorByRelationName")]
        public string ColorByRelationName { get; set; }

        [JsonIgnore]
        public Rank ColorByRelationOrder { get; set; }

        [JsonProperty("groupBy")]
        public IEnumerable<GroupByItem> GroupBy { get; set; }

        [AttributeDefinition]
        [JsonProperty("swag")]
        public double? Swag { get; set; }

        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead'].Estimate.@Sum")]
        [JsonProperty("estimate")]
        public double? Estimate { get; set; }

        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead'].OpenEstimate.@Sum")]
        [JsonProperty("openEstimate")]
        public double? OpenEstimate { get; set; }

        [AttributeDefinition("IsReadOnly")]
        [JsonProperty("isReadOnly")]
        public bool IsReadOnly { get; set; }
        
        /// <summary>
        /// Counts Subs epics that match the filter in the expression. The count is kept out of JSON
        /// and feeds only HasBoundedDescendants.
        /// </summary>
        [AttributeDefinition("Subs:Epic[AssetState!='Dead';(PlannedStart|Scope.BeginDate);(PlannedEnd|Scope.EndDate)].@Count")]
        [JsonIgnore]
        public int BoundedSubsCount { get; set; }

        [JsonProperty("hasBoundedDescendants")]
        public bool HasBoundedDescendants { get { return BoundedSubsCount > 0; } }

        [Column("BlockingIssuesIcon")]
        [JsonProperty("blockingIssueIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { set; get; }

        [JsonIgnore]
        [AttributeDefinition("Order")]
        public Rank RankOrder { get; set; }

        /// <summary>
        /// RankOrder is hidden from JSON, so the rank is sent as a plain number through an explicit
        /// cast of Rank to int.
        /// </summary>
        [JsonProperty("rankOrder")]
        public int RankAsNumber { get { return (int)RankOrder; } }
        
        /// <summary>
        /// Like Number, this needs ID to be populated.
        /// </summary>
        [JsonProperty("isClosed")]
        public bool IsClosed { get { return ID.Value.IsClosed; }}

        [JsonProperty("superOidToken")]
        [AttributeDefinition("Super.ID")]
        public string SuperOidToken { get; set; }

        [JsonProperty("totalDone")]
        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead'].ClosedEstimate.@Sum")]
        public double? TotalDone { get; set; }

        /// <summary>
        /// The done and to-do counts split on EffectiveAssetState being 'Closed' or not, while the
        /// estimate sums filter on AssetState not being 'Dead'.
        /// </summary>
        [JsonProperty("countDone")]
        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[EffectiveAssetState='Closed'].@Count")]
        public double? CountDone { get; set; }

        [JsonProperty("countToDo")]
        [AttributeDefinition("SubsMeAndDown:PrimaryWorkitem[EffectiveAssetState!='Closed'].@Count")]
        public double? CountToDo { get; set; }

        /// <summary>
        /// ScopeBeginDate is non-nullable and ScopeEndDate is nullable. So RelevantBeginDate always
        /// has a value, but RelevantEndDate can be null.
        /// </summary>
        [AttributeDefinition("Scope.BeginDate")]
        [JsonProperty("scopeBeginDate")]
        public DateTime ScopeBeginDate { get; set; }

        [AttributeDefinition("Scope.EndDate")]
        [JsonProperty("scopeEndDate")]
        public DateTime? ScopeEndDate { get; set; }

        [JsonProperty("relevantBeginDate")]
        public DateTime RelevantBeginDate {
            get {
                // The epic's own planned start wins; if it is null, the scope's begin date is
                // used.
                return EpicPlannedStart ?? ScopeBeginDate; 
            }
        }

        [JsonProperty("relevantEndDate")]
        public DateTime? RelevantEndDate {
            get {
                return EpicPlannedEnd ?? ScopeEndDate; 
            }
        }

        /// <summary>
        /// Built on first read from the relevant dates and then cached. Later changes to planned or
        /// scope dates do not alter an already built range.
        /// </summary>
        private DateRange _dateRange;
        public DateRange DateRange {
            get {
                return _dateRange ?? (_dateRange = new DateRange(RelevantBeginDate, RelevantEndDate));
            }
        }

        /// <summary>
        /// Returns 0 when begin is outside the range. Otherwise it divides the value (null counts
        /// as 0) by DateRange.Days, or returns the whole value when Days is 0 to avoid dividing by
        /// zero. For example, a value of 30 over a 10-day range gives 3.0, and a null value gives
        /// 0.
        /// </summary>
        public double GetDailyValue(DateTime begin, double? value) {
            if (!DateRange.Contains(begin))
                return 0.0;

            return DateRange.Days == 0 ?
                value ?? 0.0
                    :
                (value ?? 0.0) /
                DateRange.Days;
        }


        private readonly IUrlResolver _urlResolver;
    }
}
