/*
 * Marks a new status value with RollupState Active, then runs the list-value initialization for
 * its color and team and returns that result. The context-list entry point always returns false.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers {
    public class StatusValueInitializer : IAssetInitializer {
        /// <summary>
        /// A single ListValueInitializer is held per instance and reused for every call.
        /// </summary>
        private readonly IAssetInitializer _listInitializer = new ListValueInitializer();

        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            asset.SetAttributeValue("RollupState", AssetState.Active);
            return _listInitializer.InitializeNewAsset(asset, context, svc, meta);
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
