/*
 * Maps a Schedule asset to its oid token and name.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models {
    [AssetType("Schedule")]
    public class Schedule {
        [Oid]
        public string Oid { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }
}
