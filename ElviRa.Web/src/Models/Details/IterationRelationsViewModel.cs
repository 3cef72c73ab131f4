/*
 * Groups the eight relation panels of an iteration's detail page. Each RelationViewModel is shown
 * only when flagged visible and, if it names a grid profile path, when that path is licensed.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class IterationRelationsViewModel
    {
        public RelationViewModel Stories { get; set; }
        public RelationViewModel Defects { get; set; }
        public RelationViewModel TestSets { get; set; }
        public RelationViewModel Tasks { get; set; }
        public RelationViewModel Tests { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }
}
