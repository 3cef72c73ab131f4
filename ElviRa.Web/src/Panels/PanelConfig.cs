/*
 * Saved settings of one panel instance. FilterBag starts as an empty dictionary, and a null
 * Perspective means the panel follows the room's perspective, as UseRoomPerspective reports.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels {
	public class PanelConfig {
		public PanelConfig() {			
			FilterBag = new Dictionary<string, string>();
		}

		public bool UseRoomPerspective {
			get {
				return Perspective == null;
			}
		}

		public bool CanConfigure { get; set; }
		public string Title { get; set; }
		public string Id { get; set; }
		public Perspective Perspective { get; set; }
		public string Name { get; set; }
		public string Type { get; set; }
		public string Description { get; set; }
		public string Url { get; set; }
		public bool isSingleLevel { get; set; }
		public IDictionary<string, string> FilterBag { get; set; }
	}
}
