/*
 * Pushes each completed job command to the SignalR clients in the group named by the message's
 * JobId. Those are the connections that called BulkApiHub.SubscribeToJob with that id.
 */
using Microsoft.AspNet.SignalR;
using ElviRa.AssetRepository.Events;
using ElviRa.Infrastructure.Messaging;
using ElviRa.Web.Api.Bulk.Hubs;

namespace ElviRa.Web.Api.Bulk.Handlers {
    public class HandleAssetRepositoryJobCommandCompleted : IHandleMessage<AssetRepositoryJobCommandCompleted> {
        public void Handle(AssetRepositoryJobCommandCompleted message) {
            var context = GlobalHost.ConnectionManager.GetHubContext<BulkApiHub, ICallBulkApiClients>();
            context.Clients.Group(message.JobId).AddProgressStatusToPage(message);
        }
    }
}
