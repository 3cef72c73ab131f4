#pragma warning disable 1591

namespace ASP
{
    using System.Collections.Generic;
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
    
    #line 1 "..\..\Views\Epic\assetInfo.cshtml"
    using ElviRa.Web.Models.Details; 
    
    #line 6 "..\..\Views\Epic\assetInfo.cshtml"
    using ElviRa.Web.Models; 
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Epic/assetInfo.cshtml")]
    public class _Views_Epic_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

        #line hidden

        public _Views_Epic_assetInfo_cshtml() {
        }

        public override void Execute() {
WriteLiteral("\r\n");

            
            #line 4 "..\..\Views\Epic\assetInfo.cshtml"
   EpicSummaryViewModel assetSummary = (EpicSummaryViewModel)ViewData["assetSummary"];
	LocalizationModel localizations = (LocalizationModel)ViewData["localizations"];
	Dictionary<string, string> urls = (Dictionary<string, string>) ViewData["urls"];
    Dictionary<string, string> showMyselfLookupConfig = (Dictionary<string, string>) ViewData["showMyselfLookupConfig"];
    Dictionary<string, string> svgAssetIcons = (Dictionary<string, string>) ViewData["svgAssetIcons"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 10 "..\..\Views\Epic\assetInfo.cshtml"
Write(Html.Partial("_editable-asset-info", new ViewDataDictionary {
	{"assetSummary", assetSummary}, {"localizations", localizations}, {"urls", urls},
	{"showMyselfLookupConfig", showMyselfLookupConfig}, {"svgAssetIcons", svgAssetIcons}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

        }
    }
}
#pragma warning restore 1591
