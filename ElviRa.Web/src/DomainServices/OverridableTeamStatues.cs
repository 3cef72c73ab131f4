/*
 * Retrieves the statuses a team owns itself. The constructor resolves the StoryStatus asset type
 * once. Retrieve queries active StoryStatus assets whose Team is the given team and sorts them
 * ascending by Order. Besides Name, Description and AssetType, it also selects RollupState. The
 * result therefore varies per team, unlike a list shared by every team.
 */
using System.Collections.Generic;
using static ElviRa.Extensions;
using ElviRa.Meta;
using ElviRa.Web.Models.Team;

namespace ElviRa.Web.DomainServices {
    public class OverridableTeamStatues : IRetrieveTeamStatuses {
        private IAssetType _statusType;
        private IDataRetriever _dataRetriever;

        private IEnumerable<string> _attributes => new[] { "Name", "Description", "AssetType", "RollupState" };

        public OverridableTeamStatues(IMetaModel meta, IDataRetriever dataRetriever) {
            _dataRetriever = dataRetriever;
            _statusType = meta.GetAssetType("StoryStatus");
        }

        /// <summary>
        /// The team's own active statuses, in Order.
        /// </summary>
        public IEnumerable<Asset> Retrieve(Oid team) {
            var q = new Query2(_statusType);
            foreach (var name in _attributes)
                q.Selection.Add(_statusType.GetAttributeDefinition(name));
            // This filter on Team is what makes the result specific to the team argument.
            q.Filter.Include(_statusType.GetAttributeDefinition("Team"), team);
            q.Filter.Include(_statusType.GetAttributeDefinition("AssetState"), AssetState.Active);
            q.OrderBy = q.OrderBy.MajorSort(_statusType.GetAttributeDefinition("Order"), Order.Ascending);
            return _dataRetriever.Retrieve(q).Assets;
        }
    }
}
