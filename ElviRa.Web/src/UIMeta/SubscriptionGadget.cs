using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// Base of the subscription gadgets.
/// </summary>
[Entity]
public interface SubscriptionGadget : IEntity
{
}
