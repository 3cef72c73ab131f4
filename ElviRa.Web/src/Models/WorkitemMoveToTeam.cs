/*
 * Maps a work item whose Team is writeable, so it can be moved to another team.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Workitem")]
    public class WorkitemMoveToTeam : DTO {
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Team", IsWriteable = true)]
        public Oid Team { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }
    }
}
