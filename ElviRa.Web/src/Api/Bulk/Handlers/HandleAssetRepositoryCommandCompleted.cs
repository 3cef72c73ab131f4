/*
 * Forwards each completed repository command to the asset API hub, which adds it to the page as a
 * progress status. When the hub is null, the message is dropped without error.
 */
using System.Web;
using ElviRa.AssetRepository.Events;
using ElviRa.Infrastructure.Messaging;
using ElviRa.Web.Api.Bulk.Hubs;

namespace ElviRa.Web.Api.Bulk.Handlers {
    public class HandleAssetRepositoryCommandCompleted : IHandleMessage<AssetRepositoryCommandCompleted> {
        private IAssetApiHub _assetApiHub;

        public HandleAssetRepositoryCommandCompleted(IAssetApiHub assetApiHub) {
            _assetApiHub = assetApiHub;
        }

        public void Handle(AssetRepositoryCommandCompleted message) {
            if (_assetApiHub == null) return;
            _assetApiHub.AddProgressStatusToPage(message);
        }
    }
}
