/*
 * Returns display names for an asset type, an Oid, or a domain asset.
 */
namespace ElviRa.Web.DomainServices;

public interface IAssetNamingService
{
    string AssetName(IAssetType assetType );
    string AssetNameFrom(Oid oid);
    string GetDomainAssetName(Asset asset);
}
