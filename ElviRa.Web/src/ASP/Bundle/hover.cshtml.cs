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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Bundle/hover.cshtml")]
    public class _Views_Bundle_hover_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Bundle_hover_cshtml()
        {
        }
        public override void Execute()
        {

WriteLiteral("\r\n");


            ElviRa.Web.Models.Hovers.BundleHoverViewModel assetHover = (ElviRa.Web.Models.Hovers.BundleHoverViewModel)ViewData["assetHover"];

WriteLiteral("\r\n\r\n\r\n<div>\r\n");


WriteLiteral("\t");


     Write(assetHover.RogueChangeSetsCount);


WriteLiteral("<span> ");


                                        Write(assetHover.RogueCommitsLabel);


WriteLiteral("</span>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
