namespace ASP {
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web;
    using Models = ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Iteration/assetInfo.cshtml")]
    public class _Views_Iteration_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_Iteration_assetInfo_cshtml() {
        }
        public override void Execute() {
WriteLiteral("\r\n");

#line 3 "..\..\VersionOne.Web\Views\Iteration\assetInfo.cshtml"
  
    var summary = (Models.Details.IterationSummaryViewModel)ViewData["assetSummary"];
    var localizations = (Models.LocalizationModel)ViewData["localizations"];
    var urls = (Dictionary<string, string>)ViewData["urls"];
    var showMyselfLookupConfig = (Dictionary<string, string>)ViewData["showMyselfLookupConfig"];
    var svgAssetIcons = (Dictionary<string, string>)ViewData["svgAssetIcons"];

#line default
#line hidden
WriteLiteral("\r\n\r\n");

#line 10 "..\..\VersionOne.Web\Views\Iteration\assetInfo.cshtml"
Write(Html.Partial("_editable-asset-info", new ViewDataDictionary {
        { "assetSummary", summary },
        { "localizations", localizations },
        { "urls", urls },
		{ "showMyselfLookupConfig", showMyselfLookupConfig },
		{ "svgAssetIcons", svgAssetIcons }
}));

#line default
#line hidden
WriteLiteral("\r\n\r\n");

        }
    }
}
#pragma warning restore 1591
