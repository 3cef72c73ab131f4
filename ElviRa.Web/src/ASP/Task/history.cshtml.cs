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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Task/history.cshtml")]
    public class _Views_Task_history_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Task_history_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 6 "..\..\Views\Task\history.cshtml"
 TaskSummaryViewModel assetSummary = (TaskSummaryViewModel)ViewData[ "assetSummary" ];

            
            #line default
            #line hidden
            
            #line 7 "..\..\Views\Task\history.cshtml"
Page.Title = assetSummary.PageTitle;

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 9 "..\..\Views\Task\history.cshtml"
 DefineSection("asset_summary_body", () => {

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

            
            #line 11 "..\..\Views\Task\history.cshtml"
Write(RenderGadgetByProfilePath("/Widgets/History/TaskHistory/Grids/BaseAssetPrior/Gadget"));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 12 "..\..\Views\Task\history.cshtml"
});

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
