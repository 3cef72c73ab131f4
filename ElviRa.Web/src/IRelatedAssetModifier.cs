/*
 * Modifies a related asset, given batch updates for both the asset and the related asset.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web;

public interface IRelatedAssetModifier {

    Asset RelatedAsset { get; }

    void ApplyModification(IBatchUpdate assetUpdate, IBatchUpdate relatedAssetUpdate );
}
