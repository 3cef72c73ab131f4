/*
 * Serves epic and project timeline pages, their timeline-and-graph partial, timeline data as JSON,
 * and publishing of timeline snapshots. The page actions read timeline data for an asset type from
 * the factory and fill ViewData with it. That data includes a link to GetTimeLine for that type
 * and panel, which the page then fetches. GetTimeLine and PublishThis both build a
 * TimelineViewModel by endowing a criteria object with a view model builder. PublishThis then
 * marks the model shared, adds the range and graph selection, saves it through the publication
 * service and returns its public URL. Published items can be listed in a modal and deleted.
 */
namespace ElviRa.Web.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;

    using ElviRa.Web.Config;
    using ElviRa.Web.DomainServices.Scopes;
    using ElviRa.Web.DomainServices.Timeline;
    using ElviRa.Web.Framework;
    using ElviRa.Web.ModelBuilders;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.ActionMenus;
    using ElviRa.Web.Util;
    using ElviRa.Web.Visibility;

    using ElviRa.ServiceLocator;

    public class TimelineController : IceNineController
    {
        private readonly ITimelineDataFactory _timelineDataFactory;
        private readonly IPublicationService _publishedService;
        private readonly IUrlResolver _resolver;
        private readonly IContextManager _contextManager;
        private readonly ILocalizer _localizer;
        private readonly IEndowObjects _endowmentService;
        private readonly IScopeService _scopeService;
        private readonly IJsonSerializer _jsonSerializer;

        public TimelineController(ITimelineDataFactory timelineDataFactory, IPublicationService sharedService,
                      IContextManager contextManager, ILocalizer localizer, IUrlResolver resolver, 
                      IEndowObjects endowmentService, IScopeService scopeService, IJsonSerializer jsonSerializer)
        {
            _timelineDataFactory = timelineDataFactory;
            _publishedService = sharedService;
            _localizer = localizer;
            _resolver = resolver;
            _endowmentService = endowmentService;
            _contextManager = contextManager;
            _scopeService = scopeService;
            _jsonSerializer = jsonSerializer;
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ViewResult EpicTimeline(string panelId)
        {
            // The add action opens the epic form in a lightbox through a contextmodal path.
            return GetEpicTimeline(panelId, "contextmodal:/Gadgets/ProductPlanning/EpicTimeline/AddEpicInLightbox");
        }

        private ViewResult GetEpicTimeline(string panelId, string addActionPath)
        {
            var timelineData = _timelineDataFactory.GetTimelineData("Epic");
            Helper.ToAssetType("Epic");
            var result = View();
            // The link targets GetTimeLine below, with the asset type fixed to Epic and the same
            // panel ID passed on.
            result.ViewData["timelineDataLink"] = _resolver.MvcAction("GetTimeLine", "Timeline", new { assetType = "Epic", panelId = panelId });
            result.ViewData["canPublish"] = VisibilityExtensions.IsFeatureVisible("Publishing");
            result.ViewData["existingConfig"] = timelineData.Config;
            // Only the epic page sets firstTimeView and addEpicLink; ProjectTimeline leaves both
            // out.
            result.ViewData["firstTimeView"] = timelineData.IsFirstTimeView();
            result.ViewData["filterGadgetPath"] = timelineData.FilterPanelGadgetPath;
            result.ViewData["configGadgetPath"] = timelineData.ConfigPanelGadgetPath;
            result.ViewData["panelId"] = panelId;
            // Editing is offered unless every item is read-only.
            result.ViewData["canEdit"] = !timelineData.AllItemsAreReadOnly;
            result.ViewData["addEpicLink"] = new StandaloneActionItemRenderer(new EpicAddAction(addActionPath), _localizer);
            return result;
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ViewResult ProjectTimeline(string panelId)
        {
            // Fills the same keys as GetEpicTimeline for asset type Scope, but without the
            // first-time flag or the add link.
            var timelineData = _timelineDataFactory.GetTimelineData("Scope");
            var result = View();
            result.ViewData["timelineDataLink"] = _resolver.MvcAction("GetTimeLine", "Timeline", new { assetType = "Scope", panelId = panelId });
            result.ViewData["canPublish"] = VisibilityExtensions.IsFeatureVisible("Publishing");
            result.ViewData["existingConfig"] = timelineData.Config;
            result.ViewData["filterGadgetPath"] = timelineData.FilterPanelGadgetPath;
            result.ViewData["configGadgetPath"] = timelineData.ConfigPanelGadgetPath;
            result.ViewData["canEdit"] = !timelineData.AllItemsAreReadOnly;
            result.ViewData["panelId"] = panelId;
            return result;
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public PartialViewResult TimelineAndGraph(string dataLink, string panelId, string graphSelection,
                                                  string templateName, string grouper, bool canEdit = false, string legendId = null)
        {
            var result = PartialView();
            result.ViewData["dataLink"] = dataLink;
            // Without a panel ID a new GUID is used, so each such render gets its own content ID.
            result.ViewData["contentId"] = panelId ?? Guid.NewGuid().ToString();
            result.ViewData["graphSelection"] = graphSelection;
            result.ViewData["templateName"] = templateName;
            result.ViewData["grouper"] = grouper;
            result.ViewData["canEdit"] = canEdit;
            result.ViewData["legendId"] = legendId;
            // The labels the client script needs are resolved in one batch and embedded in the
            // view as JSON.
            result.ViewData["localizations"] = _jsonSerializer.Serialize(_localizer.ResolveAll(new[] {
                "Roadmapping'Timeline'CenterOnToday",
                "Roadmapping'Timeline'ZoomIn",
                "Roadmapping'Timeline'ZoomOut",
                "Roadmapping'Timeline'MoveLeft",
                "Roadmapping'Timeline'MoveRight",
                "Roadmapping'ShowAll",
                "Roadmapping'Hide",
                "None",
                "Timeline'ChangeComment"
            }), JsonSerializerStyle.MvcStyle);
            return result;
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public JsonResult GetTimeLine(string assetType, string panelId, string superOidToken)
        {
            // Only the super OID token comes from the request into the criteria; assetType selects
            // what the builder produces.
            var criteria = new TimelineViewModelCriteria { SuperOidToken = superOidToken };
            var viewModel = _endowmentService.Endow(criteria).With<IBuildAViewModel<string, TimelineViewModel>>().Build(assetType);
            return Json(viewModel, JsonRequestBehavior.AllowGet);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        [EnsureNamedFeatureAuthorized("Publishing")]
        public string PublishThis(string assetType, string name, string start, string end, string graphDataSelection)
        {
            // Any asset type other than "Scope" is published as an epic timeline.
            var publicationType = PublicationType.EpicTimeline;
            if (assetType == "Scope")
            {
                publicationType = PublicationType.ProjectTimeline;
            }

            // Unlike GetTimeLine, no super OID token is set, so the published model is built from
            // empty criteria.
            var criteria = new TimelineViewModelCriteria();
            var viewModel = _endowmentService.Endow(criteria).With<IBuildAViewModel<string, TimelineViewModel>>().Build(assetType);
            viewModel.isShared = true;
            // range is an anonymous object holding the raw start and end strings, which are stored
            // unparsed.
            viewModel.range = new { start, end };
            viewModel.graphDataSelection = graphDataSelection;

            // The name is passed twice, filling both the name and the description; a timeline is
            // tied to no asset.
            var id = _publishedService.Save(viewModel, name, publicationType, name, null);
            // Returns an absolute URL using the current request's scheme, with the publication
            // identified by the GUID of the returned ID.
            return Url.Action("Index", "Published", new { id = id.Guid }, HttpContext.Request.Url.Scheme);
        }

        public PartialViewResult PublishedTimelinesList(PublishedTimelinesList publishedTimelinesList)
        {
            var result = PartialView("publishedTimelinesList");
            result.ViewData["model"] = publishedTimelinesList;
            return result;
        }

        [HttpGet]
        [EnsureNamedFeatureAuthorized("Publishing")]
        public PartialViewResult PublishedModal(string pageType)
        {
            var result = PartialView("publishedModal");
            var all = new PublishedTimelinesList()
            {
                PublishedTimelines =
                    _publishedService.GetMemberPublishings(_contextManager.MemberContext.Token,
                                           (PublicationType)Enum.Parse(typeof(PublicationType), pageType, true))
            };

            foreach (var publishedItem in all.PublishedTimelines)
            {
                // Each link is an absolute http URL to the published page, keyed by the item's
                // payload.
                publishedItem.Link = Url.Action("Index", "Published", new { id = publishedItem.Payload }, "http");
            }

            result.ViewData["PublishedTimelinesList"] = all;
            result.ViewData["title"] = _localizer.Resolve("Timeline'User'Title");
            // Gives the modal the address of RemovePublishedTimelines for deleting the selected
            // items.
            result.ViewData["deletePublishedItemsLink"] = Url.Action("RemovePublishedTimelines");
            return result;
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public EmptyResult UpdateConfiguration(TimelineConfig config)
        {
            // The posted configuration is written to the Epic timeline data, whichever page sent
            // it.
            var timelineData = _timelineDataFactory.GetTimelineData("Epic");
            timelineData.Config = config;
            return new EmptyResult();
        }

        [EnsureNamedFeatureAuthorized("Publishing")]
        public EmptyResult RemovePublishedTimelines(List<string> publishedItems)
        {
            _publishedService.DeletePublishedItems(publishedItems);
            return new EmptyResult();
        }

        /// <summary>
        /// Criteria handed to the endowment service; it carries only the optional super OID token.
        /// </summary>
        public class TimelineViewModelCriteria
        {
            public string SuperOidToken { get; set; }
        }

        /// <summary>
        /// The lower-case property names become the JSON keys the client reads, and the same object
        /// is saved when a timeline is published. The members typed as object hold whatever shape
        /// the builder supplies.
        /// </summary>
        public class TimelineViewModel
        {
            public object data { get; set; }
            public bool grouped { get; set; }
            public object groupByAssets { get; set; }
            public object projectsICareAbout { get; set; }
            public IEnumerable<EpicTimelineScope> scopes { get; set; }
            public object graphData { get; set; }
            public object range { get; set; }
            public bool isShared { get; set; }
            public string graphDataSelection { get; set; }
        }
    }
}
