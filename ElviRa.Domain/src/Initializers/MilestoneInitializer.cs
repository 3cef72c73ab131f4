/*
 * Puts a new milestone in the Scope it is created from. Any null argument, and any context that is
 * not a Scope, yields false. From a context list, the first oid whose type token is exactly Scope
 * is used; a null list or no match passes null and so yields false.
 */
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers {
    public class MilestoneInitializer : IAssetInitializer {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            if (asset == null || context == null || context.IsNull || svc == null || meta == null) {
                return false;
            }
            IAssetType scopeType = meta.GetAssetType("Scope");

            if (!context.AssetType.Is(scopeType))
            {
                return false;
            }

            asset.SetAttributeValue("Scope", context);

            return true;
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
            return InitializeNewAsset(asset, contextList?.FirstOrDefault(oid => oid.AssetType != null && oid.AssetType.Token == "Scope"), svc, meta);
        }
    }
}
