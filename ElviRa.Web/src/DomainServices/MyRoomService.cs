/*
 * Builds the configuration for the My Room page. It holds an ordered list of panels, each with an
 * id, a localized title and a URL, plus the panel to show first and the URL that stores the chosen
 * panel. The active panel id is kept in the user profile under 'myRoomActivePanel', and an id that
 * matches no panel falls back to the first one.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Config;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;


namespace ElviRa.Web.DomainServices {
	public class MyRoomService : IMyRoomService {
		private readonly ILocalizer _localizer;
		private readonly IUrlHelper _urlHelper;
		protected readonly UserProfile _userProfile;
		private readonly IContextManager _contextManager;

		public MyRoomService(ILocalizer localizer, IUrlHelper urlHelper, UserProfile userProfile, IContextManager contextManager) {
			_localizer = localizer;
			_urlHelper = urlHelper;
			_userProfile = userProfile;
			_contextManager = contextManager;
		}

		/// <summary>
		/// panels[0] always exists, because GetPanels always adds at least the summary and
		/// dashboard panels.
		/// </summary>
		public object GetMyRoomConfig() {
			var panels = GetPanels();
			return new {
				panels,
				activePanel = panels.Any(panel => panel.Id == ActivePanel) ? ActivePanel : panels[0].Id,
				storeUrl = _urlHelper.Action("SetActivePanel", "MyRoom")
			};
		}

		/// <summary>
		/// The id is stored without any check; GetMyRoomConfig later ignores ids that match no
		/// panel.
		/// </summary>
		public void SetActivePanel(string panelId) { ActivePanel = panelId; }

		private string ActivePanel {
			get { return _userProfile["myRoomActivePanel"].Value; }
			set { _userProfile["myRoomActivePanel"].Value = value; }
		}

		private List<MyRoomPanelConfig> GetPanels() {
			var panels = new List<MyRoomPanelConfig>();

			// With no active timeboxes, the summary panel renders the MyHomeInvalidContext gadget
			// instead of the dashboard gadget.
			var summaryPanelUrl = _contextManager.ActiveTimeboxes.Count > 0
				? _urlHelper.Action("RenderGadget", "GadgetView", new { gadgetPath = "//Widgets/Containers/MyHome/Dashboard/Split/Gadget" })
				: _urlHelper.Action("RenderGadgetByType", "GadgetView", new { gadgetType = "MyHomeInvalidContext" });
			panels.Add(new MyRoomPanelConfig("MyHomeSummary", _localizer.Resolve("Menu'MyHome'Dashboard'Dashboard"), summaryPanelUrl));

			var scorecardPanelUrl = _urlHelper.Action("RenderMyDashboardPanel", "MyRoom", new { type = "MyRoomPage" });
			panels.Add(new MyRoomPanelConfig("MyDashboard", _localizer.Resolve("Menu'MyHome'Report'Scorecard"), scorecardPanelUrl));

			// The timesheet panel is added only when effort tracking is enabled globally.
			if (Global.EffortTracking) {
				panels.Add(new MyRoomPanelConfig("Timesheet", _localizer.Resolve("Menu'MyHome'Timesheet"),
					_urlHelper.Action("RenderPanel", "MyRoom", new { controllerName = "Timesheet", actionName = "Index" })));
			}

			panels.Add(new MyRoomPanelConfig("Inbox", _localizer.Resolve("Menu'MyHome'Subscriptions'Inbox"),
				_urlHelper.Action("RenderPanel", "MyRoom", new { controllerName = "MyHome", actionName = "Page" })));

			panels.Add(new MyRoomPanelConfig("Subscriptions", _localizer.Resolve("Menu'MyHome'Subscriptions'Subscriptions"),
				_urlHelper.Action("RenderPanel", "MyRoom", new { controllerName = "Home", actionName = "Subscriptions" })));

			panels.Add(new MyRoomPanelConfig("MyFilters", _localizer.Resolve("Menu'MyHome'Filters'Filters"),
				_urlHelper.Action("RenderGadget", "GadgetView", new { gadgetPath = "//Widgets/Lists/MyHomeFiltersList/Gadget"})));

			return panels;
		}
	}

	/// <summary>
	/// Immutable id, title and URL of one My Room panel.
	/// </summary>
	public class MyRoomPanelConfig {
		public MyRoomPanelConfig(string id, string title, string url) {
			Id = id;
			Title = title;
			Url = url;
		}

		public string Id { get; }
		public string Title { get; }
		public string Url { get; }
	}
}
