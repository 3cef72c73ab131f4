/*
 * Holds the relation panels of a regression test's detail page: links, attachments, expressions
 * and regression suites.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class RegressionTestRelationsViewModel
    {
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel RegressionSuites { get; set; }
    }
}
