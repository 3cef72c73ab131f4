/*
 * Planning-room layout: which panel types a room offers, which instances are installed, and in
 * what order. The full constructor starts from the base defaults and replaces them with the
 * persisted instances whose type is still offered. It then loads each instance's PanelConfig and
 * reorders by the persisted PanelOrder when one exists. InstallPanel, UninstallPanel and
 * UpdateOrder then edit InstalledPanels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using static ElviRa.Web.DomainServices.PlanningRoomService;
using ElviRa.Web.Models;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Panels {
	public class PlanningRoomConfig : RoomConfiguration {
		public PlanningRoomConfig(PersistedRoomConfiguration roomConfiguration, PlanningRoomDTO room, IConfigRepository config) : base(new Perspective(room)) {
			InstalledPanels = roomConfiguration.InstalledPanels;
			var availablePanelTypes = AvailablePanels().Select(p => p.Type).ToList();
			// Drops persisted instances of types no longer offered, e.g. request panels once the
			// Request asset type is hidden.
			InstalledPanels = InstalledPanels.Where(p => availablePanelTypes.Contains(p.Type)).ToList();
			// Settings are loaded by instance id, and a missing entry leaves the panel
			// unconfigured.
			InstalledPanels.ForEach(instance => instance.PanelConfig = config.RetrieveGlobal<PanelConfig>("PanelConfig", instance.Id.ToString()) ?? new NullPanelConfig());
			// Without a stored order the persisted sequence stands, and PanelOrder keeps the empty
			// array from the base constructor.
			if(roomConfiguration.PanelOrder == null) {
				return;
			}
			PanelOrder = roomConfiguration.PanelOrder;
			UpdateOrder(roomConfiguration.PanelOrder);
		}

		public PlanningRoomConfig(Perspective perspective) : base(perspective) { }

		public PlanningRoomConfig(PlanningRoomDTO planningRoomDto) : base(new Perspective(planningRoomDto)) { }

		public override List<IPanelType> AvailablePanels() {
			var result = new List<IPanelType> {
                new EpicTreePanel(Perspective),
                new EpicBoardPanel(Perspective),
                new RoadmappingPanel(Perspective),
				new ConversationPanel(Perspective),
				new AnalyticsPanel(Perspective),
                new ScorecardPanel(Perspective),
				new WebPanel(Perspective),
				new DependencyBoardPanel(Perspective),
				new IssuesPanel(Perspective),
				new ReleasePlanningPanel(Perspective)
			};
			// The two request panels are offered only while the Request asset type is visible.
			if(VisibilityExtensions.IsAssetTypeVisible("Request")) {
				result.Add(new RequestsPanel(Perspective));
				result.Add(new RequestBoardPanel(Perspective));
			}
			return result.Where(p => p.IsAvailable).ToList();
		}

		internal PanelInstance InstallPanel(string panelType) {
			var installedPanel = new PanelInstance {
				Type = panelType,
				Id = Guid.NewGuid(),
				PanelConfig = new NullPanelConfig()
			};
			// The new instance starts unconfigured and is appended after all existing ones.
			InstalledPanels.Add(installedPanel);
			return installedPanel;
		}

		internal Guid UninstallPanel(Guid panelId) {
			// Single throws if the id is absent or appears more than once.
			var installedPanelInstance = InstalledPanels.Single(x => x.Id == panelId);
			InstalledPanels.Remove(installedPanelInstance);
			return installedPanelInstance.Id;
		}

		protected override List<PanelInstance> DefaultInstalledPanels() {
			var panels = new List<IPanelType> {
                new ScorecardPanel(Perspective),
                new EpicTreePanel(Perspective),
                new EpicBoardPanel(Perspective)
			};

			// These defaults carry no PanelConfig; the base constructor calls this before any
			// derived constructor body runs.
			return panels.Where(p => p.IsAvailable).Select(p => new PanelInstance {Id = Guid.NewGuid(), Type = p.Type}).ToList();
		}

		internal void UpdateOrder(string[] orders) {
			PanelOrder = orders;
			var newOrder = new List<PanelInstance>();
			var remainder = new List<PanelInstance>(InstalledPanels);
			// Listed ids come first in the given order, unknown ids are skipped, and unlisted
			// instances follow in their old order: installed [A, B, C] with orders [C, A] becomes
			// [C, A, B]. A string that is not a Guid can throw FormatException.
			orders.ToList().ForEach(panelId => {
				var found = InstalledPanels.FirstOrDefault(instance => instance.Id == Guid.Parse(panelId));
				if(found != null) {
					newOrder.Add(found);
				}
			});
			remainder.RemoveAll(newOrder.Contains);
			newOrder.AddRange(remainder);
			InstalledPanels = newOrder;
		}

		public override ICollection<string> LimitlessPanels() {
			return new[] {PanelKeys.EpicBoard, PanelKeys.Roadmapping, PanelKeys.Web};
		}
	}
}
