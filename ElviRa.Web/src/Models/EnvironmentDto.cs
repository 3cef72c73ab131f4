/*
 * Maps an Environment asset to a DTO that carries only its AssetState as a byte.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Environment")]
    public class EnvironmentDto : DTO {
        [AttributeDefinition("AssetState")]
        public byte AssetState { get; set; }
    }
}
