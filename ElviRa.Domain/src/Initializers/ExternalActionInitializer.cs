/*
 * Records which asset type a new external action applies to. When the context oid is an AssetType
 * asset, its Name is retrieved and stored as text in ValidForAssetType. A null context yields
 * false, and any other context returns true with nothing changed.
 */
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers {
    public class ExternalActionInitializer : IAssetInitializer {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            IAssetType assetType = meta.GetAssetType("AssetType");

            if (context == null || context.IsNull)
            {
                return false;
            }

            bool isAssetType = context.AssetType.Is(assetType);

            return isAssetType ? InitializeFromAssetType(asset, context, svc) : true;
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
            return false;
        }

        private bool InitializeFromAssetType(Asset asset, Oid assetTypeOid, IServices services) {
            // Only Name is selected because it is the one value copied; the first asset of the
            // result is the context type itself.
            var query = new Query2(assetTypeOid);
            query.Select("Name");
            
            var result = services.Retrieve(query);
            var assetFoundingAssetType = result.Assets[0];

            var name = assetFoundingAssetType.GetAttributeValue("Name");
            asset.SetAttributeValue("ValidForAssetType", name);

            return true;
        }
    }
}
