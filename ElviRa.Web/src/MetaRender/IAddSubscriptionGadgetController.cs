/*
 * Extends the subscription gadget contract with a write-only event definition token.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IAddSubscriptionGadgetController : ISubscriptionGadgetController, IMetaController
    {
        string EventDefinitionToken { set; }
    }
}
