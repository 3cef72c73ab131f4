namespace ASP {
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web.Models;
    
    #line 1 "..\..\Views\Release\history.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    using System.Web.WebPages.Html;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Release/history.cshtml")]
    public class _Views_Release_history_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
public override void Execute() {
        
#line 4 "..\..\Views\Release\history.cshtml"
  
	var assetSummary = (ReleaseSummaryViewModel)ViewData["assetSummary"];

#line default
#line hidden

WriteLiteral("\r\n\r\n\r\n");

        
#line 8 "..\..\Views\Release\history.cshtml"
Page.Title = assetSummary.PageTitle;

#line default
#line hidden

WriteLiteral("\r\n\r\n\r\n");

        
#line 12 "..\..\Views\Release\history.cshtml"
DefineSection("asset_summary_body", () => {
	
#line default
#line hidden

WriteLiteral("\r\n");
WriteLiteral("\t");

        
#line 13 "..\..\Views\Release\history.cshtml"
Write(RenderGadgetByProfilePath("/Widgets/History/ReleaseHistory/Grids/BaseAssetPrior/Gadget"));

#line default
#line hidden

WriteLiteral("\r\n");

});

#line default
#line hidden
}
}
}
#pragma warning restore 1591
