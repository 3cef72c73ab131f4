#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Models;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Helpers;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/blank.cshtml")]
    public class _Views_RegressionPlanning_blank_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_RegressionPlanning_blank_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("<span");

WriteLiteral(" class=\"no-plan-selected\"");

WriteLiteral(">");

            
            #line 1 "..\..\Views\RegressionPlanning\blank.cshtml"
            Write(l("Text'RegressionPlanning'NoItemSelected"));

            
            #line default
            #line hidden
WriteLiteral("</span>");

        }
    }
}
#pragma warning restore 1591
