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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Goal/history.cshtml")]
    public class _Views_Goal_history_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Goal_history_cshtml()
        {
        }
        public override void Execute()
        {

#line 3 "..\..\Views\Goal\history.cshtml"
  
    var assetSummary = (ElviRa.Web.Models.Details.GoalSummaryViewModel)ViewData["assetSummary"];

#line default
#line hidden
WriteLiteral("\r\n\r\n\r\n");

#line 6 "..\..\Views\Goal\history.cshtml"
  
    Page.Title = assetSummary.PageTitle;

#line default
#line hidden
WriteLiteral("\r\n\r\n\r\n");

            DefineSection("asset_summary_body", () => {
WriteLiteral("\r\n");

WriteLiteral("\t");

#line 11 "..\..\Views\Goal\history.cshtml"
Write(RenderGadgetByProfilePath("/Widgets/History/GoalHistory/Grids/BaseAssetPrior/Gadget", null));

#line default
#line hidden
WriteLiteral("\r\n");

            });

        }
    }
}
#pragma warning restore 1591
