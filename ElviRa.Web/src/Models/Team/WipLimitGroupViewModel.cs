/*
 * Describes one WIP limit group with flags about its neighboring groups and the statuses just
 * before and after it in the status order.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Models.Team
{
    public class WipLimitGroupViewModel
    {
        public List<string> Oids { get; set; }
        public string Name { get; set; }
        public int? Limit { get; set; }
        public bool ValidBefore { get; set; }
        public bool ValidAfter { get; set; }
        public bool ValidForAdd { get; set; }
        public string StatusBefore { get; set; }
        public string StatusAfter { get; set; }

        public WipLimitGroupViewModel(WipLimitGrouping grouping, IList<WipLimitGrouping> groupings, IList<string> statuses)
        {
            Oids = grouping.Oids.ToList();
            Name = grouping.Name;
            Limit = grouping.Limit;
            // The neighbor checks find the grouping in groupings with IndexOf, so it should be one
            // of its elements.
            int thisIndex = groupings.IndexOf(grouping);
            // A neighbor that holds exactly two statuses blocks that side; for example, neighbors
            // with 1 and 2 Oids give ValidBefore true and ValidAfter false.
            ValidBefore = thisIndex > 0 && groupings[thisIndex - 1].Oids.Count() != 2;
            ValidAfter = thisIndex < groupings.Count - 1 && groupings[thisIndex + 1].Oids.Count() != 2;
            // True only when this group and the next each hold exactly one status.
            ValidForAdd = thisIndex < groupings.Count - 1 &&
                          groupings[thisIndex + 1].Oids.Count() == 1 &&
                          Oids.Count == 1;
            // Oids must not be empty, because First and Last throw. At either end of statuses the
            // neighboring status is null.
            var firstStatus = statuses.IndexOf(Oids.First());
            var lastStatus = statuses.IndexOf(Oids.Last());
            StatusBefore = firstStatus > 0 ? statuses[firstStatus - 1] : null;
            StatusAfter = lastStatus < statuses.Count - 1 ? statuses[lastStatus + 1] : null;
        }
    }
}
