/*
 * Projects when a scope's remaining estimate will be finished, based on the velocity of its recent
 * closed timeboxes. The constructor adds four things to the column selection: the scope's
 * schedule, its timebox length, its timebox gap and a sum of open estimates. The cell reads these
 * and fetches up to three of the most recent closed timeboxes in the schedule that hold estimated
 * work under the scope, then sums the estimates in them. Dividing that sum by the timebox count
 * gives a per-timebox velocity. The velocity turns the remaining estimate into a whole number of
 * timeboxes, laid out after the latest closed timebox of the schedule.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web {
    public class ProjectedEndDateColumn : CustomColumnTerm {
        private readonly IAttributeDefinition _remainingEstimate;
        private readonly IAttributeDefinition _timeboxLength;
        private readonly IAttributeDefinition _timeboxGap;
        private readonly IAttributeDefinition _scopeSchedule;

        protected IAssetType PrimaryWorkitemType { get { return Meta.GetAssetType("PrimaryWorkitem"); }  }
        private IAssetType TimeboxType { get { return Meta.GetAssetType("Timebox"); } }
        protected IAttributeDefinition TimeboxAssetState { get { return TimeboxType.GetAttributeDefinition("AssetState"); } }
        private IAttributeDefinition TimeboxSchedule { get { return TimeboxType.GetAttributeDefinition("Schedule"); } }
        private IAttributeDefinition TimeboxBeginDate { get { return TimeboxType.GetAttributeDefinition("BeginDate"); } }
        private IAttributeDefinition TimeboxEndDate { get { return TimeboxType.GetAttributeDefinition("EndDate"); } }

        public ProjectedEndDateColumn(ElviRa.Profile.IProfile config)
            : base(config, "AssetTypeKey") {
            _scopeSchedule = Global.MetaModel.GetAttributeDefinition("Scope.Schedule");
            _timeboxLength = Global.MetaModel.GetAttributeDefinition("Scope.Schedule.TimeboxLength");
            _timeboxGap = Global.MetaModel.GetAttributeDefinition("Scope.Schedule.TimeboxGap");
            // Sums the estimates of primary workitems in the scope and its non-closed descendants,
            // counting a workitem if it is not closed or sits in an active timebox.
            _remainingEstimate = Global.MetaModel.GetAttributeDefinition("Scope.ChildrenMeAndDown[AssetState!='Closed'].Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed'|Timebox.AssetState='Active'].Estimate.@Sum");

            Selection.Add(_scopeSchedule);
            Selection.Add(_timeboxLength);
            Selection.Add(_timeboxGap);
            Selection.Add(_remainingEstimate);
        }

        public override Controls.V1ControlRenderer GetCellContents(CellArguments args) {
            // Placeholder shown whenever any condition below fails, so the cell renders blank.
            var result = "&nbsp;";
            var remaining = args.Asset.GetAttribute(_remainingEstimate).Value as double? ?? 0.0;
            var scheduleOid = (Oid)(args.Asset.GetAttribute(_scopeSchedule).Value);

            // Skips the projection when there is no remaining work or the scope has no schedule.
            if (remaining != 0.0 && !scheduleOid.IsNull) {
                var activeTimeboxesResult = GetTimeboxAssets(scheduleOid, args.Asset.Oid, AssetState.Closed, 3, Order.Descending); 
                int timeboxCount = activeTimeboxesResult.Assets.Count;
                if (timeboxCount > 0) {
                    var selectedTimeboxOids = new OidCollection();
                    foreach(var timebox in activeTimeboxesResult.Assets)
                        selectedTimeboxOids.Add(timebox.Oid);

                    var timeboxLength = args.Asset.GetAttribute(_timeboxLength).Value as Duration;
                    var timeboxGap = args.Asset.GetAttribute(_timeboxGap).Value as Duration;

                    var totalStoryEstimate = GetStoryEstimateTotal(args.Asset.Oid, selectedTimeboxOids);

                    if (totalStoryEstimate > 0.0 && timeboxLength != null && timeboxGap != null) {
                        // Example: 60 points over 3 timeboxes gives a velocity of 20; a remaining
                        // 50 then needs Ceiling(2.5) = 3 timeboxes.
                        var perTimeboxVelocity = totalStoryEstimate / timeboxCount;
                        var numberOfRemainingTimeboxes = System.Math.Ceiling(remaining / perTimeboxVelocity);

                        // The start point comes from the latest closed timebox of the whole
                        // schedule, whereas the velocity query is limited to timeboxes with work
                        // under this scope.
                        var latestTimeboxResult = GetLatestTimebox(scheduleOid, AssetState.Closed);
                        var startDate = (System.DateTime) latestTimeboxResult.Assets[0].GetAttribute(TimeboxEndDate).Value;
                        startDate = timeboxGap.AddTo(startDate); 
                        var theResult = CalculateProjectedEndDate(timeboxLength, timeboxGap, startDate, numberOfRemainingTimeboxes);
                        
                        result = ProjectedEndDateToText(theResult);
                    }
                }
            }

            return new V1Span("ValueLabel") { result };
        }

        /// <summary>
        /// For n timeboxes the end date is start plus n lengths plus n - 1 gaps, since no gap
        /// follows the last one; 3 timeboxes with a 14-day length and a 1-day gap give start + 42 +
        /// 2 days.
        /// </summary>
        private System.DateTime? CalculateProjectedEndDate(Duration timeboxLength, Duration timeboxGap, System.DateTime startingPoint, double remainingTimeboxes) {
            var estimateForTimeboxes = timeboxLength * (int)remainingTimeboxes;
            var estimateForGaps = timeboxGap * (int)(remainingTimeboxes - 1.0);
            // An ArgumentOutOfRangeException while adding the durations yields null, which
            // ProjectedEndDateToText renders as the localized never text.
            try {
                return estimateForGaps.AddTo(estimateForTimeboxes.AddTo(startingPoint));
            } catch (System.ArgumentOutOfRangeException) {
                return null;
            }
        }

        private string ProjectedEndDateToText(System.DateTime? endDate) {
            return endDate.HasValue ? new DB.DateTime(endDate).ToString(-1) : Global.Loc.Resolve("Projected'Never");
        }

        private QueryResult GetLatestTimebox(Oid scheduleOid, AssetState timeboxAssetState) {
            var latestTimeboxQuery = new Query2(TimeboxType);
            latestTimeboxQuery.Selection.Add(TimeboxBeginDate);
            latestTimeboxQuery.Selection.Add(TimeboxEndDate);
            latestTimeboxQuery.Filter.Include(TimeboxAssetState, timeboxAssetState);
            latestTimeboxQuery.Filter.Include(TimeboxSchedule, scheduleOid);
            // Sorting by end date descending with a page size of one keeps only the most recent
            // timebox in the given state.
            latestTimeboxQuery.OrderBy = latestTimeboxQuery.OrderBy.MajorSort(TimeboxEndDate, Order.Descending);
            latestTimeboxQuery.Paging = new Paging(0, 1);
            return Global.ServicesFrontEnd.Retrieve(latestTimeboxQuery);
        }

        private QueryResult GetTimeboxAssets(Oid scheduleOid, Oid scope, AssetState timeboxAssetState, int numberToReturn, Order order) {
            var timeboxQuery = new Query2(TimeboxType);
            timeboxQuery.Selection.Add(TimeboxBeginDate);
            timeboxQuery.Selection.Add(TimeboxEndDate);
            timeboxQuery.Filter.Include(TimeboxAssetState, timeboxAssetState);
            timeboxQuery.Filter.Include(TimeboxSchedule, scheduleOid);
            // Keeps only timeboxes holding a non-dead primary workitem with a positive estimate
            // whose scope is the given scope or one of its descendants; the scope is bound to
            // $Scope below.
            timeboxQuery.Filter2.FromToken("Workitems:PrimaryWorkitem[AssetState!='Dead'&Estimate>'0'&Scope.ParentMeAndUp=$Scope]", TimeboxType);
            timeboxQuery.FilterContext.Add("$Scope", scope);
            timeboxQuery.OrderBy = timeboxQuery.OrderBy.MajorSort(TimeboxEndDate, order);
            // Returns at most numberToReturn timeboxes, taken from the start of the ordered list.
            timeboxQuery.Paging = new Paging(0, numberToReturn);
            return Global.ServicesFrontEnd.Retrieve(timeboxQuery);
        }

        private double GetStoryEstimateTotal(Oid scope, OidCollection timeboxes) {
            // Sums non-dead primary workitem estimates in the given timeboxes across the scope and
            // its non-deleted descendants; $Timeboxes is bound to the collection below.
            var estimateDef = scope.AssetType.GetAttributeDefinition("ChildrenMeAndDown[AssetState!='Deleted'].Workitems:PrimaryWorkitem[AssetState!='Dead'&Timebox=$Timeboxes].Estimate.@Sum");
            var estimateQuery = new Query2(scope);
            estimateQuery.Selection.Add(estimateDef);
            estimateQuery.FilterContext.Add("$Timeboxes", timeboxes);
            // A null sum becomes 0.0, which makes the caller skip the projection.
            return (Global.ServicesFrontEnd.Retrieve(estimateQuery).Assets[0].GetAttribute(estimateDef).Value as double?) ?? 0.0;
        }
    }
}
