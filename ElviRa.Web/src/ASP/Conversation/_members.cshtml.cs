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
    using WebActivatorEx;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Conversation/_members.cshtml")]
    public class _Views_Conversation__members_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Conversation__members_cshtml()
        {
        }
        public override void Execute()
        {
            WriteLiteral("<div");

            WriteLiteral(" class=\"stream-browser member-browser only-followed\"");

            WriteLiteral(">\r\n\t<h2");

            WriteLiteral(" class=\"member-browser-heading\"");

            WriteLiteral(">\r\n\t\t<span");

            WriteLiteral(" class=\"activator\"");

            WriteLiteral(">");

            
            #line 8 "..\..\Views\Conversation\_members.cshtml"
                               Write(l("Title'Expression'Following"));

            
            #line default
            #line hidden
            WriteLiteral("</span>\r\n\t</h2>\r\n\t<div");

            WriteLiteral(" id=\"follow-member\"");

            WriteLiteral(" data-autocomplete=\"");

            
            #line 10 "..\..\Views\Conversation\_members.cshtml"
                                          Write(Url.Action("FindMembersToFollow", "Member"));

            
            #line default
            #line hidden
            WriteLiteral("\"");

            WriteLiteral(">\r\n\t\t<div");

            WriteLiteral(" class=\"inputs\"");

            WriteLiteral(">\r\n\t\t\t<input");

            WriteLiteral(" type=\"text\"");

            WriteLiteral(" name=\"q\"");

            WriteLiteral(" autocomplete=\"off\"");

            WriteAttribute("placeholder", Tuple.Create(" placeholder=\"", 337), Tuple.Create("\"", 384)
            
            #line 12 "..\..\Views\Conversation\_members.cshtml"
                                      , Tuple.Create(Tuple.Create("", 351), Tuple.Create<System.Object, System.Int32>(l("Title'Expression'FollowMore")
            
            #line default
            #line hidden
, 351), false)
);

            WriteLiteral(" />\r\n\t\t</div>\r\n\t</div>\r\n\t<ol");

            WriteLiteral(" class=\"member-list\"");

            WriteLiteral("></ol>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
