/*
 * Wraps release planning summary data with flags that say whether work items exist and whether
 * teams, goals and epics are enabled.
 */
using ElviRa.Web.Models.ReleasePlanning;

namespace ElviRa.Web.Models.ReleaseScheduling
{
    public class SummaryInfoViewModel
    {
        public SummaryInfo SummaryInfo { get; set; }
        public bool HasWorkitems { get; set; }
        public bool AreTeamsEnabled { get; set; }
        public bool AreGoalsEnabled { get; set; }
        public bool AreEpicsEnabled { get; set; }
    }
}
