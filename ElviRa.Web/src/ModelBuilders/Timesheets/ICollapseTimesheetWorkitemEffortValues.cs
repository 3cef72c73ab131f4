/*
 * Builds timesheet work item view models from assets, a period start date and actual totals per
 * day.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Models.Timesheets;

namespace ElviRa.Web.ModelBuilders.Timesheets
{
    public interface ICollapseTimesheetWorkitemEffortValues
    {
        /// <summary>
        /// DateTime keys match only on exact value, time of day included.
        /// </summary>
        IEnumerable<TimesheetWorkitemViewModel> CollapseWorkitems(IEnumerable<Asset> assets, DateTime timesheetBeginDate, Dictionary<DateTime, double> actualTotalsByDay);
    }
}
