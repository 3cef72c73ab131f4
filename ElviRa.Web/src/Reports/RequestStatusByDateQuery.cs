/*
 * Builds a time series of request counts per request status, plus a series of requests without a
 * status under the localized "None" key. Before the loop, one series is created per distinct
 * status name (ordered by status Order) plus "None". For each timeline row, buckets ending more
 * than one interval after now get 0 in every series. Otherwise a status query and a detail query
 * are run as of the day after the bucket end. Statuses returned by the status query fill their
 * series, every other series gets 0, and "None" gets the number of requests with no status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports
{
    public class RequestStatusByDateQuery : BaseReportQuery
    {
        public const string Name = "RequestStatusByDate";
        private const string Description = "Provides information on request status over the time periods specified.";

        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
                                                                               {
                                                                                   new ReportQueryParameter("startDate", "1/1/1970"),
                                                                                   new ReportQueryParameter("duration", "13"),
                                                                                   new ReportQueryParameter("interval", "Week"),
                                                                                   new ReportQueryParameter("showWeekends", "true"),
                                                                                   new ReportQueryParameter("showClosed", "false"),
                                                                                   new ReportQueryParameter("member", false),
                                                                               }.Union(ScopeParameterList, x => x.Name).ToList();

        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;
        private readonly ILocalizerResolver localizer;

        public RequestStatusByDateQuery(IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver, ILocalizerResolver localizer)
            : base(Name, Description, ParameterList)
        {
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
            this.localizer = localizer;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var reportParameters = new ReportQueryParameters(inputParameters, ParameterList);
            var startDate = reportParameters.GetDate("startDate");
            var duration = reportParameters.GetInt("duration");
            var timeInterval = reportParameters.GetTimeInterval("interval");
            var scope = ResolveScope(scopeResolver, meta, reportParameters);
            var showWeekends = reportParameters.GetBool("showWeekends") ?? true;
            var showClosed = reportParameters.GetBool("showClosed") ?? false;

            var requestType = meta.GetAssetType("Request");
            var requestStatusType = meta.GetAssetType("RequestStatus");
            var nameAttribute = requestStatusType.GetAttributeDefinition("Name");
            var orderAttribute = requestStatusType.GetAttributeDefinition("Order");
            var changeDateAttribute = requestType.GetAttributeDefinition("ChangeDate");
            var retiredDateAttribute = requestType.GetAttributeDefinition("RetireDate");
            var momentAttribute = requestType.GetAttributeDefinition("Moment");

            var query = new Query2(requestStatusType);
            query.FilterContext.Add("$Scope", scope);
            // When closed requests are hidden, this prefix is placed inside the Requests filter,
            // for example
            // "RequestStatus.Requests[AssetState!='Closed';Scope=$Scope;AssetState!='Dead'].@Count".
            var filterOutstr = showClosed ? "" : "AssetState!='Closed';"; 

            var requestAttrDef = meta.GetAttributeDefinition("RequestStatus.Requests["+filterOutstr+"Scope=$Scope;AssetState!='Dead'].@Count");
            query.Selection.Add(nameAttribute);
            query.Selection.Add(requestAttrDef);

            // Missing inputs fall back to a daily interval, DateTime.MinValue and zero periods.
            // The loop below also skips weekend days for daily series.
            var timeline = CubeQuery.CreateTimeDimension("Time", timeInterval ?? CubeQuery.TimeInterval.Day, startDate ?? DateTime.MinValue, duration ?? 0, !showWeekends, true);

            var detailQuery = new Query2(requestType);
            IAttributeDefinition[] detailQueryAttrs = {changeDateAttribute, retiredDateAttribute};
            detailQuery.Selection.Add(detailQueryAttrs);
            AddFilterInclude(detailQuery, "Request.Scope", scope);
            // Filtering Status on Oid.Null selects the requests that have no status. Their count
            // feeds the "None" series.
            AddFilterInclude(detailQuery, "Request.Status", Oid.Null);
            if (!showClosed)
            {
                detailQuery.Filter.Exclude(meta.GetAttributeDefinition("Request.AssetState"), AssetState.Closed);
            }

            var retValueResult = new Dictionary<string, List<object>>();

            // Statuses are read with ConsiderDeleted set and sorted by Order, which fixes the
            // order in which series keys are created.
            var requestStatusQuery = new Query2(requestStatusType){ConsiderDeleted = true};
            requestStatusQuery.Selection.Add(nameAttribute);
            requestStatusQuery.OrderBy = requestStatusQuery.OrderBy.MajorSort(orderAttribute, Order.Ascending);
            var resultBefore = services.Retrieve(requestStatusQuery);

            // "None" is added first, so a status whose name equals the localized "None" shares
            // that series. Duplicate status names also collapse into a single key.
            retValueResult.Add(localizer.Resolve("None"), new List<object>());
            foreach (var rsa in resultBefore.Assets)
            {
                var name = rsa.GetAttributeValue("Name").ToString();
                if(!retValueResult.ContainsKey(name))
                {
                    retValueResult.Add(name,new List<object>());
                }
            }


            foreach (DataRow row in timeline.Rows)
            {
                var endDate = (DateTime)row["End"];
                
                var futureThreshold = CubeQuery.DateIncrement(timeInterval ?? CubeQuery.TimeInterval.Week, meta.LocalNow, 1);

                if (!showWeekends && timeInterval == CubeQuery.TimeInterval.Day && (endDate.DayOfWeek == DayOfWeek.Saturday || endDate.DayOfWeek == DayOfWeek.Sunday))
                    continue;

                // This snapshot of keys tracks which series still need a value for the current
                // row.
                var retKeys = new List<string>(retValueResult.Keys);
                if(endDate>futureThreshold)
                {
                    foreach(var rk in retKeys)
                    {
                        // Future buckets get a 0 in every series, including "None", without
                        // querying.
                        retValueResult[rk].Add(GetValueObject(endDate, 0));
                    }
                    continue;
                }

                // Both queries are sliced to the day after the bucket end, so the last day of the
                // bucket is included.
                query.MomentSlice = endDate.AddDays(1);
                detailQuery.MomentSlice = endDate.AddDays(1);

                var result = services.Retrieve(query);
                var resultDetail = services.Retrieve(detailQuery);

                // "None" is removed here because it is filled from the detail query below and must
                // not also receive a 0.
                retKeys.Remove(localizer.Resolve("None"));
                foreach(var ret in result.Assets)
                {
                    // The name and count are read by position, which relies on attributes keeping
                    // the selection order: Name first, then the request count.
                    string retKey = ret.Attributes.ToArray()[0].OriginalValue.ToString();
                    object retValue = ret.Attributes.ToArray()[1].OriginalValue;
                    if (retValueResult.ContainsKey(retKey))
                    {
                     
                        // An empty count is treated as 0. A status whose name has no series is
                        // ignored.
                        retValueResult[retKey].Add(GetValueObject(endDate, Convert.ToInt32(retValue.ToString() == "" ?  0 : retValue)));
                        retKeys.Remove(retKey);
                    }
                }
                 // Each key still in the list got no value from the query and receives 0, so every
                 // series gains exactly one entry per non-skipped row.
                 foreach(var key in retKeys)
                    {
                        retValueResult[key].Add(GetValueObject(endDate, 0));
                    }
                var countFailedDectective = resultDetail.Assets.Count;
                retValueResult[localizer.Resolve("None")].Add(GetValueObject(endDate,countFailedDectective));
            }
            return retValueResult;
        }

        /// <summary>
        /// Each point pairs a label formatted through DB.DateTime with the integer count for that
        /// bucket.
        /// </summary>
        private static object GetValueObject(DateTime date, int count)
        {
            return new
            {
                label = new DB.DateTime(date).ToString(),
                value = count
            };
        }
    }
}
