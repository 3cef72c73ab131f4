/*
 * Holds the relation panels of a goal's detail page and the GoalStyle used with them.
 * WorkitemsEpicsAndPrimaryWorkitems is a panel of its own beside Workitems.
 */
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Details
{
    public class GoalRelationsViewModel
    {
        public GoalStyle GoalStyle { get; set; }
        public RelationViewModel TargetInProject { get; set; }
        public RelationViewModel Workitems { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel WorkitemsEpicsAndPrimaryWorkitems { get; set; }
    }
}
