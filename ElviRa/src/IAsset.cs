/*
 * Minimal asset contract: an asset type plus a settable Oid that identifies the asset.
 */
namespace ElviRa {
    public interface IAsset {
        IAssetType AssetType { get; }
        Oid Oid { get; set; }
    }
}
