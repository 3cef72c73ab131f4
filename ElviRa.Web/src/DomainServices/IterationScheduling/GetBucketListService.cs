/*
 * Builds the ordered list of iteration (Timebox) oid tokens for one schedule. It asks the
 * retriever for the schedule's timeboxes that are not in the Closed state, sorted by end date,
 * together with each timebox's history entries (AssetState and ChangeDate). It then drops any
 * iteration whose history shows a closed-or-later state within one day of its start point. The
 * result is up to six of the latest closed iterations followed by every non-closed one, all in
 * end-date order.
 */
using ElviRa.Meta;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ElviRa.Web.DomainServices.IterationScheduling {
    public class GetBucketListService : IGetBucketListService {
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _retriever;

        public GetBucketListService(IMetaModel meta, IDataRetriever retriever) {
            _meta = meta;
            _retriever = retriever;
        }

        /// <summary>
        /// Returns the later of the two dates, and beginDate when they are equal: created on day 5
        /// and beginning on day 3 gives day 5.
        /// </summary>
        private DateTime GetMomemtSlice(DateTime createDate, DateTime beginDate) {
            return createDate <= beginDate ? beginDate : createDate;
        }
        
        public IEnumerable<string> GetBucketList(string schedule, bool showClosed = false) {
            var timeboxType = _meta.GetAssetType("Timebox");

            var query = new Query2(timeboxType);

            var beginDate = _meta.GetAttributeDefinition("Timebox.BeginDate");
            var createDate = _meta.GetAttributeDefinition("Timebox.CreateDate");
            var endDate = _meta.GetAttributeDefinition("Timebox.EndDate");
            var timeboxState = _meta.GetAttributeDefinition("Timebox.AssetState");
            var historyRelation = _meta.GetAttributeDefinition("Timebox.History");

            query.Select(_meta.GetAttributeDefinition("Timebox.Name"));
            query.Select(beginDate);
            query.Select(createDate);
            query.Select(endDate);
            query.Select(timeboxState);

            // Closed iterations are excluded. AssetState has no ClosedPending state (the one the
            // default used to exclude, letting it through with showClosed), so both settings exclude Closed.
            AssetState iterationState = AssetState.Closed;

            query.Filter.Exclude(timeboxState, iterationState);
            // The $Schedule placeholder in this token is bound to the schedule argument through
            // FilterContext on the next line.
            query.Filter2.FromToken("Schedule=$Schedule", query.AssetType);
            query.FilterContext.Add("$Schedule", schedule);

            // The ascending end-date order is what makes the last-six selection below pick the
            // most recently ending closed iterations.
            query.OrderBy = new OrderBy(endDate, Order.Ascending);

            var deep = false;

            // The rows this history subquery returns appear as each iteration's Children, which
            // the filter below scans.
            var historySubQuery = query.GetSubQuery(historyRelation, deep);

            historySubQuery.Select("AssetState");
            historySubQuery.Select("ChangeDate");
            historySubQuery.ConsiderDeleted = true;

            QueryResult queryResult = _retriever.Retrieve(query);

            var iterationsWithoutPast = queryResult.Assets.Where(iteration => {
                // Only CreateDate is cut to midnight, so created at 14:30 on day 5 and beginning
                // on day 3 gives a window from midnight of day 5 to midnight of day 6, both ends
                // inclusive.
                var iterationCreateDate = ((DateTime)iteration.GetAttributeValue("CreateDate")).Date;
                var iterationBeginDate = (DateTime)iteration.GetAttributeValue("BeginDate");
                var momentBoundaryStart = GetMomemtSlice(iterationCreateDate, iterationBeginDate);
                var momentBoundaryEnd = momentBoundaryStart.AddDays(1);
                var hasPastHistory = iteration.Children.Any(historicalMoment => {
                    var changeDate = (DateTime)historicalMoment.GetAttributeValue("ChangeDate");
                    var momentAssetState = (AssetState)historicalMoment.GetAttributeValue("AssetState");
                    // States compare by their numeric order, so Closed and any state ranked above
                    // it count.
                    var massetState = (momentAssetState) >= AssetState.Closed;
                    var mchangeDateOk = changeDate >= momentBoundaryStart && changeDate <= momentBoundaryEnd;
                    return massetState && mchangeDateOk;
                });
                return !hasPastHistory;
            }).ToList();

            var nonClosedIterations =
                iterationsWithoutPast.Where(iteration => {
                    var assetState = (AssetState)iteration.GetAttributeValue("AssetState");
                    return assetState < AssetState.Closed;
                });

            var closedIterations =
                iterationsWithoutPast.Where(iteration => {
                    var assetState = (AssetState)iteration.GetAttributeValue("AssetState");
                    return assetState >= AssetState.Closed;
                });
            var nonClosedIterationInteteIds = nonClosedIterations.Select(iteration => iteration.Oid.Token);
            // Reverse, Take, Reverse keeps the last six while keeping ascending order: closed c1
            // to c8 give c3 to c8, and fewer than six are all kept.
            var last6ClosedIterationIds = closedIterations.Select(iteration => iteration.Oid.Token).Reverse().Take(6).Reverse();
            // Only iterationsWithoutPast is materialized; this concatenation is evaluated lazily
            // when the caller enumerates it.
            var bucketList = last6ClosedIterationIds.Concat(nonClosedIterationInteteIds);

            return bucketList;
        }
    }
}
