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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Goal/page.cshtml")]
    public class _Views_Goal_page_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Goal_page_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 1 "..\..\Views\Goal\page.cshtml"
Write(RenderGadgetByProfilePath("//Gadgets/ProductPlanning/Goals/PrimaryScopeRequiredMessage", null));

#line default
#line hidden
WriteLiteral("\r\n");

            
            #line 2 "..\..\Views\Goal\page.cshtml"
Write(RenderGadgetByProfilePath("//Gadgets/ProductPlanning/Goals/GoalList", null));

#line default
#line hidden

        }
    }
}
#pragma warning restore 1591
