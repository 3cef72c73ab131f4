/*
 * Base for room layouts, in which subclasses list available panel types, default instances and
 * limitless types. The constructor sets Perspective first and then calls DefaultInstalledPanels,
 * so overrides can read Perspective but run before any derived constructor body. Name, Description
 * and Perspective are left out of JSON output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ElviRa.Web.Panels {
	public abstract class RoomConfiguration {
		public abstract List<IPanelType> AvailablePanels();
		protected abstract List<PanelInstance> DefaultInstalledPanels();
		public abstract ICollection<string> LimitlessPanels();

		protected RoomConfiguration(Models.Perspective perspective) {
			Perspective = perspective;
			InstalledPanels = DefaultInstalledPanels();
			PanelOrder = new string[] { };
		}

		[JsonIgnore]
		public string Name { get; set; }
		[JsonIgnore]
		public string Description { get; set; }
		[JsonIgnore]
		public Models.Perspective Perspective { get; private set; }

		internal PanelInstance GetPanel(Guid panelId) {
			// Returns null for an unknown id; duplicate ids make SingleOrDefault throw.
			return InstalledPanels.SingleOrDefault(x => x.Id == panelId);
		}

		public List<PanelInstance> InstalledPanels { get; protected set; }

		public bool HasNoPanelOrder {
			get {
				return PanelOrder == null || PanelOrder.Length == 0;
			}
		}

		public string[] PanelOrder { get; protected set; }
	}
}
