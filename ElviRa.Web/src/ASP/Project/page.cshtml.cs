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
    using ElviRa.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Project/page.cshtml")]
    public class _Views_Project_page_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Project_page_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 1 "..\..\Views\Project\page.cshtml"
      Write(RenderGadgetByProfilePath("//Gadgets/Admin/Projects/ProjectList", null));

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
