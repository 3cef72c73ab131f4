/*
 * Mention of a change set that also reads its AssetState. Its icon markup comes from a service
 * resolved from the locator on each read.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models
{
    [AssetType("ChangeSet")]
    public class ChangeSetMention : Mention
    {
        [AttributeDefinition("AssetState")]
        public byte AssetState { get; set; }

        public string AssetIconMarkup
        {
            get
            {
                var assetIconService = Locator.Resolve<IAssetIconService>();
                // The stored byte is cast to the AssetState enum before the icon lookup.
                return assetIconService.GetAssetIconMarkup(AssetType, (AssetState)AssetState);
            }
        }
    }
}
