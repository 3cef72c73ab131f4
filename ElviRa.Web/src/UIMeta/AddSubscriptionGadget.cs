using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The subscription gadget for a new subscription.
/// </summary>
[Entity]
public interface AddSubscriptionGadget : SubscriptionGadget
{
}
