/*
 * On construction, adds a HAL JSON formatter with camel-case property names to Web API's
 * formatters. It also subscribes HandleMessageSent to MessageSent events, so each sent message
 * triggers the Slack posts.
 */
using System.Web.Http;
using Newtonsoft.Json.Serialization;
using ElviRa.Contract.Domain.Events;
using ElviRa.Infrastructure.Composition;
using ElviRa.Infrastructure.Messaging;
using WebApi.Hal;
using ElviRa.Module.SlackIntegration.Handlers;

namespace ElviRa.Module.SlackIntegration
{
    public class SlackIntegrationModule: IModule
    {
        public SlackIntegrationModule(ISubscribeToInternalMessages subscriber)
        {
            GlobalConfiguration.Configuration.Formatters.Add(
                new JsonHalMediaTypeFormatter {SerializerSettings = {ContractResolver = new CamelCasePropertyNamesContractResolver()}});
            subscriber.Subscribe<MessageSent>(typeof(HandleMessageSent));
        }
    }
}
