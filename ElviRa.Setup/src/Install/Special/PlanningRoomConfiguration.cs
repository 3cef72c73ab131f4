/*
 * JSON model of a planning room's configuration, used by EpicTimelinePanelConverter to read and
 * rewrite rows.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Setup.Install.Special
{
	/// <summary>
	/// Room Configuration model for Planning room
	/// </summary>
	class PlanningRoomConfiguration
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public List<string> ConfiguredPanels { get; set; }
		public string[] PanelOrder { get; set; }
		public List<PanelInstance> InstalledPanels { get; set; }
		public bool UseDefaults { get; set; }
	}

	class PanelInstance
	{
		public Guid Id { get; set; }
		public string Type { get; set; }
		public PanelConfig PanelConfig { get; set; }
	}

	class PanelConfig
	{
		public PanelConfig()
		{
			// FilterBag starts as an empty dictionary, so it is non-null when the JSON has no
			// FilterBag entry.
			FilterBag = new Dictionary<string, string>();
		}
		/// <summary>
		/// This property is computed from Perspective, and it is true when no perspective is set.
		/// Json.NET writes it out on serialization, but because it has no setter it is never read
		/// back.
		/// </summary>
		public bool UseRoomPerspective { get { return Perspective == null; } }
		public bool CanConfigure { get; set; }
		public string Title { get; set; }

		public string Id { get; set; }
		public Perspective Perspective { get; set; }
		public string Name { get; set; }
		public string Type { get; set; }
		public string Description { get; set; }
		public IDictionary<string, string> FilterBag { get; set; }
	}

	class Perspective
	{
		public string Project { get; set; }
		public string Program { get; set; }
		public string Schedule { get; set; }
	}
}
