#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using WebActivatorEx;
    using ElviRa.Web;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Conversation/lite.cshtml")]
    public class _Views_Conversation_lite_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Conversation_lite_cshtml()
        {
        }
        public override void Execute()
        {
    WriteLiteral("\r\n");

    
    #line 2 "..\..\Views\Conversation\lite.cshtml"
  
	Layout = "~/Views/Shared/html.cshtml";

    string currentMemberOidToken = (string)ViewData["currentMemberOidToken"];
    string selectedStream = (string)ViewData["selectedStream"];
    var conversationSpeaker = (ElviRa.Web.Models.Conversations.ConversationSpeakerViewModel)ViewData["conversationSpeaker"];
    var spaces = (System.Collections.Generic.IEnumerable<ElviRa.Web.Models.IExpressionSpaceViewModel>)ViewData["spaces"];
    var stream = (ElviRa.Retrieval.PagedResult<ElviRa.Web.Models.Conversations.ConversationViewModel>)ViewData["stream"];
    var strings = (System.Collections.Generic.IDictionary<string, string>)ViewData["strings"];
    var searchTerm = (string)ViewData["searchTerm"];
    var conversationsEnabled = (bool)ViewData["conversationsEnabled"];
    var footerEnabled = (bool)ViewData["footerEnabled"];
    var app_chrome = (ElviRa.Web.Models.UI.AppChromeViewModel)ViewData["app_chrome"];

    
    #line default
    #line hidden
    WriteLiteral("\r\n\r\n");

            
            #line 17 "..\..\Views\Conversation\lite.cshtml"
   DefineSection("header", () => {
	
    
    #line default
    #line hidden
    WriteLiteral("\r\n");

            
            #line 18 "..\..\Views\Conversation\lite.cshtml"
	Page.Title = l("Plural'Conversation'");

            
            #line default
            #line hidden
    WriteLiteral("\r\n\t<link type=\"text/css\" rel=\"stylesheet\"");

    WriteAttribute("href", Tuple.Create(" href=\"", 925), Tuple.Create("\"", 962)
    
    #line 19 "..\..\Views\Conversation\lite.cshtml"
, Tuple.Create(Tuple.Create("", 932), Tuple.Create<System.Object, System.Int32>(style("jquery-ui.custom.css")
    
    #line default
    #line hidden
, 932), false)
);

    WriteLiteral(">\r\n\t<link type=\"text/css\" rel=\"stylesheet\"");

    WriteAttribute("href", Tuple.Create(" href=\"", 1005), Tuple.Create("\"", 1033)
    
    #line 20 "..\..\Views\Conversation\lite.cshtml"
, Tuple.Create(Tuple.Create("", 1012), Tuple.Create<System.Object, System.Int32>(style("phoenix.css")
    
    #line default
    #line hidden
, 1012), false)
);

    WriteLiteral(">\r\n\t<style>\r\n\t\tbody {\r\n\t\t\tmargin: 0;\r\n\t\t\tpadding: 0;\r\n\t\t}\r\n\t</style>\r\n");

    
    #line 25 "..\..\Views\Conversation\lite.cshtml"
	
    
    #line default
    #line hidden
    WriteLiteral("\t");

    
    #line 26 "..\..\Views\Conversation\lite.cshtml"
Write(FormatScriptWithTag("SelvaDex.Common.SvgBundle(#)", SvgBundlePath));

    
    #line default
    #line hidden
    WriteLiteral("\r\n");

    
    #line 27 "..\..\Views\Conversation\lite.cshtml"
});

    
    #line default
    #line hidden
    WriteLiteral("\r\n");

    
    #line 28 "..\..\Views\Conversation\lite.cshtml"
Html.RenderAction("ConversationsLite", "UtilityBar");

    
    #line default
    #line hidden
    WriteLiteral("\r\n<div");

    WriteLiteral(" id=\"page-container\"");

    WriteLiteral(" class=\"has-sidebar\"");

    WriteLiteral(">\r\n");

    
    #line 30 "..\..\Views\Conversation\lite.cshtml"
	
    
    #line default
    #line hidden
    WriteLiteral("\t");

    
    #line 31 "..\..\Views\Conversation\lite.cshtml"
Write(Html.Partial("~/Views/Shared/_sidebar.cshtml", app_chrome.ConversationLiteSidebarMenu));

    
    #line default
    #line hidden
    WriteLiteral("\r\n\t<div");

    WriteLiteral(" class=\"main-content-wrapper\"");

    WriteLiteral(">\r\n\t\t<div");

    WriteLiteral(" class=\"main-content\"");

    WriteLiteral(">\r\n\t\t\t<div");

    WriteLiteral(" id=\"conversations-app\"");

    WriteLiteral(" class=\"lite\"");

    WriteLiteral(">\r\n\t\t\t\t<div");

    WriteLiteral(" class=\"stream-container\"");

    WriteLiteral(">\r\n\t\t\t\t\t<div");

    WriteLiteral(" class=\"stream-view\"");

    WriteLiteral(">\r\n");

    WriteLiteral("\t\t\t\t\t\t");

    
    #line 37 "..\..\Views\Conversation\lite.cshtml"
Write(Html.Partial("_start-new", new ViewDataDictionary { { "searchTerm", searchTerm }, { "conversationsEnabled", conversationsEnabled }, { "footerEnabled", footerEnabled } }));

    
    #line default
    #line hidden
    WriteLiteral("\r\n");

    WriteLiteral("\t\t\t\t\t\t");

    
    #line 38 "..\..\Views\Conversation\lite.cshtml"
Write(Html.Partial("_conversations-stream", new ViewDataDictionary()));

    
    #line default
    #line hidden
    WriteLiteral("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n");

    
    #line 45 "..\..\Views\Conversation\lite.cshtml"
   DefineSection("foot", () => {
	
    
    #line default
    #line hidden
    WriteLiteral("\r\n\t<script");

    WriteLiteral(" type=\"text/javascript\"");

    WriteLiteral(">\r\n\t\t$(function() {\r\n\t\t\tvar urls = {\r\n\t\t\t\tmentionSearchUrl: ");

            
            #line 48 "..\..\Views\Conversation\lite.cshtml"
                             Write(json(Url.Action("search", "mention")));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tmentionBaseAssetUrl: ");

            
            #line 49 "..\..\Views\Conversation\lite.cshtml"
                                Write(json(Url.Action("ThreadedBaseAsset", "mention")));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tmentionMemberUrl: ");

            
            #line 50 "..\..\Views\Conversation\lite.cshtml"
                             Write(json(Url.Action("ThreadedMember", "mention")));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tcreateUrl: ");

            
            #line 51 "..\..\Views\Conversation\lite.cshtml"
                      Write(json(Url.Action("create", "conversation")));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\treplyUrl: ");

            
            #line 52 "..\..\Views\Conversation\lite.cshtml"
                       Write(json(Url.Action("ThreadedReply", "conversation")));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tremoveUrl: ");

            
            #line 53 "..\..\Views\Conversation\lite.cshtml"
                       Write(json(Url.Action("remove", "expression")));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tdefaultStream: ");

            
            #line 54 "..\..\Views\Conversation\lite.cshtml"
                          Write(json(Url.Action("ThreadedStream", "conversation", new { oidToken = currentMemberOidToken })));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tselectedStream: ");

            
            #line 55 "..\..\Views\Conversation\lite.cshtml"
                           Write(json(Url.Action("ThreadedStream", "conversation", new { oidToken = selectedStream })));

            
            #line default
            #line hidden
    WriteLiteral("\r\n\t\t\t};\r\n\r\n\t\t\tvar myStream = {\r\n\t\t\t\tHref: ");

            
            #line 59 "..\..\Views\Conversation\lite.cshtml"
                    Write(json(Url.Action("Lite", "Conversation", new { oidToken = currentMemberOidToken })));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tAjaxHref: ");

            
            #line 60 "..\..\Views\Conversation\lite.cshtml"
                      Write(json(Url.Action("ThreadedStream", "conversation", new { oidToken = currentMemberOidToken })));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tFollowersHref: ");

            
            #line 61 "..\..\Views\Conversation\lite.cshtml"
                          Write(json(Url.Action("FollowersOf", "member", new { oidToken = currentMemberOidToken })));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tName: ");

            
            #line 62 "..\..\Views\Conversation\lite.cshtml"
                 Write(json(l("Title'Expression'MyStream")));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tid: \'GlobalStream:MyStream\'\r\n\t\t\t};\r\n\r\n\t\t\tvar options = {\r\n\t\t\t\tel: $(\'#conversations-app\'),\r\n\t\t\t\turls: urls,\r\n\t\t\t\tstrings: ");

            
            #line 67 "..\..\Views\Conversation\lite.cshtml"
                    Write(JsonEncode(strings));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tspaces: ");

            
            #line 68 "..\..\Views\Conversation\lite.cshtml"
                    Write(json(spaces));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tglobalStreams: [myStream],\r\n\t\t\t\tcurrentSpeaker: ");

            
            #line 70 "..\..\Views\Conversation\lite.cshtml"
                          Write(json(conversationSpeaker));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tconversations:  ");

            
            #line 71 "..\..\Views\Conversation\lite.cshtml"
                           Write(json(stream));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t\tselectedStream: ");

            
            #line 72 "..\..\Views\Conversation\lite.cshtml"
                          Write(json(selectedStream));

            
            #line default
            #line hidden
    WriteLiteral(",\r\n\t\t\t};\r\n\r\n\t\t\tvar app = new SelvaDex.entryPoints.Conversations.AppLiteView(options);\r\n\t\t\tapp.render();\r\n\t\t});\r\n\t</script>\r\n");

            
            #line 78 "..\..\Views\Conversation\lite.cshtml"
});

    
    #line default
    #line hidden
        }
    }
}
#pragma warning restore 1591
