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
#line 1 "..\..\Views\Issue\assetInfo.cshtml"
    using System.Web.UI.WebControls;

#line default
#line hidden

    using ElviRa;
    using ElviRa.Web;
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification="Generated code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Issue/assetInfo.cshtml")]
    public class _Views_Issue_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {

public override void Execute()
{
WriteLiteral("\r\n");

#line 1 "..\..\Views\Issue\assetInfo.cshtml"
  
	var assetSummary = (ElviRa.Web.Models.Details.IssueSummaryViewModel)ViewData["assetSummary"];
	var localizations = (ElviRa.Web.Models.LocalizationModel)ViewData["localizations"];
	var urls = (Dictionary<string, string>)ViewData["urls"];
	var showMyselfLookupConfig = (Dictionary<string, string>)ViewData["showMyselfLookupConfig"];
	var svgAssetIcons = (Dictionary<string, string>)ViewData["svgAssetIcons"];

#line default
#line hidden

WriteLiteral("\r\n\r\n");

#line 1 "..\..\Views\Issue\assetInfo.cshtml"
Write(Html.Partial("_editable-asset-info", new ViewDataDictionary{
	{ "assetSummary", assetSummary},
	{ "localizations", localizations},
	{ "urls", urls},
    { "showMyselfLookupConfig",  showMyselfLookupConfig},
    { "svgAssetIcons", svgAssetIcons},
}));

#line default
#line hidden

WriteLiteral(" \r\n");

}
    }
}
#pragma warning restore 1591
