/*
 * Lets a SignalR connection join or leave the group for a job id, so it receives that job's
 * progress messages.
 */
using Microsoft.AspNet.SignalR;
using System.Threading.Tasks;

namespace ElviRa.Web.Api.Bulk.Hubs {
    public class BulkApiHub : Hub<ICallBulkApiClients> {
        public Task SubscribeToJob(string jobId) {
            return Groups.Add(Context.ConnectionId, jobId);
        }

        public Task UnSubscribeFromJob(string jobId) {
            return Groups.Remove(Context.ConnectionId, jobId);
        }
    }
}
