/*
 * Holds the relation panels of a schedule's detail page: projects, iterations, links, attachments
 * and expressions.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class ScheduleRelationsViewModel
    {
        public RelationViewModel Projects { get; set; }
        public RelationViewModel Iterations { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }
}
