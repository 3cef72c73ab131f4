#pragma warning disable 1591

namespace ASP
{
    using System.CodeDom.Compiler;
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
    using ElviRa.Web.Util;
    using ElviRa.Web.Views;

    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Conversation/_communities.cshtml")]
    public class _Views_Conversation__communities_cshtml : RazorViewPage<object>
    {
        public _Views_Conversation__communities_cshtml()
        {
        }
        public override void Execute()
        {
#line hidden

#line 2 "..\..\Views\Conversation\_communities.cshtml"
     
    var disableOptions = (bool)ViewData["disableOptions"];


#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\r\n<div");

WriteLiteral(" class=\"stream-browser community-browser\"");

WriteLiteral(">\r\n");

#line 9 "..\..\Views\Conversation\_communities.cshtml"
	
        if (!disableOptions)
        {
            

#line default
#line hidden
WriteLiteral("\t\t<div");

WriteLiteral(" class=\"options\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"text\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"show-followed\"");

WriteLiteral(">");

            
            #line 14 "..\..\Views\Conversation\_communities.cshtml"
                                                  Write(l("Link'ShowJoined'Community"));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t<span");

WriteLiteral(" class=\"show-all\"");

WriteLiteral(">");

            
            #line 15 "..\..\Views\Conversation\_communities.cshtml"
                                         Write(l("Link'ShowAll'Community"));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"switch\"");

WriteLiteral(">\r\n\t\t\t\t<input");

WriteLiteral(" id=\"showListToggle\"");

WriteLiteral(" class=\"toggleCheckbox\"");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" />\r\n\t\t\t\t<label");

WriteLiteral(" id=\"showListToggleLabel\"");

WriteLiteral(" for=\"showListToggle\"");

WriteLiteral("></label>\r\n\t\t\t\t<div");

WriteLiteral(" class=\"toggle-tooltip\"");

WriteLiteral(">");

            
            #line 19 "..\..\Views\Conversation\_communities.cshtml"
                                                  Write(l("Collaboration'Toggle'Communities'Tooltip"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\t\t\t</div>\r\n\t\t</div>\r\n");

            
            #line 22 "..\..\Views\Conversation\_communities.cshtml"
	}
		
	
	
	
	
    

            
            #line default
            #line hidden
WriteLiteral("\t<h2");

WriteLiteral(" class=\"community-browser-heading\"");

WriteLiteral(">\r\n\t\t<span");

WriteLiteral(" class=\"activator\"");

WriteLiteral(">");

            
            #line 32 "..\..\Views\Conversation\_communities.cshtml"
                               Write(l("Plural'Community"));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t</h2>\r\n\t<ol");

WriteLiteral(" class=\"community-list\"");

WriteLiteral("></ol>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
