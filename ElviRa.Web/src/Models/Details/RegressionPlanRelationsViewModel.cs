/*
 * Holds the five relation panels of a regression plan's detail page, each with its own label,
 * count and licence-gated visibility.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class RegressionPlanRelationsViewModel
    {
        public RelationViewModel RegressionSuites { get; set; }
        public RelationViewModel TestSets { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }
}
