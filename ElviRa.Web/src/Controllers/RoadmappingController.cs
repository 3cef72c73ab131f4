/*
 * Backs the roadmap board and the team forecast pages. The page actions only render a view with
 * the URL that the client should call to fetch epics. Most other actions are JSON endpoints the
 * board calls afterwards to refresh data, rank and date epics, manage saved views and publish
 * snapshots. Nearly every action is decorated to set up room and filter context from the panel id
 * before it runs. All roadmap state lives behind the roadmapping and milestone services; the
 * controller mainly shapes their results into JSON payloads.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Model;
using ElviRa.Web.DomainServices.Milestones;
using ElviRa.Web.DomainServices.Roadmapping;
using ElviRa.Web.DomainServices.Scopes;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using Newtonsoft.Json.Linq;
using ElviRa.Web.Config;

namespace ElviRa.Web.Controllers
{
    public class RoadmappingController : IceNineController
    {
        private readonly IRoadmappingService _roadmappingService;
        private readonly IMilestoneService _milestoneService;
        private readonly IContextManager _contextManager;
        private readonly IScriptSite _scriptSite;
        private readonly IJsonSerializer _jsonSerializer;

        public RoadmappingController(IRoadmappingService roadmappingService, IScriptSite scriptSite, IJsonSerializer jsonSerializer, IMilestoneService milestoneService,
            IContextManager contextManager)
        {
            _roadmappingService = roadmappingService;
            _scriptSite = scriptSite;
            _jsonSerializer = jsonSerializer;
            _milestoneService = milestoneService;
            _contextManager = contextManager;
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]

        public ActionResult Index(string panelId)
        {
            // Index and PlanningRoomPanel render the same bootstrap, and each establishes room and
            // filter context first.
            return GetRoadmapBootstrap(panelId);
        }

        public ActionResult LegacySunset()
        {
            return View();
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult PlanningRoomPanel(string panelId)
        {
            return GetRoadmapBootstrap(panelId);
        }

        /// <summary>
        /// Reads the service's URL map for the panel and passes only the epic-retrieval entry to
        /// the view, along with the panel id. The client uses these to load board data through the
        /// refresh endpoints.
        /// </summary>
        private ActionResult GetRoadmapBootstrap(string panelId)
        {
            var urls = _roadmappingService.GetUrls(panelId);
            string fetchUrl = urls["roadmapping/board/retrieve/epics"];
            ViewData["fetchUrl"] = fetchUrl;
            ViewData["panelId"] = panelId;
            return View();
        }

        public ActionResult TeamForecast()
        {
            return GetTeamForecastBootstrap();
        }

        /// <summary>
        /// Builds the same kind of bootstrap as the roadmap page, but from the team-forecast URL
        /// map and without a panel id.
        /// </summary>
        private ActionResult GetTeamForecastBootstrap()
        {
            var urls = _roadmappingService.GetUrlsForTeamForecast();
            string fetchUrl = urls["roadmapping/board/retrieve/epics"];
            ViewData["fetchUrl"] = fetchUrl;
            return View();
        }

        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult RefreshTeamForecastData()
        {
            return new JsonNetResult(_roadmappingService.GetTeamForecastData(), JsonSerializerStyle.MvcStyle);
        }

        public ActionResult AddEpicButton()
        {
            // Registers the menu-items script with the script site so the button's view can depend
            // on it being loaded.
            _scriptSite.Uses("V1.MenuItems");
            ViewData["addEpicLink"] = _roadmappingService.GetAddEpicButton();
            return View();
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        
        public ActionResult ScopeDates(List<ScopeDatesModel> updates)
        {
            // Sends every date change in the posted list in one service call. The response has no
            // body, so the client gets only the status.
            _roadmappingService.UpdateScopeDates(updates);
            return new EmptyResult();
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult RefreshRoadmapData(string panelId)
        {
            return new JsonNetResult(_roadmappingService.GetRoadmapData(panelId), JsonSerializerStyle.MvcStyle);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult RefreshTimelineGraphData()
        {
            return new JsonNetResult(_roadmappingService.GetTimelineGraphData(), JsonSerializerStyle.MvcStyle);
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonResult UpdateRank(string draggedOidToken, string targetOidToken, string placement)
        {
            // Placement is passed through unchanged to the service, which ranks the dragged item
            // relative to the target. The empty JSON object only signals success.
            _roadmappingService.UpdateRank(draggedOidToken, targetOidToken, placement);
            return Json(new {});
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        [EnsureNamedFeatureAuthorized("Publishing")]
        public JsonNetResult UpdatePublishedRoadmap(string guid, string name, string roadmapping, string roadmapOid, string panelId)
        {
            // Publishing starts from fresh server data for the panel and overlays the client's
            // view state on it. Arrays from the client replace the server's arrays wholesale, and
            // null properties in the client JSON are skipped, so the server values remain. For
            // example, server {"title":"A","epics":[1,2]} merged with client
            // {"title":null,"epics":[3]} gives {"title":"A","epics":[3]}.
            JObject syncedRoadmap = JObject.FromObject(_roadmappingService.GetRoadmapData(panelId));
            JObject viewRoadmap = JObject.Parse(roadmapping);
            syncedRoadmap.Merge(viewRoadmap, new JsonMergeSettings
                                                  {
                                                      MergeArrayHandling = MergeArrayHandling.Replace,
                                                      MergeNullValueHandling = MergeNullValueHandling.Ignore
                                                  });

            // new Guid throws on a missing or malformed guid string, before the service is called.
            var roadmapPublication = _roadmappingService.UpdatePublishedRoadmap(new Guid(guid), name, syncedRoadmap.ToString(), roadmapOid);

            // The returned link is absolute: it uses the current request's scheme and points at
            // the Published controller's Index action, keyed by the publication's guid. The
            // publication item is returned too, so the client can update its list.
            return new JsonNetResult(new { url = Url.Action("Index", "Published", new { uniqueId = roadmapPublication.Id.Guid }, HttpContext.Request.Url.Scheme), item = roadmapPublication.Item }, JsonSerializerStyle.MvcStyle);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        [EnsureNamedFeatureAuthorized("Publishing")]
        public JsonNetResult Publish(string name, string roadmapping, string roadmapOid, string panelId)
        {
            // Same merge as UpdatePublishedRoadmap; the only difference is that this saves a new
            // publication instead of updating one identified by a guid.
            JObject syncedRoadmap = JObject.FromObject(_roadmappingService.GetRoadmapData(panelId));
            JObject viewRoadmap = JObject.Parse(roadmapping);
            syncedRoadmap.Merge(viewRoadmap, new JsonMergeSettings
                                                  {
                                                      MergeArrayHandling = MergeArrayHandling.Replace,
                                                      MergeNullValueHandling = MergeNullValueHandling.Ignore
                                                  });

            var roadmapPublication = _roadmappingService.SavePublishedRoadmap(name, syncedRoadmap.ToString(), roadmapOid);
            
            return new JsonNetResult(new { url = Url.Action("Index", "Published", new { uniqueId = roadmapPublication.Id.Guid }, HttpContext.Request.Url.Scheme), item = roadmapPublication.Item }, JsonSerializerStyle.MvcStyle);
        }

        [EnsureNamedFeatureAuthorized("Publishing")]
        public EmptyResult RemovePublishedRoadmaps(List<string> publishedItems)
        {
            // Accepts a list of published-item identifiers and removes them in a single service
            // call.
            _roadmappingService.RemovePublishedRoadmaps(publishedItems);
            return new EmptyResult();
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult ConfigPopoverFilterPanel(string panelId)
        {
            return new JsonNetResult(_roadmappingService.GetBucketConfiguration(), JsonSerializerStyle.MvcStyle);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult ResetFilters(string panelId)
        {
            // Resetting filters is the same as reapplying the saved view, so both return the same
            // payload.
            return ApplySavedView(panelId);
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult SaveView(string panelId, string name)
        {
            // The reply nests the view name and its new token under a property called name. It
            // uses the serializer's default style, not the MVC style.
            return new JsonNetResult(new { name = new { name, token = _roadmappingService.SaveView(panelId, name).Token } });
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult UpdateView(string panelId, string name)
        {
            return new JsonNetResult(new { name = new { name, token = _roadmappingService.UpdateView(panelId, name).Token } });
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult DeleteView(string panelId)
        {
            _roadmappingService.DeleteView(panelId);

            // After deletion the response reports savedView as false and sends the bucket
            // configuration read from the service afterwards.
            return new JsonNetResult(
                new { bucketConfiguration = _roadmappingService.GetBucketConfiguration(), savedView = false },
                JsonSerializerStyle.MvcStyle);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult ApplySavedView(string panelId)
        {
            // The reads below come after the apply call, so the returned configuration, saved-view
            // flag, roadmap view and published items reflect whatever state it left.
            _roadmappingService.ApplySavedView(panelId);

            return new JsonNetResult(new
                                         {
                                             bucketConfiguration = _roadmappingService.GetBucketConfiguration(),
                                             savedView = _roadmappingService.IsSavedViewApplied(),
                                             roadmap = _roadmappingService.GetNamedRoadmapView(),
                                             publishedItems = _roadmappingService.GetPublishedItems()
                                         }, JsonSerializerStyle.MvcStyle);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult AddInlineEpic(string panelId, string name, DateTime beginDate, DateTime endDate, string groupByValue, bool isTeamForecastView)
        {
            var epic = _roadmappingService.AddInlineEpic(panelId, name, beginDate, endDate, groupByValue, isTeamForecastView);

            return new JsonNetResult(epic, JsonSerializerStyle.MvcStyle);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonNetResult AddInlineMilestone(string panelId, string name, DateTime endDate, string type = null)
        {
            // The milestone is created against the primary scope from the context manager; panelId
            // is not passed to the milestone service.
            var milestone = _milestoneService.AddInlineMilestone(name, endDate, _contextManager.PrimaryScopeContextToken, type);

            return new JsonNetResult(milestone, JsonSerializerStyle.MvcStyle);
        }
    }
}
