using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the DeliveryInsights feature is visible.
/// </summary>
[Entity]
public interface IsDeliveryInsightsAvailablePredicate : Predicate
{
}
