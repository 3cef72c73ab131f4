/*
 * Groups the relation panels of a story's detail page, one RelationViewModel each. A panel is
 * shown only when its visible flag is set and any grid profile path it names is licensed as a
 * Gadget.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class StoryRelationsViewModel
    {
        public RelationViewModel Tasks { get; set; }
        public RelationViewModel Tests { get; set; }
        public RelationViewModel UpstreamDependencies { get; set; }
        public RelationViewModel DownstreamDependencies { get; set; }
        public RelationViewModel Issues { get; set; }
        public RelationViewModel BlockingIssues { get; set; }
        public RelationViewModel Requests { get; set; }
        public RelationViewModel AffectedByDefects { get; set; }
        public RelationViewModel ChangeSets { get; set; }
        public RelationViewModel Goals { get; set; }
        public RelationViewModel LastAffectedBuildRuns { get; set; }
        public RelationViewModel AffectedBuildRuns { get; set; }
        public RelationViewModel Links { get; set; }
        /// <summary>
        /// Kept separate from Links, as on the defect and epic pages, so request links form their
        /// own panel.
        /// </summary>
        public RelationViewModel RequestsLinks { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel InheritedRequests { get; set; }
        public RelationViewModel SplitToStories { get; set; }
    }
}
