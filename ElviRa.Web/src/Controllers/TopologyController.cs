/*
 * Stores a signed-in member's topology layout, supplied by the client as JSON, as personal
 * configuration for the asset type in the current context.
 */
using ElviRa.DocumentStorage;
using ElviRa.Web.Framework;
using ElviRa.Web.Config;

namespace ElviRa.Web.Controllers
{
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0)]
    public class TopologyController : IceNineController
    {
        private readonly IConfigRepository _configs;
        private readonly IContextManager _contextManager;

        public TopologyController(IConfigRepository configs, IContextManager contextManager)
        {
            _configs = configs;
            _contextManager = contextManager;
        }

        public void SaveForAssetType(string json)
        {
            // The JSON string is saved as-is, keyed by the member's key cast to int, the
            // "topology" category and the asset-type token.
            _configs.StorePersonal((int)_contextManager.MemberContext.Key, "topology", _contextManager.AssetContext.AssetType.Token, json);
        }
    }
}
