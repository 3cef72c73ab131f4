namespace ASP
{
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 1 "..\..\Views\Release\assetInfo.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    
#line 2 "..\..\Views\Release\assetInfo.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    using System.Web.WebPages.Html;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Release/assetInfo.cshtml")]
    public class _Views_Release_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public override void Execute()
{
WriteLiteral("\r\n");

    
    #line 4 "..\..\Views\Release\assetInfo.cshtml"
  
    var assetSummary = (ReleaseSummaryViewModel)ViewData["assetSummary"];
    var localizations = (LocalizationModel)ViewData["localizations"];
    var urls = (Dictionary<string, string>)ViewData["urls"];
    var showMyselfLookupConfig = (Dictionary<string, string>)ViewData["showMyselfLookupConfig"];
    var svgAssetIcons = (Dictionary<string, string>)ViewData["svgAssetIcons"];

    
    #line default
    #line hidden
WriteLiteral("\r\n\r\n");

Write(Html.Partial("_editable-asset-info", 
      new ViewDataDictionary 
      { 
          {"assetSummary", assetSummary}, 
          {"localizations", localizations}, 
          {"urls" , urls},
          {"showMyselfLookupConfig", showMyselfLookupConfig },
          {"svgAssetIcons", svgAssetIcons }
      }));

#line default
#line hidden

WriteLiteral("\r\n");

}
    }
}
#pragma warning restore 1591
