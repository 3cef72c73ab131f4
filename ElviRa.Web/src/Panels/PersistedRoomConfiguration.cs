/*
 * Stored form of a room; PanelOrder holds panel instance ids as strings, which PlanningRoomConfig
 * parses with Guid.Parse.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Panels {
	public class PersistedRoomConfiguration {
		public string Name { get; set; }
		public string Description { get; set; }
		public List<string> ConfiguredPanels { get; set; }
		public string[] PanelOrder { get; set; }
		public List<PanelInstance> InstalledPanels { get; set; }
		public bool UseDefaults { get; set; }
	}
}
