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
    using ElviRa;
    using static ElviRa.Extensions;
    using ElviRa.Web;
    using static ElviRa.Web.Constants;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Extensions;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.Hovers;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Bundle/assetInfo.cshtml")]
    public class _Views_Bundle_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Bundle_assetInfo_cshtml()
        {
        }
        public override void Execute()
        {

WriteLiteral("\r\n");


            ElviRa.Web.Models.Details.BundleSummaryViewModel assetSummary = (ElviRa.Web.Models.Details.BundleSummaryViewModel)ViewData["assetSummary"];
            ElviRa.Web.Models.LocalizationModel localizations = (ElviRa.Web.Models.LocalizationModel)ViewData["localizations"];
            Dictionary<string, string> urls = (Dictionary<string, string>)ViewData["urls"];
            Dictionary<string, string> svgAssetIcons = (Dictionary<string, string>)ViewData["svgAssetIcons"];

WriteLiteral("\r\n\r\n");


           Write(Html.Partial("_editable-asset-info", new ViewDataDictionary {
                                                     { "assetSummary", assetSummary },
                                                     { "localizations", localizations },
                                                     { "urls", urls },
                                                     { "svgAssetIcons", svgAssetIcons }
                                                     }));

        }
    }
}
#pragma warning restore 1591
