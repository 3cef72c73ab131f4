/*
 * Holds the event types and asset event connections for realtime delivery, each connection
 * carrying an id, scope id, event types and a handler callback.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime {
	public class RealtimeEventContext {
		public IEnumerable<EventType> EventTypes { get; set; }
		public List<AssetEventConnection> EventConnections { get; set; }

		/// <summary>
		/// Both collections are copied into new lists, so changing membership on the copy leaves
		/// the source unchanged, while the elements stay shared.
		/// </summary>
		public RealtimeEventContext(RealtimeEventContext realtimeEventContext) {
			EventTypes = new List<EventType>(realtimeEventContext.EventTypes);
			EventConnections = new List<AssetEventConnection>(realtimeEventContext.EventConnections);
		}

		public RealtimeEventContext() {}
	}

	public class AssetEventConnection {
		public string Id { get; set; }
		public string ScopeId { get; set; }
		public IEnumerable<EventType> EventTypes { get; set; }
		public Action<AssetEvent> HandleEvent;
	}
}
