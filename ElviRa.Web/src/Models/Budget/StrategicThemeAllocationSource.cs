/*
 * Maps a strategic theme as an allocation source, exposing its own OidToken and IsClosed flag,
 * with no parent or children.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Budget
{
    [AssetType("StrategicTheme")]
    public class StrategicThemeAllocationSource : DTO, IAllocationSource
    {
        public string AssetOidToken { get { return OidToken; } }

        [AttributeDefinition("IsClosed")]
        public bool AssetIsClosed { get; set; }
    }
}
