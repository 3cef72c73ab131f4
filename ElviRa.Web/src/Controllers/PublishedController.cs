/*
 * Serves published timeline and roadmap pages identified by a GUID in the id string, optionally at
 * a named revision. Index and Revision fetch the detail model and hand it to
 * GetPublishViewAndViewModel. That method picks the view and client template from the model's
 * Type, embeds the payload only for project timelines, and sets FetchUrl to point back at
 * GetRoadmapPayload with the same id and revision. GetRoadmapPayload returns the stored payload
 * JSON with the roadmapping localization state spliced in.
 */
using System;
using System.Web.Mvc;
using ElviRa.Web.DomainServices.Roadmapping;
using ElviRa.Web.DomainServices.Timeline;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    [TrySkipIisCustomErrors]
    [HandleAllExceptions(Order = 0)]
    [EnsureNamedFeatureAuthorized("Publishing")]
    public class PublishedController : Controller
    {
        private readonly IJsonSerializer _jsonService;
        private readonly IPublishedPayloadService _publishedPayload;
        private readonly ILocalizer _localizer;
        private readonly IUrlResolver _urlResolver;
        private readonly IRoadmappingService _roadmappingService;

        public PublishedController(ILocalizer localizer, IJsonSerializer jsonService, IPublishedPayloadService publishedPayload, IUrlResolver urlResolver, IRoadmappingService roadmappingService)
        {
            _localizer = localizer;
            _jsonService = jsonService;
            _publishedPayload = publishedPayload;
            _urlResolver = urlResolver;
            _roadmappingService = roadmappingService;
        }

        [HttpGet]
        [HandleAllV1ErrorsWithHttpGone]
        public ActionResult Index(string id)
        {
            var guid = Guid.Empty;
            // An id that is not a GUID leaves guid as Guid.Empty, which is still passed to the
            // payload service.
            Guid.TryParse(id, out guid);

            var model = _publishedPayload.GetDetails(guid);
            return GetPublishViewAndViewModel(model, guid);
        }

        [HttpGet]
        [HandleAllV1ErrorsWithHttpGone]
        [RequiredAuthorization(AuthorizationType.MustBeAuthorized)]
        public ActionResult Revision(string id, string revision)
        {
            var guid = Guid.Empty;
            Guid.TryParse(id, out guid);

            // Unlike Index, the revision string is passed to both the lookup and the view model,
            // so FetchUrl carries it.
            var model = _publishedPayload.GetDetails(guid, revision);

            return GetPublishViewAndViewModel(model, guid, revision);
        }

        [HttpGet]
        [HandleAllV1ErrorsWithHttpGone]
        public ActionResult GetRoadmapPayload(string id, string revision)
        {
            var guid = Guid.Empty;
            Guid.TryParse(id, out guid);

            var payload = _publishedPayload.Get(guid, revision).DataPayload;

            // The stored payload must be a JSON object with a "Roadmapping" object member, because
            // the next line writes into that member.
            var payloadObject=  JObject.Parse(payload);
            payloadObject["Roadmapping"]["localizationStateAtom"] = JObject.FromObject(_roadmappingService.GetLocalizationStateAtom());

            // Formatting.None gives compact JSON with no indentation.
            return new JsonNetResult(payloadObject.ToString(Formatting.None));
        }

        private ActionResult GetPublishViewAndViewModel(Models.Timeline.PublishedDetailModel publishedDetailModel, Guid guid, string revision = null)
        {
            // Type "PublishedRoadmap" selects the Roadmap view; every other type renders Index.
            var view = "Index";

            if (publishedDetailModel.Type == "PublishedRoadmap")
            {
                view = "Roadmap";
            }

            // Only "ProjectTimeline" changes the template and loads the payload inline; for other
            // types Payload stays an empty string, while FetchUrl is set for every type.
            var viewTemplate = "epic-timeline-item-published";
            var payload = "";

            if (publishedDetailModel.Type == "ProjectTimeline")
            {
                viewTemplate = "project-timeline-published-item";
                payload = _publishedPayload.Get(guid, revision).DataPayload;
            }

            var viewModel = new PublishedViewModel
                                     {
                                         ID = guid,
                                         DetailModel = publishedDetailModel,
                                         ViewTemplate = viewTemplate,
                                         Payload = payload,
                                         FetchUrl = _urlResolver.MvcAction("GetRoadmapPayload", "Published", new { id = guid, revision = revision }),
                                         Localizations = _jsonService.Serialize(_localizer.ResolveAll(new[] {
                                                "Roadmapping'Timeline'CenterOnToday",
                                                "Roadmapping'Timeline'ZoomIn",
                                                "Roadmapping'Timeline'ZoomOut",
                                                "Roadmapping'Timeline'MoveLeft",
                                                "Roadmapping'Timeline'MoveRight",
                                                "Roadmapping'ShowAll",
                                                "Roadmapping'Hide" }), JsonSerializerStyle.MvcStyle)
                                     };
            return View(view, viewModel);
        }

        public string Data(Guid id)
        {
            // Returns the raw stored payload for the given id, with no revision argument.
            return _publishedPayload.Get(id).DataPayload;
        }
    }

    /// <summary>
    /// Carries what GetPublishViewAndViewModel builds to the view; Payload is empty except for
    /// ProjectTimeline items, and Localizations holds already-serialized JSON.
    /// </summary>
    public class PublishedViewModel
    {
        public Guid ID { get; set; }
        public Models.Timeline.PublishedDetailModel DetailModel { get; set; }
        public string ViewTemplate { get; set; }
        public string Payload { get; set; }
        public string FetchUrl { get; set; }
        public string Localizations { get; set; }
    }
}
