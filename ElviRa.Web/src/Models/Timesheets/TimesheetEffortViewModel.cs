/*
 * Pairs one day with its total effort for a timesheet row.
 */
using System;

namespace ElviRa.Web.Models.Timesheets
{
    public class TimesheetEffortViewModel
    {
        public DateTime day { get; set; }

        public double effortTotal { get; set; }
    }
}
