/*
 * Tracks which grouping occupies each column, so that no two groupings claim the same column. The
 * constructor makes one free row per column. Fill then claims rows for a whole grouping or for
 * none of it.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Gadgets {
    public class OccupationService {
        public List<OccupationalRow> OccupationalRows { get; private set; }

        public OccupationService(List<string> columns) {
            OccupationalRows = new List<OccupationalRow>();
            columns.ForEach(column => OccupationalRows.Add(new OccupationalRow
            {Column = column}));
        }

        /// <summary>
        /// All or nothing: if any of the group's Oids has no row, or its row is already taken,
        /// nothing is assigned and false is returned.
        /// </summary>
        public bool Fill(WipLimitGrouping group) {
            if (!group.Oids.All(oid =>
            {
                var row = OccupationalRows.FirstOrDefault(x => x.Column == oid);
                return row != null && !row.IsOccupied;
            }))
                return false;

            group.Oids.ForEach(item =>
            {
                var freeSpace = OccupationalRows.First(row => row.Column == item);
                freeSpace.GroupTakingUpThisSpace = group;
            });

            return true;
        }

        public class OccupationalRow {
            public WipLimitGrouping GroupTakingUpThisSpace { get; set; }
            public string Column { get; set; }
            public bool IsOccupied => GroupTakingUpThisSpace != null;
        }
    }
}
