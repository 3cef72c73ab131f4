#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa;
    using ElviRa.Security;
    using ElviRa.ServiceLocator;
    using ElviRa.Web;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Extensions;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.CommunityOfPractice;
    using ElviRa.Web.Models.Conversations;
    using ElviRa.Web.Util;
    using ElviRa.Web.Views;

    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/RoomTopics/RoomTopics.cshtml")]
    public class _Views_RoomTopics_RoomTopics_cshtml : RazorViewPage<object>
    {
        public _Views_RoomTopics_RoomTopics_cshtml()
        {
        }
        public override void Execute()
        {
#line hidden

#line 2 "..\..\Views\RoomTopics\RoomTopics.cshtml"
     
    var communityInitializer = (CommunityInitializer)ViewData["communityInitializer"];
    var conversationSpeaker = (ConversationSpeakerViewModel)ViewData["conversationSpeaker"];
    var roomId = (String)ViewData["roomId"];
    var communityStrings = (IDictionary<String, String>)ViewData["communityStrings"];

#line default
#line hidden
WriteLiteral("\r\n\r\n");

            
            #line 7 "..\..\Views\RoomTopics\RoomTopics.cshtml"
Write(Html.Partial
        ("_community_tray", new ViewDataDictionary
        {
            {"communityInitializer", communityInitializer},
            {"conversationSpeaker", conversationSpeaker},
            {"roomId", roomId},
            {"communityStrings", communityStrings},
        }));

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
