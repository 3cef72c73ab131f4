namespace ASP {
    using System.Collections.Generic;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlan/assetInfo.cshtml")]
    public class _Views_RegressionPlan_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

#line hidden
        public _Views_RegressionPlan_assetInfo_cshtml() {
        }
        public override void Execute() {

WriteLiteral("\r\n");

RegressionPlanSummaryViewModel assetSummary = (RegressionPlanSummaryViewModel)ViewData["assetSummary"];
LocalizationModel localizations = (LocalizationModel)ViewData["localizations"];
Dictionary<string,string> urls = (Dictionary<string,string>)ViewData["urls"];
Dictionary<string,string> showMyselfLookupConfig = (Dictionary<string,string>)ViewData["showMyselfLookupConfig"];
Dictionary<string,string> svgAssetIcons = (Dictionary<string,string>)ViewData["svgAssetIcons"];

WriteLiteral("\r\n\r\n");

Write(Html.Partial("_editable-asset-info", new ViewDataDictionary{
  {"assetSummary", assetSummary},
  {"localizations", localizations},
  {"urls", urls},
  {"showMyselfLookupConfig", showMyselfLookupConfig},
  {"svgAssetIcons", svgAssetIcons}
}));

        }
    }
}
