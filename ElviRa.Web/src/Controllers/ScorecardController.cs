/*
 * Renders the shared "Scorecard" view for a room and fills ViewData with display settings. Index
 * takes its count mode from user settings and fixes kanban off. ForTeamRoom instead queries the
 * room asset for its kanban and by-count attributes. ScorecardPanel gives a panel view the Index
 * URL for the room named in its context. In the two Scorecard actions, weekend and theme settings
 * come from user settings.
 */
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Controllers
{
    public class ScorecardController : IceNineController
    {
        private readonly IUrlHelper _urlHelper;
        private readonly IUserSettingsService _userSettings;
        private readonly IDataRetriever _retriever;
        private readonly IMetaModel _metaModel;

        public ScorecardController(IUrlHelper urlHelper, IUserSettingsService userSettings, IDataRetriever retriever, IMetaModel metaModel)
        {
            _urlHelper = urlHelper;
            _userSettings = userSettings;
            _retriever = retriever;
            _metaModel = metaModel;
        }

        [EstablishRoomContext]
        public ActionResult Index(string oid, bool noTransitions = false)
        {
            ViewData["byCount"] = _userSettings.ByCount;
            ViewData["isKanban"] = false;
            ViewData["noTransitions"] = noTransitions;
            ViewData["showWeekends"] = _userSettings.ShowWeekends; // shortcut to avoid deferring it to client round-trip
            ViewData["theme"] = _userSettings.Theme;

            return View("Scorecard");
        }

        [EstablishRoomContext]
        public ActionResult ForTeamRoom(string oid)
        {
            // Builds a query on the room oid for just the two attributes the view needs, then
            // retrieves the single asset it names.
            var q = new Query2(Oid.FromToken(oid, _metaModel));
            q.Select("IsKanban");
            q.Select("ShowReportByWorkItemCount");
            var room = _retriever.Retrieve(q).GetOnlyAsset();

            // Attribute values are passed to the view as returned by the asset, without
            // conversion.
            ViewData["isKanban"] = room.GetAttributeValue("IsKanban");
            ViewData["byCount"] = room.GetAttributeValue("ShowReportByWorkItemCount");
            // Transitions are always shown for a team room, unlike Index where the caller can turn
            // them off.
            ViewData["noTransitions"] = false;
            ViewData["showWeekends"] = _userSettings.ShowWeekends; // shortcut to avoid deferring it to client round-trip
            ViewData["theme"] = _userSettings.Theme;

            return View("Scorecard");
        }

        [HttpGet]
        [EstablishRoomContext]
        public ViewResult ScorecardPanel(ScorecardContext context)
        {
            ViewData["url"] = PlanningRoomDashboardUrl(context);

            return View();
        }

        private string PlanningRoomDashboardUrl(ScorecardContext context)
        {
            // Points at Index with the context's roomOid as the oid route value, so the panel
            // leads to the scorecard for that room.
            var result = _urlHelper.Action("Index", "Scorecard", new { oid = context.roomOid });

            return result;
        }

        /// <summary>
        /// Filled by model binding from request values; only roomOid is read in this controller.
        /// </summary>
        public class ScorecardContext
        {
            public string id { get; set; }
            public string roomOid { get; set; }
            public string project { get; set; }
            public string schedule { get; set; }
            public string program { get; set; }
            public int admin { get; set; }
        }
    }
}
