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
    [PageVirtualPath("~/Views/Shared/_community_tray.cshtml")]
    public class _Views_Shared__community_tray_cshtml : RazorViewPage<object>
    {
        public _Views_Shared__community_tray_cshtml()
        {
        }
        public override void Execute()
        {

WriteLiteral("\r\n");

#line 3 "..\..\Views\Shared\_community_tray.cshtml"
     
    var communityInitializer = (CommunityInitializer)ViewData["communityInitializer"];
    var conversationSpeaker = (ConversationSpeakerViewModel)ViewData["conversationSpeaker"];
    var concept = (String)ViewData["concept"];
    var roomId = (String)ViewData["roomId"];
    var communityStrings = (IDictionary<String, String>)ViewData["communityStrings"];

#line default
#line hidden
WriteLiteral("\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n    var trayData = {\r\n        mountElement: \"#community-tray\",\r\n        communityInitializer: ");

            
            #line 10 "..\..\Views\Shared\_community_tray.cshtml"
                         Write(json(communityInitializer));

            
            #line default
            #line hidden
WriteLiteral(",\r\n        conversationSpeaker: ");

            
            #line 11 "..\..\Views\Shared\_community_tray.cshtml"
                        Write(json(conversationSpeaker));

            
            #line default
            #line hidden
WriteLiteral(",\r\n        concept: ");

            
            #line 12 "..\..\Views\Shared\_community_tray.cshtml"
            Write(json(concept));

            
            #line default
            #line hidden
WriteLiteral(",\r\n        room: ");

            
            #line 13 "..\..\Views\Shared\_community_tray.cshtml"
          Write(json(roomId));

            
            #line default
            #line hidden
WriteLiteral(",\r\n        strings: ");

            
            #line 14 "..\..\Views\Shared\_community_tray.cshtml"
            Write(json(communityStrings));

            
            #line default
            #line hidden
WriteLiteral("\r\n    };\r\n\r\n    $( document ).ready(function(){\r\n        V1Next.entryPoints.TopicsSideb" +
"ar(trayData);\r\n    });\r\n</script>\r\n\r\n<div");

WriteLiteral(" id=\"community-tray\"");

WriteLiteral(" ng-strict-di>\r\n    <topic-tray");

WriteLiteral(" class=\"community-tray\"");

WriteLiteral("></topic-tray>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
