namespace ASP {
    using Microsoft.CSharp.RuntimeBinder;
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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Iteration/history.cshtml")]
    public class _Views_Iteration_history_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_Iteration_history_cshtml() {
        }
        public override void Execute() {
            var summary = (Models.Details.IterationSummaryViewModel)ViewData["assetSummary"];



;
            Page.Title = summary.PageTitle;


WriteLiteral("\r\n\r\n");


DefineSection("asset_summary_body", () => {

WriteLiteral("\r\n");

WriteLiteral("\t");

Write(RenderGadgetByProfilePath("/Widgets/History/TimeboxHistory/Grids/BaseAssetPrior/Gadget"));

WriteLiteral("\r\n");

});

        }
    }
}
