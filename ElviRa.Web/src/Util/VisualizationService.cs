/*
 * Reports visualization as enabled for an asset only when the "Visualization" feature is visible
 * and the asset, looked up including deleted ones, is not in the deleted state.
 */
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Util
{
    public class VisualizationService : IVisualizationService
    {
        private readonly IDatabase _database;
        protected IDatabase Database { get { return _database; } }

        public VisualizationService(IDatabase database)
        {
            _database = database;
        }

        public bool IsVisualizationEnabled(string oidToken)
        {
            // The && short-circuits, so the database is queried only when the feature is visible.
            return VisibilityExtensions.IsFeatureVisible("Visualization") && !IsAssetDeleted(oidToken);
        }

        private bool IsAssetDeleted(string oidToken)
        {
            return Database.FindByIdIncludingDeleted<BaseAsset>(oidToken).AssetState == (byte)AssetState.Deleted;
        }
    }
}
