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
    using ElviRa.SDK.ObjectModel;
    using ElviRa.SDK.ObjectModel.List;
    using ElviRa.ServerConnector.Entities;
    using ElviRa.ServerConnector.Entities.Restrictions;
    using ElviRa.Web;
    using ElviRa.Web.Attributes;
    using static ElviRa.Web.Constants;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Deltas;
    using ElviRa.Web.Extensions;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Lib;
    using ElviRa.Web.Lib.QueryExtractors;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.AdminPages;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.Hovers;
    using ElviRa.Web.Models.Search;
    using ElviRa.Web.UIModel;
    using ElviRa.Web.Utility;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Bundle/_relationlinks.cshtml")]
    public class _Views_Bundle__relationlinks_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Bundle__relationlinks_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("<div></div>");

        }
    }
}
#pragma warning restore 1591
