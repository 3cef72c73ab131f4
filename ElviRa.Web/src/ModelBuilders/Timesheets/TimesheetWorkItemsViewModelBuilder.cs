/*
 * Builds timesheet rows for one member and one week. The first query fetches the member's actuals
 * together with attributes of their workitem and of its primary-workitem parent. A second query on
 * the member sums the actual values for each of the seven days starting at BeginDate. The actuals,
 * the week start and the daily totals all go to the collapse service, which produces the view
 * models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using static ElviRa.Services;
using ElviRa.Web.Models.Timesheets;
using ElviRa.Web.Util;

namespace ElviRa.Web.ModelBuilders.Timesheets
{
    public class TimesheetWorkitemsViewModelBuilder : IBuildAViewModel<TimesheetWorkItemsCriteria,
        IEnumerable<ITimesheetWorkitemViewModel>>
    {
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _dataRetriever;
        private readonly ICollapseTimesheetWorkitemEffortValues _collapseAssets;

        public TimesheetWorkitemsViewModelBuilder(IMetaModel meta, IDataRetriever dataRetriever,
            ICollapseTimesheetWorkitemEffortValues collapseAssets)
        {
            _meta = meta;
            _dataRetriever = dataRetriever;
            _collapseAssets = collapseAssets;
        }

        public IEnumerable<ITimesheetWorkitemViewModel> Build(TimesheetWorkItemsCriteria input)
        {
            var actualAssetType = _meta.GetAssetType("Actual");

            var actualQuery = new Query2(actualAssetType);

            actualQuery.Select("Workitem.Name");
            actualQuery.Select("Workitem.Number");
            actualQuery.Select("Workitem.AssetType");
            actualQuery.Select("Workitem");
            actualQuery.Select("Workitem.Scope");
            actualQuery.Select("Workitem.ToDo");
            actualQuery.Select("Workitem.IsClosed");
            actualQuery.Select("Workitem.IsDeleted");
            actualQuery.Select("Workitem.IsReadOnly");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.Name");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.Number");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.AssetType");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.Scope");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.ToDo");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.IsClosed");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.IsDeleted");
            actualQuery.Select("Workitem.Parent:PrimaryWorkitem.IsReadOnly");

            actualQuery.Select("Date");
            actualQuery.Select("Value");

            // An actual is kept when it is dated before the end and belongs to the member, and
            // either falls on or after BeginDate, or falls on or after FindActualsAsOf on a
            // workitem that is not closed.
            actualQuery.Filter2.FromToken("Date<$EndDate;((Date>=$BeginDate;Workitem;Workitem.IsClosed='False')|Date>=$TimesheetBeginDate);Member=$Member", actualAssetType);

            actualQuery.FilterContext.Add("$BeginDate", input.FindActualsAsOf.Date);
            actualQuery.FilterContext.Add("$TimesheetBeginDate", input.BeginDate.Date);
            // EndDate is inclusive: adding a day and comparing with < keeps actuals dated on
            // EndDate, such as a Sunday, and drops the following Monday.
            actualQuery.FilterContext.Add("$EndDate", input.EndDate.Date.AddDays(1));
            actualQuery.FilterContext.Add("$Member", input.MemberOid);
            // Deleted assets are included in the results rather than filtered out.
            actualQuery.ConsiderDeleted = true;
            var results = _dataRetriever.Retrieve(actualQuery);

            var totalHoursQuery = new Query2(input.MemberOid);
            var beginningOfWeekHours = new Dictionary<DateTime, double>();
            // Eight dates are bound but only seven sums are selected. Sum i covers $date{i} up to
            // $date{i+1}, so the eighth date only closes day 6. If BeginDate is a Monday, sum 6
            // covers Sunday up to the following Monday.
            for (var i = 0; i < 8; i++)
            {
                var day = input.BeginDate.Date.AddDays(i);

                if (i < 7)
                {
                    totalHoursQuery.Select($"Actuals[Date>=$date{i};Date<$date{i+1}].Value.@Sum");
                }
                // All eight days get a zero entry. The loop below overwrites only the first seven,
                // so the day after the week stays 0.
                beginningOfWeekHours.Add(day, 0);

                totalHoursQuery.FilterContext.Add($"$date{i}", day);
            }

            totalHoursQuery.ConsiderDeleted = true;

            var totalHoursResults = _dataRetriever.Retrieve(totalHoursQuery).Assets;

            for (var i = 0; i < 7; i++)
            {
                var day = input.BeginDate.Date.AddDays(i);
                // Each daily sum is read back from the single member asset using the same
                // attribute token it was selected with, and falls back to the default when it is
                // absent.
                beginningOfWeekHours[day] = totalHoursResults.First().GetAttributeValueOrDefault<double>($"Actuals[Date>=$date{i};Date<$date{i + 1}].Value.@Sum");
            }

            return _collapseAssets.CollapseWorkitems(results.Assets, input.BeginDate.Date, beginningOfWeekHours);
        }
    }

    public class TimesheetWorkItemsCriteria
    {
        public Oid MemberOid { get; set; }
        public DateTime FindActualsAsOf { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
