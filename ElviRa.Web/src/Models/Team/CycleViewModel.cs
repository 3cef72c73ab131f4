/*
 * Builds a cycle range of start and end status tokens plus a threshold. Each end snaps to the
 * first or last status when it is missing or not among the given statuses.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Models.Team
{
    public class CycleViewModel
    {
        public string start { get; set; }
        public string end { get; set; }
        public int threshold { get; set; }

        public CycleViewModel(ICycleRange cycle, IEnumerable<Asset> statuses)
        {
            start = cycle?.Start;
            end = cycle?.End;
            // Start falls back to the first status token when it is null or unknown, and end falls
            // back to the last. With no statuses, the cycle's own values are kept, even if null.
            if (!statuses.IsEmpty() &&
                (start == null || !statuses.Select(asset => asset.Oid.Momentless.Token).Contains(start)))
            {
                start = statuses.First().Oid.Momentless.Token;
            }
            if (!statuses.IsEmpty() && (end == null || !statuses.Select(asset => asset.Oid.Momentless.Token).Contains(end)))
            {
                end = statuses.Last().Oid.Momentless.Token;
            }
            // The threshold is 0 when no cycle is given.
            threshold = cycle != null ? cycle.Threshold : 0;
        }
    }
}
