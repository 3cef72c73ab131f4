using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    /// <summary>
    /// Subscription gadget controller for an existing subscription.
    /// </summary>
    public interface IEditSubscriptionGadgetController : ISubscriptionGadgetController, IMetaController
    {
    }
}
