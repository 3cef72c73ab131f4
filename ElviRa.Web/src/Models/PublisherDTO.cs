/*
 * Maps a Member who published an item: name and closed and deleted flags read from the store, plus
 * two URLs set in code.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Member")]
    public class PublisherDTO : DTO {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition]
        public string Name { get; set; }

        public string DetailsUrl { get; set; }

        public string HoverUrl { get; set; }

        [AttributeDefinition]
        public bool IsClosed { get; set; }

        [AttributeDefinition]
        public bool IsDeleted { get; set; }
    }
}
