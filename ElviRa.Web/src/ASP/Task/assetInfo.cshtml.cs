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
    using StructureMap;
    using ElviRa.Localization;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Task/assetInfo.cshtml")]
    public class _Views_Task_assetInfo_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Task_assetInfo_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 6 "..\..\Views\Task\assetInfo.cshtml"
 TaskSummaryViewModel assetSummary = (TaskSummaryViewModel)ViewData[ "assetSummary" ];

LocalizationModel localizations = (LocalizationModel)ViewData[ "localizations" ];

Dictionary<string, string> urls = (Dictionary<string, string>)ViewData[ "urls" ];

Dictionary<string, string> showMyselfLookupConfig = (Dictionary<string, string>)ViewData[ "showMyselfLookupConfig" ];

Dictionary<string, string> svgAssetIcons = (Dictionary<string, string>)ViewData[ "svgAssetIcons" ];

object showUnResolvedImportantFieldsAlert = ViewData[ "showUnResolvedImportantFieldsAlert" ];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n");

            
            #line 12 "..\..\Views\Task\assetInfo.cshtml"
Write(Html.Partial("_editable-asset-info", new ViewDataDictionary{
 { "assetSummary", assetSummary },
 { "localizations", localizations },
 { "urls", urls },
 { "showMyselfLookupConfig", showMyselfLookupConfig },
 { "svgAssetIcons", svgAssetIcons },
 { "showUnResolvedImportantFieldsAlert", showUnResolvedImportantFieldsAlert },
}));

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
