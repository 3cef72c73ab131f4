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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/BuildRun/relations.cshtml")]
    public class _Views_BuildRun_relations_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_BuildRun_relations_cshtml()
        {
        }
        public override void Execute()
        {

            ElviRa.Web.Models.Details.BuildRunRelationsViewModel relations = (ElviRa.Web.Models.Details.BuildRunRelationsViewModel)ViewData["relations"];

WriteLiteral("\r\n\r\n\r\n<div");

WriteLiteral(" class=\"relations\"");

WriteLiteral(">\r\n");


WriteLiteral("\t");


     Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", relations.FoundDefects }}));


WriteLiteral("\r\n");


WriteLiteral("\t");


     Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", relations.CompletesPrimaryWorkitems } }));


WriteLiteral("\r\n");


WriteLiteral("\t");


     Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", relations.ChangeSetsPrimaryWorkitems } }));


WriteLiteral("\r\n");


WriteLiteral("\t");


     Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", relations.ChangeSets } }));


WriteLiteral("\r\n");


WriteLiteral("\t");


     Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", relations.Links } }));


WriteLiteral("\r\n");


WriteLiteral("\t");


     Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", relations.Attachments } }));


WriteLiteral("\r\n</div>\r\n\r\n");


Write(RenderScriptSite());


WriteLiteral("\r\n\r\n\r\n");

        }
    }
}
#pragma warning restore 1591
