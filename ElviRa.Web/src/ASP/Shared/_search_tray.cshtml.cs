#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.WebPages;
    using ElviRa.Web;
    
    #line 1 "..\..\Views\Shared\_search_tray.cshtml"
    using ElviRa.Web.Controllers;
    
    #line default
    #line hidden
    
    #line 1 "..\..\Views\Shared\_search_tray.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_search_tray.cshtml")]
    public class _Views_Shared__search_tray_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public override void Execute()
        {
WriteLiteral("<h2>Search</h2>\r\n<div>\r\n");
WriteLiteral("\t");

#line 2 "..\..\Views\Shared\_search_tray.cshtml"
Write(Html.Partial("_Search", this.ViewData));

#line default
#line hidden

WriteLiteral("\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
