/*
 * Maps a workitem's oid, its Super link and its read-only flag; Super is the only attribute here
 * marked writable.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Workitem")]
    public class WorkitemMoveToEpic : DTO
    {
        [Oid]
        public Oid Oid { get; set; }
        
        [AttributeDefinition("Super", IsWriteable = true)]
        public Oid Super { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }
    }
}
