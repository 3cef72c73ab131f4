/*
 * Returns whether the feature named "DeliveryInsights" is visible through VisibilityExtensions.
 */
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsDeliveryInsightsAvailablePredicateController : IPredicateController
    {
        public bool Evaluate()
        {
            return VisibilityExtensions.IsFeatureVisible("DeliveryInsights");
        }
    }
}
