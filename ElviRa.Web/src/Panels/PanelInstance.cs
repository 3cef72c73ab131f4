/*
 * Ties a panel instance id and type key to its settings inside a room.
 */
using System;

namespace ElviRa.Web.Panels {
	public class PanelInstance {
		public Guid Id { get; set; }
		public string Type { get; set; }
		public PanelConfig PanelConfig { get; set; }
	}
}
