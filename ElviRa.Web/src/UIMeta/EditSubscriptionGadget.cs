using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The subscription gadget for an existing subscription.
/// </summary>
[Entity]
public interface EditSubscriptionGadget : SubscriptionGadget
{
}
