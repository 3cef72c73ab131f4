/*
 * Tracks live realtime connections in two in-memory maps, one by scope and one by connection id,
 * and every method locks the instance so both maps change together. Registering first clears any
 * earlier entry for the same id. It then appends the connection to its scope's context, or creates
 * a context whose event types come from that first connection. Deregistering drops the connection
 * and removes the scope once it has none left. Readers get copies built under the lock.
 */
using System.Collections.Generic;
using System.Linq;

using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime
{
    public class AssetEventHandlerRegistry : IAssetEventHandlerRegistry
    {
        /// <summary>
        /// A scope's EventTypes are set only when its context is created, so later connections to
        /// the same scope do not change them.
        /// </summary>
        private readonly IDictionary<string, AssetUpdateContext> _scopeContexts = new Dictionary<string, AssetUpdateContext>();
        /// <summary>
        /// Lets deregistration find a connection's scope from the id alone.
        /// </summary>
        private readonly Dictionary<string, AssetUpdateConnection> _assetEventConnections = new Dictionary<string, AssetUpdateConnection>();

        public void DeregisterEventConnection(string connectionId)
        {
            // Monitor locks are reentrant, so RegisterEventConnection can call this method while
            // it already holds the same lock.
            lock (this)
            {
                if (_assetEventConnections.ContainsKey(connectionId))
                {
                    var assetEventConnection = _assetEventConnections[connectionId];
                    string scopeId = assetEventConnection.ScopeId;
                    _scopeContexts[scopeId].EventConnections = _scopeContexts[scopeId].EventConnections.Where(member => member.Id != connectionId).ToList();
                    // Removing an empty scope makes GetRealtimeEventContext return null for it,
                    // and the next registration starts a fresh context.
                    if (_scopeContexts[scopeId].EventConnections.Count() == 0)
                    {
                        _scopeContexts.Remove(scopeId);
                    }
                    _assetEventConnections.Remove(connectionId);
                }
            }
        }

        public AssetUpdateContext GetRealtimeEventContext(string scopeId)
        {
            lock (this)
            {
                AssetUpdateContext eventTypeAndMemberList;
                _scopeContexts.TryGetValue(scopeId, out eventTypeAndMemberList);
                return eventTypeAndMemberList != null ? new AssetUpdateContext(_scopeContexts[scopeId]) : null;
            }
        }

        public IEnumerable<AssetUpdateContext> GetRealtimeEventContexts()
        {
            lock (this)
            {
                return _scopeContexts.Values.Select(eventTypeAndMemberList => new AssetUpdateContext(eventTypeAndMemberList)).ToList();
            }
        }

        public void RegisterEventConnection(AssetUpdateConnection eventConnection)
        {
            lock (this)
            {
                // Clearing any earlier registration first moves a reconnecting id to its new scope
                // and keeps the Add below from throwing on a duplicate key.
                DeregisterEventConnection(eventConnection.Id);
                if (_scopeContexts.ContainsKey(eventConnection.ScopeId))
                {
                    bool hasConnection = _scopeContexts[eventConnection.ScopeId].EventConnections.Any(connection => connection.Id == eventConnection.Id);
                    if (!hasConnection)
                    {
                        _scopeContexts[eventConnection.ScopeId].EventConnections.Add(eventConnection);
                    }
                }
                else if (!_scopeContexts.ContainsKey(eventConnection.ScopeId))
                {
                    AssetUpdateContext assetUpdateContext = new AssetUpdateContext()
                    {
                        EventConnections = new List<AssetUpdateConnection>() { eventConnection },
                        EventTypes = eventConnection.EventTypes,
                    };
                    _scopeContexts.Add(eventConnection.ScopeId, assetUpdateContext);
                }
                _assetEventConnections.Add(eventConnection.Id, eventConnection);
            }
        }
    }
}
