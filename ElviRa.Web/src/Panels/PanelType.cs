/*
 * Base for planning-room panel types. A panel starts with a NullPanelConfig and an empty Id, and
 * it counts as configured only after SetConfiguration or RestoreConfiguration swaps in real
 * settings. Perspective, title and capability flags come from the current config plus overridable
 * members such as ConfigureLink, so subclasses mostly supply Name and Type.
 */
using System;
using static ElviRa.Web.DomainServices.PlanningRoomService;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Panels {
	public abstract class PanelType : IPanelType {

		private readonly Perspective _perspective;
		private PanelConfig _config = new NullPanelConfig();

		protected PanelType(Perspective perspective) {
			_perspective = perspective;
			Id = Guid.Empty;
		}
		public PanelConfig Config {
			get {
				return _config;
			}
		}
		public bool CanConfigure {
			get {
				return !string.IsNullOrWhiteSpace(ConfigureLink);
			}
		}
		public virtual string ConfigureLink {
			get {
				return string.Empty;
			}
		}

		public virtual Guid Id {
			get;

			private set;
		}

		public string GetDescription(ILocalizer localizer) {
			return localizer.Resolve("PlanningRoom'PanelDescription'Installed'" + Name);
		}

		public abstract string Type {
			get;
		}

		public abstract string Name {
			get;
		}

		public bool UseRoomPerspective {
			get {
				return _config.Perspective == null;
			}
		}

		public Perspective Perspective {
			get {
				return _config.Perspective ?? _perspective;
			}
		}

		public bool IsConfigured {
			get {
				return !(_config is NullPanelConfig);
			}
		}

		public virtual void SetConfiguration(PanelConfig panelConfig) {
			_config = panelConfig;
			// Reconfiguring keeps the id assigned on the first call.
			if(Id == Guid.Empty) {
				Id = Guid.NewGuid();
			}
		}

		public virtual void RestoreConfiguration(Guid panelId, PanelConfig panelConfig) {
			_config = panelConfig;
			// Takes the stored id as given, even Guid.Empty.
			Id = panelId;
		}

		public string GetDisplayTitle(ILocalizer localizer) {
			// A null title falls back to the localized name, e.g. Name "Scorecard" resolves the
			// key "PlanningRoom'Panel'Scorecard".
			return _config.Title ?? localizer.Resolve("PlanningRoom'Panel'" + Name);
		}

		public void ClearPerspective() {
			// This writes to the config object itself, so every holder of that PanelConfig loses
			// its perspective.
			_config.Perspective = null;
		}

		public bool CanConfigurePerspective {
			get {
				return !string.IsNullOrWhiteSpace(ConfigureLink) && Type != PanelKeys.Web;
			}
		}

		public bool CanConfigureSingleLevel {
			get {
				return !string.IsNullOrWhiteSpace(ConfigureLink) && Type == PanelKeys.EpicBoard;
			}
		}

		public virtual bool HasUrl {
			get {
				return false;
			}
		}

		public virtual bool HasEpicTypeFilter {
			get {
				return false;
			}
		}
		public virtual bool IsAvailable {
			get {
				return true;
			}
		}
	}
}
