/*
 * Data-only classes for a board pivot list: a list holds items, and each item holds the values it
 * can pivot on, with flags marking it as selected, grouping or coloring.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Gadgets.StoryBoard {
    public class EpicBoardPivotList {
        public string Heading { get; set; }
        public string HeadingLocalized { get; set; }
        /// <summary>
        /// Neither Items nor an item's Values is initialized, so both stay null until a caller
        /// assigns them.
        /// </summary>
        public List<EpicBoardPivotListItem> Items { get; set; }
    }

    public class EpicBoardPivotListItem {
        public string Relation { get; set; }
        public string DisplayName { get; set; }
        public string DisplayNameLocalized { get; set; }
        public IEnumerable<EpicBoardPivotListValue> Values { get; set; }
        public bool Selected { get; set; }
        public bool IsGroupBy { get; set; }
        public bool IsColorBy { get; set; }
    }

    /// <summary>
    /// Threshold defaults to 0, which CardAsset treats as no column threshold.
    /// </summary>
    public class EpicBoardPivotListValue {
        public Oid Oid { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// WipLimit is kept as text, not as a number.
        /// </summary>
        public string WipLimit { get; set; }
        public bool IsCycleStart { get; set; }
        public bool IsCycleEnd { get; set; }
        public int Threshold { get; set; }
    }
}
