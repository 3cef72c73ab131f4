namespace ASP
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using HtmlAgilityPack;
    using MvcContrib;
    using ElviRa;
    using ElviRa.Model;
    using ElviRa.Profile;
    using ElviRa.Security;
    using System.Diagnostics.CodeAnalysis;
    using RazorGenerator.Mvc;
    [GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [PageVirtualPathAttribute("~/Views/IterationScheduling/summary-info-list.cshtml")]
    public class _Views_IterationScheduling_summary_info_list_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public override void Execute()
{

	
	System.Collections.Generic.IList<ElviRa.Web.Models.IterationScheduling.SummaryInfo> summaryInfos = (System.Collections.Generic.IList<ElviRa.Web.Models.IterationScheduling.SummaryInfo>)ViewData["summaryInfos"];
	ElviRa.Web.Models.IterationScheduling.IterationSchedulingUIState uiState = (ElviRa.Web.Models.IterationScheduling.IterationSchedulingUIState)ViewData["uiState"];
	var currentSchedule = ViewData["currentSchedule"];
	var currentScheduleName = ViewData["currentScheduleName"];
	var addTimeboxUrl = ViewData["addTimeboxUrl"];

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"sidebar-header\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"header\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"header-row\"");

WriteLiteral(">\r\n\t\t\t<h2");

WriteLiteral(" class=\"panel-name asset-hover\"");

WriteLiteral(" data-hoverhref=\"");

Write(UrlResolver.HoverPath(ElviRa.Web.Helper.ToOid(currentSchedule)));

WriteLiteral("\"");

WriteLiteral(">");

Write(currentScheduleName);

WriteLiteral("</h2>\r\n\t\t\t<div");

WriteLiteral(" class=\"action-container\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" class=\"actions asset-actions create-btn\"");

WriteLiteral(">\r\n\t\t\t\t\t<a");

WriteAttribute("title", Tuple.Create(" title=\"", 690), Tuple.Create("\"", 722)
, Tuple.Create(Tuple.Create("", 698), Tuple.Create<System.Object, System.Int32>(l("Link'Add Timebox")
, 698), false)
);

WriteLiteral(" class=\"quick-action-text default-action\"");

WriteLiteral(" _handler=\"quick\"");

WriteLiteral(" data-href=\"");

Write(addTimeboxUrl);

WriteLiteral("\"");

WriteLiteral(">");

Write(l("Link'Add Timebox"));

WriteLiteral("</a>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"sub-header\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"actions asset-actions\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

Write(l("ShowClosed"));

WriteLiteral(": ");

Write(Html.CheckBox("showClosed", uiState.showClosed));

WriteLiteral("\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"sub-titles\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"sub-title\"");

WriteLiteral(">\r\n\t\t\t\r\n");

WriteLiteral("\t\t\t\t");

Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("planning", l("Planned"))));

WriteLiteral("\r\n\t\t\t</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"sub-title\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("checked", l("Completed"))));

WriteLiteral("\r\n\t\t\t</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"sub-title\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("progress", l("Difference"))));

WriteLiteral("\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"bucket-list\"");

WriteLiteral(">\r\n");

if (summaryInfos.Count() == 0)
{
    if (uiState.showClosed)
    {
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"noresults\"");

WriteLiteral(">");

Write(l("ReleaseScheduling'Title'NoTimeboxesToDisplay"));

WriteLiteral("</div>\r\n");

    }
    else
    {
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"noresults\"");

WriteLiteral(">");

Write(l("ReleaseScheduling'Title'NoActiveOrFutureTimeboxesToDisplay"));

WriteLiteral("</div>\r\n");

    }
}
WriteLiteral("\t");

foreach (var summaryInfo in summaryInfos)
{
    Html.RenderAction("Bucket", new
    {
        summaryInfo = summaryInfo,
        uiState = uiState
    });
}

WriteLiteral("\r\n</div>\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tvar $container = $('.details-accordion-container');\r\n\t\t$container\r\n\t\t\t.show()\r\n\t\t\t.trigger('details-loaded');\r\n\t});\r\n</script>\r\n");

}
    }
}
#pragma warning restore 1591
