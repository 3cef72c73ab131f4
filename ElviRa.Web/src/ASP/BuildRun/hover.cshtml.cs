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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/BuildRun/hover.cshtml")]
    public class _Views_BuildRun_hover_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_BuildRun_hover_cshtml()
        {
        }
        public override void Execute()
        {

WriteLiteral("\r\n");


            ElviRa.Web.Models.Hovers.BuildRunHoverViewModel assetHover = (ElviRa.Web.Models.Hovers.BuildRunHoverViewModel)ViewData["assetHover"];

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"hover\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"titlebar\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"icon-title-asset\"");

WriteLiteral(">\r\n");


WriteLiteral("\t\t\t");


           Write(Html.Raw(assetHover.GetIconMarkup()));


WriteLiteral("\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"quick-links\"");

WriteLiteral(">\r\n");


WriteLiteral("\t\t\t");


           Write(Html.Partial("_hover-express-about", (object)assetHover));


WriteLiteral("\r\n");


WriteLiteral("\t\t\t");


           Write(Html.Partial("_hover-links", (object)assetHover.Links));


WriteLiteral("\r\n");


WriteLiteral("\t\t\t");


           Write(Html.Partial("_hover-attachments", (object)assetHover.Attachments));


WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n\r\n");


WriteLiteral("\t\t");


           Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", assetHover.Title } }));


WriteLiteral("\r\n");


WriteLiteral("\t\t");


           Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", assetHover.BuildProject } }));


WriteLiteral("\r\n");


WriteLiteral("\t\t");


           Write(Html.Partial("_rich-text", new ViewDataDictionary { { "field", assetHover.Description },
				{ "rtlabel", "long-text-label" }, {"descript", "description-content"} }));


WriteLiteral("\r\n");


WriteLiteral("\t\t");


           Write(Html.Partial("_text", new ViewDataDictionary { { "field", assetHover.Reference } }));


WriteLiteral("\r\n");


WriteLiteral("\t\t");


           Write(Html.Partial("_text", new ViewDataDictionary { { "field",  assetHover.Date } }));


WriteLiteral("\r\n");


WriteLiteral("\t\t");


           Write(Html.Partial("_text", new ViewDataDictionary { { "field",  assetHover.Status } }));


WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
