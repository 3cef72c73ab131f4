namespace ASP {
    #pragma warning disable 1591
    
    #line hidden
    using System.Security;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    
    #line 1 "..\..\Views\Shared\detail-visualization-tree.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    
    #line 7 "..\..\Views\Shared\detail-visualization-tree.cshtml"
    using ElviRa.Web.Views;
    
    #line default
    #line hidden
    using ElviRa.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/detail-visualization-tree.cshtml")]
    public class _Views_Shared_detail_visualization_tree_cshtml : ElviRa.Web.Views.RazorViewPage<
#line 3 "..\..\Views\Shared\detail-visualization-tree.cshtml"
                                                                                                                                                                               dynamic
    
    #line default
    #line hidden
    > {
        public _Views_Shared_detail_visualization_tree_cshtml() {
        }
        public override void Execute() {
            
            #line 4 "..\..\Views\Shared\detail-visualization-tree.cshtml"
   NumberedSummaryViewModel assetSummary = (NumberedSummaryViewModel)ViewData["assetSummary"];
            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

WriteLiteral("\r\n");

DefineSection("asset_summary_body", () => {

WriteLiteral("\r\n\r\n\t<div");

WriteLiteral(" class=\"visualization-container\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 12 "..\..\Views\Shared\detail-visualization-tree.cshtml"
Write(Html.Partial("_visualization-tree", new ViewDataDictionary {
		{ "assetSummary", assetSummary }
	}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n\r\n");

});

        }
    }
}
#pragma warning restore 1591
