/*
 * A StructureMap registry that maps IDeliveryStreamService to DeliveryStreamService and
 * IExternalActionRemoteInvocationModelBuilder to ExternalActionRemoteInvocationModel when the
 * container loads it.
 */
using StructureMap;
using ElviRa.Web.DomainServices.DeliveryStream;
using ElviRa.Web.Models.DeliveryStream;

namespace ElviRa.Web.Integrations.DeliveryStream
{
    public class DeliveryStreamRegistry : Registry
    {
		public DeliveryStreamRegistry()
        {
            AddType(typeof(IDeliveryStreamService), typeof(DeliveryStreamService));
            AddType(typeof(IExternalActionRemoteInvocationModelBuilder), typeof(ExternalActionRemoteInvocationModel));
        }
    }
}
