/*
 * Requires two things: the ContinuumFeatures feature must be visible, and the global delivery
 * insights config must have IsAvailable set. Because && short-circuits, the config storage is read
 * only after the feature check passes.
 */
using ElviRa.Integrations.DeliveryInsights;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsDeliveryStreamAvailablePredicateController : IPredicateController
    {
        private readonly IDeliveryInsightsConfigStorage _deliveryStreamConfigStorage;

        public IsDeliveryStreamAvailablePredicateController(IDeliveryInsightsConfigStorage deliveryStreamConfigStorage)
        {
            _deliveryStreamConfigStorage = deliveryStreamConfigStorage;
        }

        public bool Evaluate()
        {
            return VisibilityExtensions.IsFeatureVisible("ContinuumFeatures") && _deliveryStreamConfigStorage.GetGlobalConfig().IsAvailable;
        }
    }
}
