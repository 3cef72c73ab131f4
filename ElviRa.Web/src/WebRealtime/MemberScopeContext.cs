/*
 * Serializable data holder pairing a member's email with scope and team ids and a list of event
 * types, under camelCase JSON names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.WebRealtime
{
	public class MemberScopeContext
	{
		[JsonProperty("email")]
		public string Email { get; set; }
		[JsonProperty("scopeId")]
		public string ScopeId { get; set; }
		[JsonProperty("teamId")]
		public string TeamId { get; set; }
		[JsonProperty("eventTypes")]
		public List<EventType> EventTypes { get; set; }
	}
}
