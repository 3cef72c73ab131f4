/*
 * Holds one RelationViewModel per related-asset panel of a change set's detail page. Each panel
 * decides its own visibility from its flag and its licence path.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class ChangeSetRelationsViewModel
    {
        public RelationViewModel PrimaryWorkItems { get; set; }
        public RelationViewModel BuildRuns { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }
}
