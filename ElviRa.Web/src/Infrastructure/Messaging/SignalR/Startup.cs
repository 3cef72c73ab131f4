/*
 * Configures OWIN at startup, as named by the OwinStartup attribute: builds one JSON serializer
 * with a custom contract resolver, registers it globally for SignalR, then mounts the hubs under
 * /signalr.
 */
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json;
using Owin;

[assembly: Microsoft.Owin.OwinStartup(typeof(ElviRa.Web.Infrastructure.Messaging.SignalR.Startup))]

namespace ElviRa.Web.Infrastructure.Messaging.SignalR
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            // The serializer is registered with SignalR's resolver, so hub payloads use
            // SignalRContractResolver.
            var settings = new JsonSerializerSettings();
            settings.ContractResolver = new SignalRContractResolver();

            var serializer = JsonSerializer.Create(settings);

            // The factory returns the same serializer on every resolve, so all hub traffic shares
            // one set of settings.
            GlobalHost.DependencyResolver.Register(
                typeof(JsonSerializer),
                () => serializer
            );

            app.Map("/signalr", map =>
            {
                // CORS is allowed from any origin on /signalr only.
                map.UseCors(Microsoft.Owin.Cors.CorsOptions.AllowAll);
                var hubConfiguration = new HubConfiguration();
                // This lets hub errors send their exception details to clients.
                hubConfiguration.EnableDetailedErrors = true;

                map.RunSignalR(hubConfiguration);

            });
        }
    }
}
