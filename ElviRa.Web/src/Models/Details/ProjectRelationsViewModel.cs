/*
 * Groups the sixteen relation panels of a project's detail page, ranging from child projects,
 * members and iterations to workitems, build projects and regression tests. Each RelationViewModel
 * is shown only when its visible flag is set and its grid profile path, if any, passes the Gadget
 * licence check.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class ProjectRelationsViewModel
    {
        public RelationViewModel ChildProjects { get; set; }
        public RelationViewModel ProjectMembers { get; set; }
        public RelationViewModel Iterations { get; set; }
        public RelationViewModel Programs { get; set; }
        public RelationViewModel Stories { get; set; }
        public RelationViewModel Defects { get; set; }
        public RelationViewModel TestSets { get; set; }
        public RelationViewModel Issues { get; set; }
        public RelationViewModel Requests { get; set; }
        public RelationViewModel Retrospectives { get; set; }
        public RelationViewModel Goals { get; set; }
        public RelationViewModel BuildProjects { get; set; }
        public RelationViewModel RegressionTests { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }
}
