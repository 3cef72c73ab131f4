/*
 * Maps an asset whose Scope is writeable so it can be moved to another project.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    public class MoveToProjectAsset : DTO {
        [Oid]
        public Oid Oid { get; set; }
        
        [AttributeDefinition("Scope", IsWriteable = true)]
        public Oid Scope { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }
    }
}
