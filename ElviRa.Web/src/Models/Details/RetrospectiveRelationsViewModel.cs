/*
 * Holds the five relation panels of a retrospective's detail page, matching the counts in
 * RetrospectiveCounts. Each is a RelationViewModel with its own visibility.
 */
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details
{
    public class RetrospectiveRelationsViewModel
    {
        public RelationViewModel Issues { get; set; }
        public RelationViewModel IdentifiedStories { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }
}
