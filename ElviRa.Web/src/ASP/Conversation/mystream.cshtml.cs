#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 2 "..\..\Views\Conversation\mystream.cshtml"
    using ElviRa.Retrieval;
    
    #line 1 "..\..\Views\Conversation\mystream.cshtml"
    using ElviRa.Web.Models.Conversations;
    
    #line 4 "..\..\Views\Conversation\mystream.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    using WebActivatorEx;
    using ElviRa.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Conversation/mystream.cshtml")]
    public class _Views_Conversation_mystream_cshtml : ElviRa.Web.Views.RazorViewPage<MyStreamViewModel>
    {
        public _Views_Conversation_mystream_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 7 "..\..\Views\Conversation\mystream.cshtml"
      
        ScriptSite.RegisterOneTimeScript("SelvaDex.entryPoints.Conversations.Configure", "SelvaDex.entryPoints.Conversations.Configure(#)", Model.ConversationsConfig);
        
    
    #line default
    #line hidden
    WriteLiteral("\r\n<div");

    WriteLiteral(" class=\"sidebar-conversations sp-conversations\"");

    WriteLiteral(">\r\n\t<div");

    WriteLiteral(" id=\"conversations-app\"");

    WriteLiteral(">\r\n");

    WriteLiteral("\t\t");

    
    #line 15 "..\..\Views\Conversation\mystream.cshtml"
Write(Html.Partial("_start-new", new ViewDataDictionary { { "searchTerm", Model.SearchTerm }, { "conversationsEnabled", Model.ConversationsEnabled }, { "footerEnabled", Model.FooterEnabled } }));

    
    #line default
    #line hidden
    WriteLiteral("\r\n\t\t<div");

    WriteLiteral(" class=\"conversations-stream-wrapper\"");

    WriteLiteral(">\r\n\t\t\t<ol");

    WriteLiteral(" class=\"conversations-stream\"");

    WriteLiteral("></ol>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n");

    
    #line 20 "..\..\Views\Conversation\mystream.cshtml"
Write(RenderScriptSite());

    
    #line default
    #line hidden
    WriteLiteral("\r\n<script");

    WriteLiteral(" type=\"text/javascript\"");

    WriteLiteral(">\r\n\t$(function () {\r\n\t\tvar conversationOptions = {\r\n\t\t\tel: $(\'.sidebar-conversations\'),\r\n\t\t\tconversationStream: ");

    
    #line 23 "..\..\Views\Conversation\mystream.cshtml"
                            Write(json(Model.ConversationStream));

    
    #line default
    #line hidden
    WriteLiteral(",\r\n\t\t\tcurrentSpeaker: ");

    
    #line 24 "..\..\Views\Conversation\mystream.cshtml"
                        Write(json(Model.Speaker));

    
    #line default
    #line hidden
    WriteLiteral(",\r\n\t\t\tautoMention: ");

    
    #line 25 "..\..\Views\Conversation\mystream.cshtml"
                      Write(json(Model.Speaker.OidToken));

    
    #line default
    #line hidden
    WriteLiteral(",\r\n\t\t\tbaseUrl: ");

    
    #line 26 "..\..\Views\Conversation\mystream.cshtml"
                  Write(json(Url.Action("ThreadedStream", "conversation", new { oidToken = Model.Speaker.OidToken })));

    
    #line default
    #line hidden
    WriteLiteral("\r\n\t\t};\r\n\t\tSelvaDex.entryPoints.Conversations.Register(conversationOptions);\r\n\t});\r\n" +
    "</script>");

        }
    }
}
#pragma warning restore 1591
