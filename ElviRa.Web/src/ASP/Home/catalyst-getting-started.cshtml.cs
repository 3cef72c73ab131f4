#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 1 "..\..\Views\Home\catalyst-getting-started.cshtml"
using ElviRa.Web.Util;

#line default
#line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Home/catalyst-getting-started.cshtml")]
    public class _Views_Home_catalyst_getting_started_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Home_catalyst_getting_started_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"content-nav\"");

WriteLiteral(">\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"tablinks active\"");

WriteLiteral(" onclick=\"openTab(event, \'overview-whatsnew\')\"");

WriteLiteral(" data-trackingid=\"getting-started-whatsnew\"");

WriteLiteral(">\r\n\t\t\t<span>");

#line 4 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("loading")));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t\t<span>");

#line 5 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(l("GettingStarted'ThumbMenu'WhatsNew'Title"));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t</button>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"tablinks\"");

WriteLiteral(" onclick=\"openTab(event, \'overview-preferences\')\"");

WriteLiteral(" data-trackingid=\"getting-started-preferences\"");

WriteLiteral(">\r\n\t\t\t<span>");

#line 7 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("configuration")));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t\t<span>");

#line 8 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(l("GettingStarted'ThumbMenu'Preferences'Title"));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t</button>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"tablinks\"");

WriteLiteral(" onclick=\"openTab(event, \'overview-importbacklog\')\"");

WriteLiteral(" data-trackingid=\"getting-started-importbacklog\"");

WriteLiteral(">\r\n\t\t\t<span>");

#line 10 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("upload")));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t\t<span>");

#line 11 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(l("GettingStarted'ThumbMenu'ImportBacklog'Title"));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t</button>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"tablinks\"");

WriteLiteral(" onclick=\"openTab(event, \'overview-tour\')\"");

WriteLiteral(" data-trackingid=\"getting-started-producttour\"");

WriteLiteral(">\r\n\t\t\t<span>");

#line 13 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("video")));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t\t<span>");

#line 14 "..\..\Views\Home\catalyst-getting-started.cshtml"
Write(l("GettingStarted'ThumbMenu'ProductTour'Title"));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t</button>\r\n");

WriteLiteral("\t\t");

#line 16 "..\..\Views\Home\catalyst-getting-started.cshtml"
   Write(Html.Partial("_powered-by-logo"));

#line default
#line hidden
WriteLiteral("\r\n\t</div>\r\n\r\n\t<div");

WriteLiteral(" class=\"items\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

#line 19 "..\..\Views\Home\catalyst-getting-started.cshtml"
   Write(Html.Partial("_whats-new"));

#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

#line 20 "..\..\Views\Home\catalyst-getting-started.cshtml"
   Write(Html.Partial("_preferences"));

#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

#line 21 "..\..\Views\Home\catalyst-getting-started.cshtml"
   Write(Html.Partial("_import-backlog"));

#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

#line 22 "..\..\Views\Home\catalyst-getting-started.cshtml"
   Write(Html.Partial("_product-tour"));

#line default
#line hidden
WriteLiteral("\r\n\t</div>\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
