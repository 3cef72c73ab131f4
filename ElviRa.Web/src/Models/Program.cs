/*
 * Maps a ScopeLabel asset to its oid token and name.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    [AssetType("ScopeLabel")]
    public class Program {
        [Oid]
        public string Oid { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }
}
