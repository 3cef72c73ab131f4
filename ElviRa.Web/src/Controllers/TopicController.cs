/*
 * Exposes topic operations to the browser as MVC actions. Nearly every action passes its arguments
 * straight to the injected topic service and serializes the result with JsonNetResult. Summary is
 * the exception: it loads the topic and redirects to the conversations page of the topic's first
 * community. The base asset controller receives the recovery service, model builder and database,
 * while this class keeps only the URL resolver and the topic service. Reads answer GET and changes
 * answer POST.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    [ErrorMessageResponse]
    public class TopicController : AssetController<TopicModelBuilder>
    {
        private readonly IUrlResolver _urlResolver;
        private readonly ITopicService _topicService;

        public TopicController(
            IUrlResolver urlResolver,
            IAssetRecoveryService assetRecoveryService,
            TopicModelBuilder modelBuilder,
            IDatabase database,
            ITopicService topicService)
            : base(assetRecoveryService, modelBuilder, database)
        {
            _urlResolver = urlResolver;
            _topicService = topicService;
        }

        public override ActionResult Summary(string oidToken)
        {
            // A null or empty token returns a null action result instead of raising an error.
            if(string.IsNullOrEmpty(oidToken))
            {
                return null;
            }

            var topic = _topicService.GetTopicDetails(oidToken);
            // A topic that belongs to no community still redirects, using the literal "deleted" as
            // the community id. For example, a topic in communities A and B goes to A.
            var communityId = topic.Communities.Any() ? topic.Communities.First().Oid : "deleted";
            // The anonymous object supplies the route values that the resolver turns into the
            // conversations URL.
            var url = _urlResolver.Conversations(new { communityOid = communityId, topicOid = oidToken });

            return new RedirectResult(url);
        }

        [HttpGet]
        public JsonNetResult GetAllTopics()
        {
            var model = _topicService.GetAllTopics();
            return new JsonNetResult(model);
        }

        [HttpGet]
        public JsonNetResult GetTopicsByConcept(string concept)
        {
            var model = _topicService.GetTopicsByConcept(concept);
            return new JsonNetResult(model);
        }

        [HttpGet]
        public JsonNetResult GetTopicsByRoom(string room)
        {
            var model = _topicService.GetTopicsByRoom(room);
            return new JsonNetResult(model);
        }

        [HttpGet]
        public JsonNetResult GetTopicByOid(string oidToken)
        {
            // Uses the same empty-token rule as Summary: it returns null rather than a JSON body.
            if(string.IsNullOrEmpty(oidToken))
            {
                return null;
            }

            var topic = _topicService.GetTopicDetails(oidToken);
            var json = new JsonNetResult(topic);

            return json;
        }

        [HttpPost]
        public JsonNetResult UpdateTopic(string oidToken, IDictionary<string, object> updates)
        {
            // The updates dictionary is bound from the posted request and passed on as is. The
            // response is the topic as the service returns it after the update.
            return new JsonNetResult(_topicService.UpdateTopic(oidToken, updates));
        }

        [HttpPost]
        public void DeleteTopic(string oidToken)
        {
            _topicService.DeleteTopic(oidToken);
        }

        [HttpGet]
        public JsonNetResult GetTopicSummaryByOid(string oidToken)
        {
            // A null or empty token returns null here as well.
            if (string.IsNullOrEmpty(oidToken))
            {
                return null;
            }

            var topicSummary = _topicService.GetTopicSummary(oidToken);
            var json = new JsonNetResult(topicSummary);

            return json;
        }


        [HttpPost]
        public JsonNetResult UploadAttachment(string oidToken, HttpPostedFileBase file)
        {
            // Passes the posted file's name, content type and stream to the service, then labels
            // the response text/html even though the body is the JSON-serialized attachment.
            var result =  new JsonNetResult(_topicService.AddAttachment(oidToken, file.FileName, file.ContentType, file.InputStream))
                {
                    ContentType = "text/html"
                };
            return result;
        }

        [HttpPost]
        public JsonNetResult ReplaceAttachment(string oidToken, string attachmentOidToken, HttpPostedFileBase file)
        {
            // Works like UploadAttachment, except that the service replaces the attachment named
            // by attachmentOidToken on the given topic.
            var result =  new JsonNetResult(_topicService.ReplaceAttachment(oidToken, attachmentOidToken, file.FileName, file.ContentType, file.InputStream))
            {
                ContentType = "text/html"
            };
            return result;
        }

        [HttpPost]
        public void DeleteAttachment(string oidToken)
        {
            _topicService.DeleteAttachment(oidToken);            
        }

        [HttpPost]
        public JsonNetResult CreateTopic(IDictionary<string, object> attributes, IDictionary<string, string> files)
        {
            // The service returns the new topic's identifier string, which is sent back as JSON.
            return new JsonNetResult(_topicService.CreateTopic(attributes, files));
        }

        [HttpPost]
        public JsonNetResult ToggleConceptPinned(string oidToken, bool isPinned, string concept)
        {
            // Returns the topic as it stands after pinning or unpinning it to the concept.
            return new JsonNetResult(_topicService.TogglePinnedToConcept(oidToken, isPinned, concept));
        }

        [HttpPost]
        public JsonNetResult ToggleRoomPinned(string oidToken, bool isPinned, string room)
        {
            return new JsonNetResult(_topicService.TogglePinnedToRoom(oidToken, isPinned, room));
        }
    }
}
