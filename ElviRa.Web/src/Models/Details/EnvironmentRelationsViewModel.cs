/*
 * Holds the four relation panels of an environment's detail page. Each is a RelationViewModel with
 * its own visibility and count.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class EnvironmentRelationsViewModel
    {
        public RelationViewModel TestSets { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
    }
}
