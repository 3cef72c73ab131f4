/*
 * Groups the relation panels shown on a defect's detail page, one RelationViewModel each. A panel
 * is visible only when its visible flag is set and, if GridProfilePath is set, that path holds a
 * Gadget licence.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class DefectRelationsViewModel
    {
        public RelationViewModel Tasks { get; set; }
        public RelationViewModel Tests { get; set; }
        public RelationViewModel UpstreamDependencies { get; set; }
        public RelationViewModel DownstreamDependencies { get; set; }
        public RelationViewModel Issues { get; set; }
        public RelationViewModel BlockingIssues { get; set; }
        public RelationViewModel Requests { get; set; }
        public RelationViewModel InheritedRequests { get; set; }
        public RelationViewModel AffectedByDefects { get; set; }
        public RelationViewModel ChangeSets { get; set; }
        public RelationViewModel Goals { get; set; }
        public RelationViewModel LastAffectedBuildRuns { get; set; }
        public RelationViewModel AffectedBuildRuns { get; set; }
        public RelationViewModel Links { get; set; }
        /// <summary>
        /// A panel of its own beside Links. EpicCounts keeps the matching two link counts apart and
        /// adds them together only in its LinksCount.
        /// </summary>
        public RelationViewModel RequestsLinks { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel FoundInBuildRuns { get; set; }
        public RelationViewModel IncludedInBuildRuns { get; set; }
        public RelationViewModel BreaksWorkitems { get; set; }
        public RelationViewModel BrokenByDefects { get; set; }
        public RelationViewModel SplitToDefects { get; set; }
    }
}
