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
#line 1 "..\..\Views\Issue\history.cshtml"
    using System.Web.UI.WebControls;

#line default
#line hidden

    using ElviRa;
    using ElviRa.Web;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification="Generated code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Issue/history.cshtml")]
    public class _Views_Issue_history_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {

public override void Execute()
{
WriteLiteral("\r\n");

#line 1 "..\..\Views\Issue\history.cshtml"
  
	var model = (ElviRa.Web.Models.Details.IssueSummaryViewModel)ViewData["assetSummary"];
	Page.Title = model.PageTitle;

#line default
#line hidden

WriteLiteral("\r\n\r\n");

DefineSection("asset_summary_body", () => {

WriteLiteral("\r\n");

WriteLiteral("\t");

 Write(RenderGadgetByProfilePath("/Widgets/History/IssueHistory/Grids/BaseAssetPrior/Gadget"));

WriteLiteral("\r\n");

});

}
    }
}
#pragma warning restore 1591
