/*
 * Renders the community tray partial view for the sidebar. It seeds ViewData with a fresh
 * community initializer, a speaker model for the logged-in member, localized conversation strings
 * and the requested concept.
 */
namespace ElviRa.Web.Controllers {
    using System.Web.Mvc;
    using Models.CommunityOfPractice;
    using Models.Conversations;
    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Framework;
    using ElviRa.Web.Util;

    public class SidebarTopicsController : IceNineController {
        public SidebarTopicsController( IMemberService memberService, ILocalizer localizer ) {
            MemberService = memberService;
            Localizer     = localizer;
        }

        ILocalizer Localizer { get; }

        IMemberService MemberService { get; }

        public ActionResult Index(string concept) {
            ViewData["communityInitializer"] = new CommunityInitializer();
            ViewData["conversationSpeaker"]  = new ConversationSpeakerViewModel( MemberService.CurrentlyLoggedIn() );
            ViewData["communityStrings"]     = ConversationController.GetConversationStrings( Localizer );
            // The concept is passed through as given, including null.
            ViewData["concept"] = concept;

            return PartialView( "_community_tray" );
        }
    }
}
