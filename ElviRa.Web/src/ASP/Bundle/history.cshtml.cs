#pragma warning disable 1591

namespace ASP
{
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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Bundle/history.cshtml")]
    public class _Views_Bundle_history_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Bundle_history_cshtml()
        {
        }
        public override void Execute()
        {

            ElviRa.Web.Models.Details.BundleSummaryViewModel assetSummary = (ElviRa.Web.Models.Details.BundleSummaryViewModel)ViewData["assetSummary"];

WriteLiteral("\r\n\r\n");


             Page.Title = assetSummary.PageTitle;


WriteLiteral("\r\n\r\n");


 DefineSection("asset_summary_body", () => {

WriteLiteral("\r\n");


WriteLiteral("\t");


      Write(RenderGadgetByProfilePath("/Widgets/History/BundleHistory/Grids/BaseAssetPrior/Gadget", null));


WriteLiteral("\r\n");


});

        }
    }
}
#pragma warning restore 1591
