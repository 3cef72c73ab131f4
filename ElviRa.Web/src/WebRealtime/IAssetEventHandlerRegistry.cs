/*
 * Tracks realtime connections and looks up the AssetUpdateContext for one scope id or for all
 * scopes.
 */
using System.Collections.Generic;

namespace ElviRa.Web.WebRealtime {
    public interface IAssetEventHandlerRegistry {
        AssetUpdateContext GetRealtimeEventContext(string scopeId);
        IEnumerable<AssetUpdateContext> GetRealtimeEventContexts();
        void RegisterEventConnection(AssetUpdateConnection eventConnection);
        /// <summary>
        /// Registration takes a whole connection, but deregistration needs only its id string.
        /// </summary>
        void DeregisterEventConnection(string connectionId);
    }
}
