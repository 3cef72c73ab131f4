/*
 * Serves the RoomTopics view for one room. Index fills ViewData with the room id, a fresh
 * CommunityInitializer, a speaker model built from the currently logged-in member, and the
 * localized conversation strings, then renders the view.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.CommunityOfPractice;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class RoomTopicsController : IceNineController
    {
        private readonly IMemberService _memberService;
        private readonly ITopicService _topicService;

        private ILocalizer _localizer { get; }

        public RoomTopicsController(IMemberService memberService, ILocalizer localizer, ITopicService topicService)
        {
            _memberService = memberService;
            _localizer = localizer;
            _topicService = topicService;
        }

        public ActionResult Index(string oid)
        {
            // The oid is not checked here, so a null or empty value reaches the view unchanged.
            ViewData["roomId"] = oid;
            ViewData["communityInitializer"] = new CommunityInitializer();
            ViewData["conversationSpeaker"] = new ConversationSpeakerViewModel(_memberService.CurrentlyLoggedIn());
            // Calls ConversationController's string builder with this controller's localizer, so
            // this view gets the same string table that builder produces.
            ViewData["communityStrings"] = ConversationController.GetConversationStrings(_localizer);

            return View("RoomTopics");
        }
    }
}
