/*
 * Registers one shared InternalMessenger as the singleton for both publishing and subscribing, so
 * anything published reaches that same instance's subscribers.
 */
using StructureMap;
using ElviRa.Infrastructure.Messaging;

namespace ElviRa.Web.Infrastructure.Messaging
{
    public class MessagingRegistry : Registry
    {
        public MessagingRegistry()
        {
            var internalMessenger = new InternalMessenger();

            For<IPublishInternalMessages>()
                .Singleton()
                .Use(ctx => internalMessenger);
            For<ISubscribeToInternalMessages>()
                .Singleton()
                .Use(ctx => internalMessenger);
        }
    }
}
