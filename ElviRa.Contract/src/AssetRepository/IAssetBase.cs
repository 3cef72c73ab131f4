/*
 * Declares one asset: identity token, type name, an attribute object readable and writable by
 * name, and links to related assets.
 */
namespace ElviRa.AssetRepository
{
    /// <summary>
    /// A single V1 Asset.
    /// </summary>
    public interface IAssetBase
    {
        string OidToken { get; }

        string AssetTypeName { get; }

        object Attributes { get; }

        object this[string attributeName] { get; set; }

        void AddRelatedAsset(string relationName, IAssetBase asset);

        /// <summary>
        /// Links a related asset by its token or moniker without needing its object.
        /// </summary>
        void AddRelatedAssetByReference(string relationName, string oidTokenOrMoniker);
    }
}
