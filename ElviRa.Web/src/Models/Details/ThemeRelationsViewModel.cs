/*
 * Carries what a theme detail view needs for its relation sections. It holds a GoalStyle setting
 * plus one RelationViewModel for each related collection, from links and attachments to child
 * themes, stories, defects, test sets and goals.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Details
{
    public class ThemeRelationsViewModel
    {
        public GoalStyle GoalStyle { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel ChildThemes { get; set; }
        public RelationViewModel Stories { get; set; }
        public RelationViewModel Defects { get; set; }
        public RelationViewModel TestSets { get; set; }
        public RelationViewModel Goals { get; set; }
    }
}
