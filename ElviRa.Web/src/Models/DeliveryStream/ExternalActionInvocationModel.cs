/*
 * Bundles the external action, triggering asset and triggering member that
 * ExternalActionInvocationPayload reads to build its JSON.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationModel
    {
        public ExternalAction ExternalAction { get; set; }

        public BaseExternalActionAssetDTO Asset { get; set; }

        public TriggeredByMember TriggeredByMember { get; set; }
    }
}
