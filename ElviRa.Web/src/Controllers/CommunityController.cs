/*
 * Exposes community operations over HTTP as thin wrappers around ICommunityService. GET actions
 * return service results serialized through JsonNetResult. POST actions create, delete and update
 * communities and change followers, returning nothing except the token from CreateCommunity.
 * Follow and unfollow always act for the logged-in member, whose token comes from IServices rather
 * than from the request.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.CommunityOfPractice;

namespace ElviRa.Web.Controllers {
    [ErrorMessageResponse]
    public class CommunityController : IceNineController {
        private readonly ICommunityService _communityService;
        private readonly IServices _services;

        public CommunityController(ICommunityService communityService, IServices services) {
            _communityService = communityService;
            _services = services;
        }

        [HttpGet]
        public JsonNetResult GetCommunity(string oidToken) {
            return new JsonNetResult(_communityService.GetCommunity(oidToken));
        }

        [HttpGet]
        public JsonNetResult GetConversationCommunities(int? count = null) {
            return new JsonNetResult(_communityService.GetCommunities(count));
        }

        [HttpGet]
        public JsonNetResult GetConversationCommunityTopics(string oidToken) {
            // Two service calls with the same token are combined into one payload; if no community
            // matches, Community is null while Topics is still queried.
            var result = new JsonNetResult(new ConversationCommunityTopics {
                Community = _communityService.GetCommunity(oidToken),
                Topics = _communityService.GetTopicsForCommunity(oidToken)
            });

            return result;
        }

        [HttpPost]
        public JsonNetResult CreateCommunity(string name, string purpose) {
            return new JsonNetResult(_communityService.CreateCommunity(name, purpose));
        }

        [HttpPost]
        public void DeleteCommunity(string oidToken) {
            _communityService.DeleteCommunity(oidToken);
        }

        [HttpPost]
        public void FollowCommunity(string oidToken) {
            // The service accepts many followers, so the current member's token is wrapped in a
            // one-element array.
            _communityService.AddFollowers(oidToken, new[] {_services.LoggedIn.Token});
        }

        [HttpPost]
        public void UnfollowCommunity(string oidToken) {
            _communityService.RemoveFollowers(oidToken, new[] {_services.LoggedIn.Token});
        }

        [HttpPost]
        public void UpdateCommunity(Community community) {
            // Only non-null fields go into the update, so a null leaves that attribute unchanged,
            // while an empty string is still sent; Purpose is stored under the "Description"
            // attribute name.
            IDictionary<string, object> updates = new Dictionary<string, object>();
            if (community.Name != null) {
                updates.Add("Name", community.Name);
            }
            if (community.Purpose != null) {
                updates.Add("Description", community.Purpose);
            }
            _communityService.UpdateCommunity(community.Oid, updates);
        }
    }
}
