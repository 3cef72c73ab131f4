/*
 * Builds the view models for a room's panel installation screen. It projects the room's installed
 * panel instances and available panel types into display objects with localized titles and
 * descriptions. It also works out, for each available type, whether another instance may be
 * installed.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Panels;
using ElviRa.Web.Util;
using System;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models
{
	public class PanelInstallationViewModel
	{
		public PanelInstallationViewModel(RoomConfiguration roomConfiguration, ILocalizer localizer)
		{
			// Both sequences are lazy LINQ queries, so RoomConfiguration.AvailablePanels() and the
			// view-model constructors run again each time a property is enumerated, not once here.
			InstalledPanels = roomConfiguration.InstalledPanels.Select(p =>
			{
				// Installed panels with no matching available type are left out of the
				// list.
				var panelType = roomConfiguration.AvailablePanels().FirstOrDefault(x => x.Type == p.Type);
				return panelType == null ? null : new InstalledPanelViewModel(p, panelType, localizer);
			}).Where(x => x != null);

			AvailablePanels = roomConfiguration.AvailablePanels().Select(x => new AvailablePanelViewModel(x, roomConfiguration, localizer));
		}

		/// <summary>
		/// Exposed as object sequences, which hold InstalledPanelViewModel and
		/// AvailablePanelViewModel items respectively.
		/// </summary>
		public IEnumerable<object> InstalledPanels { get; private set; }
		public IEnumerable<object> AvailablePanels { get; private set; }
	}

	public class AvailablePanelViewModel
	{
		public string Title { get; set; }
		public string Name { get; set; }
		public string Type { get; set; }
		public string Description { get; set; }
		public bool Unlimited { get; set; }
		public bool AlreadyInstalled { get; set; }
		public bool CanInstallAnother { get; set; }

		public AvailablePanelViewModel(IPanelType panelType, RoomConfiguration roomConfig, ILocalizer localizer)
		{
			Title = panelType.GetDisplayTitle(localizer);
			Name = panelType.Name;
			Type = panelType.Type;

			Description = panelType.GetDescription(localizer);
			// True when at least one installed instance has the same Type.
			AlreadyInstalled = roomConfig.InstalledPanels.Count(instance => instance.Type == panelType.Type) > 0;
			Unlimited = roomConfig.LimitlessPanels().Contains(panelType.Type);
			// A type marked limitless can always be added again; otherwise only when none is
			// installed, e.g. one installed and not limitless gives false.
			CanInstallAnother = Unlimited || !AlreadyInstalled;
		}

        public string PanelImage
        {
            // Name "Backlog" becomes "planningrooms/backlog-panel.png" before being passed to
            // ImagePath; the same rule is repeated in InstalledPanelViewModel.
            get { return PathHelpers.ImagePath("planningrooms/" + Name.ToLowerInvariant() + "-panel.png"); }
        }
	}

	public class InstalledPanelViewModel
	{
		public InstalledPanelViewModel(PanelInstance panel, IPanelType panelType, ILocalizer localizer)
		{
			Id = panel.Id.ToString();
			// The instance's own configured Title and Description override the type's localized
			// defaults only when non-null; an empty string still overrides.
			Title = panel.PanelConfig.Title ?? panelType.GetDisplayTitle(localizer);
			Name = panelType.Name;
			Type = panel.Type;
			Description = panel.PanelConfig.Description ?? panelType.GetDescription(localizer);
			CanConfigure = panelType.CanConfigure;
		    Perspective = panel.PanelConfig.Perspective;
		    UseRoomPerspective = panel.PanelConfig.UseRoomPerspective;
		}

	    public bool UseRoomPerspective { get; set; }

	    public Perspective Perspective { get; set; }

	    public string Type { get; set; }
		public bool CanConfigure { get; set; }
		public object AdditionalData { get; set; }
		public string Description { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public string Id { get; set; }

        public string PanelImage
        {
            get { return PathHelpers.ImagePath("planningrooms/" + Name.ToLowerInvariant() + "-panel.png"); }
        }
	}
}
