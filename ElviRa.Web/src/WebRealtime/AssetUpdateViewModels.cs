/*
 * Plain holders for realtime state: a connection carries its id, scope, event types and delivery
 * callback, and a context groups one scope's connections with its event types.
 */
using System.Collections.Generic;
using System.Web;
using System;

using ElviRa.Data;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime
{
	public class AssetUpdateConnection
	{
		public string Id { get; set; }
		public string ScopeId { get; set; }
        public IEnumerable<EventType> EventTypes { get; set; }
		public Action<AssetEvent> HandleEvent;
	}

	public class AssetUpdateContext {
		public IEnumerable<EventType> EventTypes { get; set; }
        public List<AssetUpdateConnection> EventConnections { get; set; }

		/// <summary>
		/// Copies both lists so callers can iterate without the registry lock; the connection
		/// objects stay shared, and a null EventTypes becomes an empty list.
		/// </summary>
		public AssetUpdateContext(AssetUpdateContext assetUpdateContext)
		{
            EventTypes = new List<EventType>(assetUpdateContext.EventTypes ?? new List<EventType>());
            EventConnections = new List<AssetUpdateConnection>(assetUpdateContext.EventConnections);
        }

		public AssetUpdateContext()
		{
		}
	}
}
