namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/asset-relationships.cshtml")]
    public class _Views_Shared_asset_relationships_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared_asset_relationships_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 3 "..\..\Views\Shared\asset-relationships.cshtml"
  
    NumberedSummaryViewModel assetSummary = (NumberedSummaryViewModel)ViewData["assetSummary"];

#line default
#line hidden
WriteLiteral("\r\n\r\n");

            
            #line 6 "..\..\Views\Shared\asset-relationships.cshtml"
Page.Title = assetSummary.PageTitle;

#line default
#line hidden
WriteLiteral("\r\n\r\n\r\n");

         DefineSection("asset_summary_body", delegate() {
WriteLiteral("\r\n\r\n\t");

WriteLiteral("<div");

WriteLiteral(" class=\"visualization-container\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 11 "..\..\Views\Shared\asset-relationships.cshtml"
   Write(Html.Partial("_asset-relationships-viz", assetSummary));

#line default
#line hidden
WriteLiteral("\r\n\t</div>\r\n\r\n");

});

        }
    }
}
#pragma warning restore 1591
