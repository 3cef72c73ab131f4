/*
 * Groups the relation models shown for a test set: one RelationViewModel for each related
 * collection, covering tests, dependencies in each direction, goals, expressions, links and
 * attachments.
 */
namespace ElviRa.Web.Models.Details
{
    public class TestSetRelationsViewModel
    {
        public RelationViewModel Tests { get; set; }
        public RelationViewModel UpstreamDependencies { get; set; }
        public RelationViewModel DownstreamDependencies { get; set; }
        public RelationViewModel Goals { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
    }
}
