using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Holds when the delivery stream is available.
/// </summary>
[Entity]
public interface IsDeliveryStreamAvailablePredicate : Predicate
{
}
