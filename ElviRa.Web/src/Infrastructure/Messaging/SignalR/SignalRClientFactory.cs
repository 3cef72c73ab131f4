/*
 * Returns a typed SignalR client proxy for the connection named in the current request's
 * SignalRConnectionId header. It returns null when that header is missing or empty. The proxy is
 * taken from the hub context of the empty SignalRHub class.
 */
using System.Web;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace ElviRa.Web.Infrastructure.Messaging.SignalR
{
    public static class SignalRClientFactory
    {
        internal class SignalRHub : Hub
        {
        }

        private static readonly string SIGNALR_HEADER = "SignalRConnectionId";

        public static T GetClient<T>() where T : class
        {
            if (string.IsNullOrEmpty(HttpContext.Current.Request.Headers[SIGNALR_HEADER]))
            {
                return null;
            }

            var connectionId = HttpContext.Current.Request.Headers[SIGNALR_HEADER];

            var hubContext = GlobalHost.ConnectionManager.GetHubContext<SignalRHub, T>();

            var client = hubContext.Clients.Client(connectionId);

            return client;
        }
    }
}
