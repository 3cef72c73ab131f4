#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using StructureMap;
    using ElviRa.Localization;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TaskBoard/page.cshtml")]
    public class _Views_TaskBoard_page_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_TaskBoard_page_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("<div");

WriteLiteral(" class=\"filters-and-reports\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"filters\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 4 "..\..\Views\TaskBoard\page.cshtml"
   Write(RenderFilter("Planning/IterationCommon/Filter/Iteration"));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 5 "..\..\Views\TaskBoard\page.cshtml"
   Write(RenderFilter("Planning/IterationCommon/Filter/Team"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n");

            
            #line 9 "..\..\Views\TaskBoard\page.cshtml"
  Write(RenderGadgetByProfilePath("//Gadgets/DetailTracking/TaskBoardFilterable"));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
