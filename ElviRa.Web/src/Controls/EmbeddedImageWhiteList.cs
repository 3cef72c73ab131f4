/*
 * Allows an asset only when the type given at construction is non-null and its Is check passes
 * against the meta model's BaseAsset type; a null type returns false without querying the meta
 * model.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Controls
{
    public class EmbeddedImageWhiteList : IEmbeddedImageWhiteList
    {
        private readonly IMetaModel _metaModel;
        private readonly IAssetType _assetTypeForVerification;

        public EmbeddedImageWhiteList(IMetaModel metaModel, IAssetType assetTypeForVerification)
        {
            _metaModel = metaModel;
            _assetTypeForVerification = assetTypeForVerification;
        }

        public bool IsAssetAllowed()
        {
            return _assetTypeForVerification != null && _assetTypeForVerification.Is(_metaModel.GetAssetType("BaseAsset"));
        }
    }
}
