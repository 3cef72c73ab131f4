/*
 * Turns a pivot's stored groupings into one grouping per run of columns for the given column list,
 * so every column belongs to exactly one grouping.
 */
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Gadgets {
    using System.Collections.Generic;
    using System.Linq;

    public static class WipLimitGroupingExtensions {
        public static List<WipLimitGrouping> PrepareGroups(this List<WipLimitGrouping> wipLimitGroups, List<string> columnList) {
            // RemoveAll changes the caller's list in place, dropping the null Oid token.
            columnList.RemoveAll(x => x == Oid.Null.Token);

            var occupied = new OccupationService(columnList);

            var groupsToCleanUp = new List<WipLimitGrouping>();

            var filteredList = new List<WipLimitGrouping>(wipLimitGroups);
            // Groups are handled in list order, so when two overlap the earlier one keeps its
            // columns. For example, [a,b] followed by [b,c] keeps [a,b] and drops the second
            // group.
            filteredList.ForEach(group => {
                if (!group.IsValidGroup(columnList)) {
                    groupsToCleanUp.Add(group);
                }
                else {
                    group.AdjustIncludedColumns(columnList);
                    if (!occupied.Fill(group)) {
                        groupsToCleanUp.Add(group);
                    }
                }
            });

            groupsToCleanUp.ForEach(x =>
            {
                // Each column of a dropped group that is still free gets its own empty group. For
                // columns that are already claimed, Fill returns false and they stay as they are.
                var orphanedOids = x.Oids.SelectMany(oid => columnList.Where(iOid => iOid == oid));

                orphanedOids.ForEach(orphanOid => occupied.Fill(WipLimitGrouping.EmptyWipLimitGroup(orphanOid)));

                filteredList.Remove(x);
            });

            // Any row still free gets a one-column empty group, so no column is left uncovered.
            occupied.OccupationalRows.Where(x => !x.IsOccupied).ForEach(row => {
                row.GroupTakingUpThisSpace = WipLimitGrouping.EmptyWipLimitGroup(row.Column);
            });

            // Distinct collapses the rows that share one grouping instance into a single entry, in
            // column order.
            return new WipLimitGroupingList(occupied.OccupationalRows.Select(row => row.GroupTakingUpThisSpace).Distinct().ToList());
        }

        public static List<WipLimitGrouping> ActiveWipGroup(this List<WipLimitGrouping> grouping,
                                                            List<string> columnList,
                                                            IAttributeDefinition pivotRelation,
                                                            WipLimitGroupConfigs groupConfigs)
        {
            // A pivot with no stored config yields an empty list.
            var uiGroup = groupConfigs[pivotRelation.Token];

            if (uiGroup == null)
                return new List<WipLimitGrouping>();

            return uiGroup.Groupings.PrepareGroups(columnList);
        }
    }
}
