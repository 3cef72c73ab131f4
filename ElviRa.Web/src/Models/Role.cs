/*
 * Maps a role's oid, name and rights mask, and a Role asset usable as a move-to picker choice.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    public class Role {
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("RightsMask")]
        public long RightsMask { get; set; }
    }

    [AssetType("Role")]
    public class DefaultRole : MoveToTargetDTO {
    }
}
