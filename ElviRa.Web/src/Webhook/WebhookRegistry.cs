/*
 * StructureMap registry for the webhook services. The subscription registry, event registry and
 * enabled asset-type provider are singletons shared by every consumer. The validator, instigator
 * reader, event builder, subscription service and status registry use the container's default
 * lifecycle.
 */
using StructureMap;
using ElviRa.Web.Util;

namespace ElviRa.Web.Webhook {
    public class WebhookRegistry : Registry {
        public WebhookRegistry() {
            For<IWebhookSubscriptionRegistry>()
                .Singleton()
                .Use<WebhookSubscriptionRegistry>();
            For<IValidateWebhookSubscription>().Use<WebhookSubscriptionValidator>();
            For<IReadInstigatorFromTicket>().Use<InstigatorService>();
            For<IWebhookEventRegistry>()
                .Singleton()
                .Use<WebhookEventRegistry>();
            For<IBuildWebhookEvents>().Use<WebhookEventBuilder>();
            For<IWebhookSubscriptionService>().Use<WebhookSubscriptionService>();
            For<IProvideEnabledWebhookAssetTypes>()
                .Singleton()
                .Use<EnabledWebhookAssetTypesProvider>();
            For<IWebhookStatusRegistry>().Use<WebhookStatusRegistry>();
        }

    }
}
