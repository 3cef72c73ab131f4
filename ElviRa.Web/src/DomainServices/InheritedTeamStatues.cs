/*
 * Builds the shared list of status values that teams inherit rather than own. The constructor
 * resolves the "List" asset type and the three status types once. Retrieve then queries List
 * assets whose AssetType is one of those types and which are active. It selects Name, Description
 * and AssetType and sorts ascending by Order. The team argument never enters the query, so every
 * team gets the same result.
 */
using System.Collections.Generic;
using System.Linq;
using static ElviRa.Extensions;
using ElviRa.Meta;
namespace ElviRa.Web.DomainServices {
    public class InheritedTeamStatues : IRetrieveTeamStatuses {
        private IAssetType _assetType;
        private IEnumerable<IAssetType> _statusTypes;
        private IDataRetriever _dataRetriever;

        /// <summary>
        /// Expression-bodied, so a new array is built on each access; the names must exist on the
        /// List asset type or GetAttributeDefinition is asked for an unknown attribute.
        /// </summary>
        private IEnumerable<string> _attributes => new[] { "Name", "Description", "AssetType" };

        public InheritedTeamStatues(IMetaModel meta, IDataRetriever dataRetriever) {
            _dataRetriever = dataRetriever;
            _assetType = meta.GetAssetType("List");
            _statusTypes = new[] {
                meta.GetAssetType("TaskStatus"),
                meta.GetAssetType("TestStatus"),
                meta.GetAssetType("DefectResolution")
            };
        }

        /// <summary>
        /// The shared active values of the three status types, in Order; they are the same for
        /// every team.
        /// </summary>
        public IEnumerable<Asset> Retrieve(Oid team) {
            var q = new Query2(_assetType);
            foreach (var name in _attributes)
                q.Selection.Add(_assetType.GetAttributeDefinition(name));
            q.Filter.Include(_assetType.GetAttributeDefinition("AssetType"), _statusTypes.ToArray());
            q.Filter.Include(_assetType.GetAttributeDefinition("AssetState"), AssetState.Active);
            q.OrderBy = q.OrderBy.MajorSort(_assetType.GetAttributeDefinition("Order"), Order.Ascending);
            return _dataRetriever.Retrieve(q).Assets;
        }
    }
}
