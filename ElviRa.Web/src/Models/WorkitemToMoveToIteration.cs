/*
 * Maps a workitem for moving to another iteration. Only the timebox, exposed as Iteration, is
 * writable; scope, the read-only flag and the state are read alongside it.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Workitem")]
    public class WorkitemToMoveToIteration : DTO {
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Scope")]
        public Oid Scope { get; set; }

        [AttributeDefinition("Timebox", IsWriteable = true)]
        public Oid Iteration { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }
    }
}
