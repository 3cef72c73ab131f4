/*
 * Declares one method that adds an AssetRepositoryCommandCompleted message to a page as progress
 * status.
 */
using ElviRa.AssetRepository.Events;

namespace ElviRa.Web.Api.Bulk.Handlers;

public interface IAssetApiHub
{
    void AddProgressStatusToPage(AssetRepositoryCommandCompleted message);
}
