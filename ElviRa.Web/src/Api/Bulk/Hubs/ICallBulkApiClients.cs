/*
 * Declares an asynchronous client call that adds a job command-completed message to a page as
 * progress status.
 */
using System.Threading.Tasks;
using ElviRa.AssetRepository.Events;

namespace ElviRa.Web.Api.Bulk.Hubs;

public interface ICallBulkApiClients
{
    Task AddProgressStatusToPage(AssetRepositoryJobCommandCompleted message);
}
