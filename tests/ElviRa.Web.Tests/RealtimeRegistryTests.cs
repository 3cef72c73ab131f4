using ElviRa.Web.WebRealtime;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The realtime registry's per-scope contexts, as the event publisher reads them.</summary>
	public class RealtimeRegistryTests {
		// A client that asked for no event types leaves its scope with none, not one that throws.
		[Fact]
		public void ScopeRegisteredWithoutEventTypesHasNone() {
			var registry = new AssetEventHandlerRegistry();
			registry.RegisterEventConnection(new AssetUpdateConnection { Id = "c1", ScopeId = "Scope:1001" });
			Assert.Empty(registry.GetRealtimeEventContext("Scope:1001").EventTypes);
		}
	}
}
