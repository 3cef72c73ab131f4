/*
 * Plain data shapes with no behaviour. A headed list holds items; each item describes one relation
 * with display names, its candidate values, and flags for selection, colour-by, group-by,
 * team-on-board and showing None. Each value carries an oid, a display name, WIP-limit text, a
 * threshold, cycle start and end flags, and a team oid.
 */
using System.Collections.Generic;
using ElviRa.Model;

namespace ElviRa.Web.Gadgets {
    public class StoryBoardPivotList {
        public string Heading { get; set; }
        public string HeadingLocalized { get; set; }
        public List<StoryBoardPivotListItem> Items { get; set; }

   
    }

    public class StoryBoardPivotListItem
    {
        public string Relation { get; set; }
        public string DisplayName { get; set; }
        public string DisplayNameLocalized { get; set; }
        public IEnumerable<StoryBoardPivotListValue> Values { get; set; }
        public bool Selected { get; set; }    
        public bool IsColorBy { get; set; }
        public bool IsGroupBy { get; set; }
        public bool IsTeamOnBoard { get; set; }
        public bool ShowNone { get; set; }
    }

    public class StoryBoardPivotListValue
    {
        public Oid Oid { get; set; }
        public string DisplayName { get; set; }
        public string WipLimit { get; set; }
        public int Threshold { get; set; }
        public bool IsCycleStart { get; set; }
        public bool IsCycleEnd { get; set; }
        public Oid Team { get; set; }
    }
}
