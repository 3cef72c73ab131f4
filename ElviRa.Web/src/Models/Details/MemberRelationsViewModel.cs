/*
 * Holds the relation panels of a member's detail page, whose names match the counts in
 * MemberCounts, plus the member's AssetState.
 */
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details
{
    public class MemberRelationsViewModel
    {
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel ProjectMembership { get; set; }
        public RelationViewModel MemberGroups { get; set; }
        public RelationViewModel OwnedDefects { get; set; }
        public RelationViewModel OwnedProjects { get; set; }
        public RelationViewModel OwnedStories { get; set; }
        public RelationViewModel OwnedTestSets { get; set; }
        public RelationViewModel CustomeredStories { get; set; }
        /// <summary>
        /// The only member that is not a panel. It is typed as WorkitemState, not the AssetState
        /// type used by EpicCounts.
        /// </summary>
        public WorkitemState AssetState { get; set; }
    }
}
