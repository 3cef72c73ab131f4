using System.Collections.Generic;
using static ElviRa.Extensions;
using ElviRa.Meta;
using ElviRa.Web.Models.Team;

namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Status source for the single "StoryStatus" type; unlike the inherited source it also selects
    /// "RollupState".
    /// </summary>
    public class OverridableTeamStatues : IRetrieveTeamStatuses {
        private IAssetType _statusType;
        private IDataRetriever _dataRetriever;

        /// <summary>
        /// A new array is built on every read of this property.
        /// </summary>
        private IEnumerable<string> _attributes => new[] { "Name", "Description", "AssetType", "RollupState" };

        public OverridableTeamStatues(IMetaModel meta, IDataRetriever dataRetriever) {
            _dataRetriever = dataRetriever;
            _statusType = meta.GetAssetType("StoryStatus");
        }
    }
}
