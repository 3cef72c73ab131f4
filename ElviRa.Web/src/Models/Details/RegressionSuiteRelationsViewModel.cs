/*
 * Holds the relation panels of a regression suite's detail page. Their names match the counts in
 * RegressionSuiteCounts.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class RegressionSuiteRelationsViewModel
    {
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel RegressionTests { get; set; }
        public RelationViewModel TestSets { get; set; }
    }
}
