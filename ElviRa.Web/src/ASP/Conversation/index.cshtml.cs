/*
 * Renders the conversations page by reading its inputs from ViewData, writing a container div with
 * two partials, and then writing an inline script that builds one configuration object and passes
 * it to V1Next.entryPoints.AllConversations once the DOM is ready. Every server value placed in
 * the script goes through Json.Encode and then Html.Raw, so it lands as a JSON literal rather than
 * HTML-encoded text. The id conversations-app is used by both the markup and the script
 * (getElementById and a jQuery selector), so both must change together.
 */
#pragma warning disable 1591

namespace ASP
{
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using ElviRa.Web;
    using Models = ElviRa.Web.Models;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [global::System.Web.WebPages.PageVirtualPathAttribute("~/Views/Conversation/index.cshtml")]
    public class _Views_Conversation_index_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Conversation_index_cshtml()
        {
        }
        /// <summary>
        /// Output is written strictly in call order, so the markup and script text appear exactly
        /// in the sequence of these Write calls.
        /// </summary>
        public override void Execute()
        {
WriteLiteral("\r\n");

   // The string and collection casts yield null when a key is absent, and that null is later
   // encoded as JSON null.
   string currentMemberOidToken = ((string)(ViewData["currentMemberOidToken"]));
   System.Collections.Generic.IEnumerable<Models.ExpressionSpaceViewModel> spaces = ((System.Collections.Generic.IEnumerable<Models.ExpressionSpaceViewModel>)(ViewData["spaces"]));
   System.Collections.Generic.IDictionary<string, string> strings = ((System.Collections.Generic.IDictionary<string, string>)(ViewData["strings"]));
   System.Collections.Generic.IEnumerable<Models.ExpressionTeamRoomViewModel> teamRooms = ((System.Collections.Generic.IEnumerable<Models.ExpressionTeamRoomViewModel>)(ViewData["teamRooms"]));
   System.Collections.Generic.IEnumerable<Models.ExpressionPlanningRoomViewModel> planningRooms = ((System.Collections.Generic.IEnumerable<Models.ExpressionPlanningRoomViewModel>)(ViewData["planningRooms"]));
   System.Collections.Generic.IEnumerable<Models.FollowedMemberViewModel> followedMembers = ((System.Collections.Generic.IEnumerable<Models.FollowedMemberViewModel>)(ViewData["followedMembers"]));
   Models.Conversations.ConversationSpeakerViewModel conversationSpeaker = ((Models.Conversations.ConversationSpeakerViewModel)(ViewData["conversationSpeaker"]));
   ElviRa.Retrieval.PagedResult<Models.Conversations.ConversationViewModel> stream = ((ElviRa.Retrieval.PagedResult<Models.Conversations.ConversationViewModel>)(ViewData["stream"]));
   var selectedStream = ((string)(ViewData["selectedStream"]));
   var searchTerm = ((string)(ViewData["searchTerm"]));
   // The int and bool casts here unbox, so a missing maxUploadBytes, conversationsEnabled or
   // footerEnabled key throws instead of defaulting.
   var maxUploadBytes =  ((int)(ViewData["maxUploadBytes"]));
   bool conversationsEnabled = ((bool)(ViewData["conversationsEnabled"]));
   bool footerEnabled = ((bool)(ViewData["footerEnabled"]));


WriteLiteral("\r\n\r\n<div");

// The script below mounts on this id.
WriteLiteral(" id=\"conversations-app\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"stream-container section-body\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"stream-view\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

// The partial gets a new dictionary holding only these three values, so none of the other ViewData
// entries read above are visible to it.
Write(Html.Partial("_start-new", new ViewDataDictionary(){
				{"searchTerm", searchTerm},
				{"conversationsEnabled", conversationsEnabled},
				{"footerEnabled", footerEnabled}
			}));

WriteLiteral("\r\n");

WriteLiteral("\t\t\t");

// An empty dictionary is passed, so this partial receives none of the values read above.
Write(Html.Partial("_conversations-stream", new ViewDataDictionary()));

WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\tvar mountElement = document.getElementById('conversations-app');\r\n\tvar urls = {\r\n\t\t\"spaceList\": ");

           // Json.Encode turns the URL into a quoted JavaScript string, and Html.Raw keeps those
           // quotes from being HTML-encoded, which would break the script.
           Write(Html.Raw(Json.Encode(Url.Action("List", "ExpressionSpace"))));

WriteLiteral(",\r\n\t\t\"teamRoomsList\": ");

                Write(Html.Raw(Json.Encode(Url.Action("ConversationsTeamRoomList", "TeamRoom"))));

WriteLiteral(",\r\n\t\t\"planningRoomsList\": ");

                Write(Html.Raw(Json.Encode(Url.Action("ConversationsPlanningRoomList", "PlanningRoom"))));

WriteLiteral(",\r\n\t\t\"mentionSearchUrl\": ");

                Write(Html.Raw(Json.Encode(Url.Action("search", "mention"))));

WriteLiteral(",\r\n\t\t\"mentionBaseAssetUrl\": ");

                 Write(Html.Raw(Json.Encode(Url.Action("ThreadedBaseAsset", "mention"))));

WriteLiteral(",\r\n\t\t\"mentionMemberUrl\": ");

               Write(Html.Raw(Json.Encode(Url.Action("ThreadedMember", "mention"))));

WriteLiteral(",\r\n\t\t\"createUrl\": ");

             Write(Html.Raw(Json.Encode(Url.Action("create", "conversation"))));

WriteLiteral(",\r\n\t\t\"replyUrl\": ");

             Write(Html.Raw(Json.Encode(Url.Action("ThreadedReply", "conversation"))));

WriteLiteral(",\r\n\t\t\"removeUrl\": ");

             Write(Html.Raw(Json.Encode(Url.Action("remove", "expression"))));

WriteLiteral(",\r\n\t\t\"findMembersToInviteUrl\": ");

                       Write(Html.Raw(Json.Encode(Url.Action("FindCollaboratingMembersToInvite", "Member"))));

WriteLiteral(",\r\n\t\t\"defaultStream\": ");

                    // This is the same action and route value as myStream's AjaxHref below, so the
                    // default stream and "my stream" load from one endpoint.
                    Write(Html.Raw(Json.Encode(Url.Action("ThreadedStream", "conversation", new { allSubscriptions = true }))));

WriteLiteral(",\r\n\t\t\"selectedStream\": ");

                     // The selected stream token read from ViewData becomes the oidtoken route
                     // value of the ThreadedStream URL.
                     Write(Html.Raw(Json.Encode(Url.Action("ThreadedStream", "conversation", new { oidtoken = selectedStream }))));

WriteLiteral("\r\n\t};\r\n\tvar globalStream = {\r\n\t\tConversationsEnabled: ");

                        Write(Html.Raw(Json.Encode(conversationsEnabled)));

WriteLiteral(",\r\n\t\tHref: ");

              // Href is the page link for the stream, and AjaxHref is the action the client calls
              // to fetch its contents.
              Write(Html.Raw(Json.Encode(UrlResolver.Conversations(null))));

WriteLiteral(",\r\n\t\tRoute: 'AllConversations({\\'menu\\':\\'Conversations\\'})',\r\n\t\tAjaxHref: ");

               Write(Html.Raw(Json.Encode(Url.Action("ThreadedStream", "conversation"))));

WriteLiteral(",\r\n\t\tName: ");

           Write(Html.Raw(Json.Encode(this.l("Title'Expression'GlobalStream"))));

WriteLiteral(",\r\n\t\tid: \"GlobalStream:GlobalStream\"\r\n\t};\r\n\tvar myStream = {\r\n\t\tConversationsEnabled: ");

                      Write(Html.Raw(Json.Encode(conversationsEnabled)));

WriteLiteral(",\r\n\t\tHref: ");

              Write(Html.Raw(Json.Encode(UrlResolver.Conversations(new { allSubscriptions = true }))));

WriteLiteral(",\r\n\t\tRoute: 'Subscriptions({\\'menu\\':\\'Conversations\\', \\'is_in_my_stream\\':\\'True\\'})',\r\n\t\tAjaxHref: ");

               Write(Html.Raw(Json.Encode(Url.Action("ThreadedStream", "conversation", new { allSubscriptions = true }))));

WriteLiteral(",\r\n\t\tFollowersHref: ");

                   // FollowersHref is the FollowersOf action for the current member's token.
                   Write(Html.Raw(Json.Encode(Url.Action("FollowersOf", "member", new { oidtoken = currentMemberOidToken }))));

WriteLiteral(",\r\n\t\tName: ");

           Write(Html.Raw(Json.Encode(this.l("Title'Expression'MyStream"))));

WriteLiteral(",\r\n\t\tid: ");

         // myStream's id is the current member token, the same value sent as defaultStream in
         // options, so the client can match the default to this stream by id.
         Write(Html.Raw(Json.Encode(currentMemberOidToken)));

WriteLiteral("\r\n\t};\r\n\r\n\tvar conversationsEnabled = ");

                           Write(Html.Raw(Json.Encode(conversationsEnabled)));

// When conversationsEnabled is false, only myStream is offered, and globalStream is left out of
// globalStreams.
WriteLiteral(";\r\n\tvar gStreams = conversationsEnabled ? [globalStream, myStream] : [myStream];\r\n\tvar conversationsData = {\r\n\t\tmountElement: mountElement,\r\n\t\turls: urls,\r\n\t\tglobalStream: globalStream,\r\n\t\tmyStream: myStream,\r\n\t\toptions: {\r\n\t\t\tel: $(\"#conversations-app\"),\r\n\t\t\turls: urls,\r\n\t\t\tstrings: ");

              // The strings dictionary becomes a JSON object keyed by its string keys.
              Write(Html.Raw(Json.Encode(strings)));

WriteLiteral(",\r\n\t\t\tdefaultHeading: ");

                    Write(Html.Raw(Json.Encode(this.l("Title'Expression'Default"))));

WriteLiteral(",\r\n\t\t\tspaces: ");

            Write(Html.Raw(Json.Encode(spaces)));

WriteLiteral(",\r\n\t\t\tfollowedMembers: ");

                    Write(Html.Raw(Json.Encode(followedMembers)));

WriteLiteral(",\r\n\t\t\tteamRooms: ");

                Write(Html.Raw(Json.Encode(teamRooms)));

WriteLiteral(",\r\n\t\t\tplanningRooms: ");

                   Write(Html.Raw(Json.Encode(planningRooms)));

WriteLiteral(",\r\n\t\t\tglobalStreams: gStreams,\r\n\t\t\tcurrentSpeaker: ");

                      Write(Html.Raw(Json.Encode(conversationSpeaker)));

WriteLiteral(",\r\n\t\t\tconversations: ");

                   // The whole paged result is serialized as the first page of conversations, so
                   // the client can render it without a request.
                   Write(Html.Raw(Json.Encode(stream)));

WriteLiteral(",\r\n\t\t\tselectedStream: ");

                    Write(Html.Raw(Json.Encode(selectedStream)));

WriteLiteral(",\r\n\t\t\tdefaultStream: ");

                   Write(Html.Raw(Json.Encode(currentMemberOidToken)));

WriteLiteral(",\r\n\t\t\tmaxUploadBytes: ");

                    // The upload limit in bytes is passed as a plain number for the client to use.
                    Write(Html.Raw(Json.Encode(maxUploadBytes)));

// bus and richTextEditor are resolved in the browser through V1.Uses, so those modules must
// already be available to the page.
WriteLiteral(",\r\n\t\t\tbus: V1.Uses(\"V1.Topics\"),\r\n\t\t\trichTextEditor: V1.Uses('V1.Html.RichText'),\r\n\t\t},\r\n\t\tassetDetail: ");

                // Each of these four entries is the URL from UrlResolver.MvcAction for an action
                // on BulkRouteGenerator or BulkTimeResolver, with null route values.
                Write(Html.Raw(Json.Encode(UrlResolver.MvcAction("DetailPath", "BulkRouteGenerator", null))));

WriteLiteral(",\r\n\t\tassetHover: ");

                Write(Html.Raw(Json.Encode(UrlResolver.MvcAction("HoverPath", "BulkRouteGenerator", null))));

WriteLiteral(",\r\n\t\troomPath: ");

                Write(Html.Raw(Json.Encode(UrlResolver.MvcAction("ShowPath", "BulkRouteGenerator", null))));

WriteLiteral(",\r\n\t\ttimeConfig: ");

                  Write(Html.Raw(Json.Encode(UrlResolver.MvcAction("Resolve", "BulkTimeResolver", null))));

// one and two repeat the Search and ThreadedBaseAsset mention actions that also appear in urls as
// mentionSearchUrl and mentionBaseAssetUrl.
WriteLiteral(",\r\n\t\trichTextReferenceConfig: {\r\n\t\t\tone: ");

               Write(Html.Raw(Json.Encode(Url.Action("Search", "Mention"))));

WriteLiteral(",\r\n\t\t\ttwo: ");

               Write(Html.Raw(Json.Encode(Url.Action("ThreadedBaseAsset", "Mention"))));

WriteLiteral("\r\n\t\t},\r\n\t\tsearchTerm: ");

                 Write(Html.Raw(Json.Encode(searchTerm)));

// The jQuery ready callback delays the entry point until the DOM is parsed, and it relies on
// jQuery and V1Next having loaded before this script runs.
WriteLiteral("\r\n\t}\r\n\r\n\t$(function () {\r\n\t\tV1Next.entryPoints.AllConversations(conversationsData);\r\n\t});\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
