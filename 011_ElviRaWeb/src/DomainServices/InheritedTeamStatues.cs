using System.Collections.Generic;
using static ElviRa.Extensions;
using ElviRa.Meta;
namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Status source that reads the "List" asset type and three status types (TaskStatus,
    /// TestStatus, DefectResolution), each resolved once from the meta model at construction.
    /// </summary>
    public class InheritedTeamStatues : IRetrieveTeamStatuses {
        private IAssetType _assetType;
        private IEnumerable<IAssetType> _statusTypes;
        private IDataRetriever _dataRetriever;

        /// <summary>
        /// A new array is built on every read of this property.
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
    }
}
