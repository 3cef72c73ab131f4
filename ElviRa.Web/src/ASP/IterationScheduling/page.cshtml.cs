namespace ASP
{
    using System;
    using System.CodeDom.Compiler;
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
    using HtmlAgilityPack;
    using MvcContrib;
    using ElviRa;
    using ElviRa.Model;
    using ElviRa.Profile;
    using ElviRa.Security;
    using System.Diagnostics.CodeAnalysis;
    using RazorGenerator.Mvc;
    [GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [PageVirtualPathAttribute("~/Views/IterationScheduling/page.cshtml")]
    public class _Views_IterationScheduling_page_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public override void Execute()
{


	
	
	string moveToCurrentTimeboxLink = (string)ViewData["moveToCurrentTimeboxLink"];
	string moveToCurrentTimeboxAndTeamLink = (string)ViewData["moveToCurrentTimeboxAndTeamLink"];
	string moveToCurrentFilteredLink = (string)ViewData["moveToCurrentFilteredLink"];
	string setFilterLink = (string)ViewData["setFilterLink"];
	string setTeamFilterLink = (string)ViewData["setTeamFilterLink"];
	string progressBarLink = (string)ViewData["progressBarLink"];
	string summaryLink = (string)ViewData["summaryLink"];
	string teamListLink = (string)ViewData["teamListLink"];
	string summaryInfoListLink = (string)ViewData["summaryInfoListLink"];
	string initialDataJson = (string)ViewData["initialDataJson"];
	string getGridStatsLink = (string)ViewData["getGridStatsLink"];
	bool showClosed = (bool)ViewData["showClosed"];
	string velocityUrl = (string)ViewData["velocityUrl"];
	string setTargetLink = (string)ViewData["setTargetLink"];
	IEnumerable<string> expandedTimeboxes = (IEnumerable<string>)ViewData["expandedTimeboxes"];

WriteLiteral("\r\n\r\n\r\n<link");

WriteLiteral(" rel=\"progress-bar\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1091), Tuple.Create("\"", 1116)
, Tuple.Create(Tuple.Create("", 1098), Tuple.Create<System.Object, System.Int32>(progressBarLink
, 1098), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"move-to-current-timebox-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1160), Tuple.Create("\"", 1194)
, Tuple.Create(Tuple.Create("", 1167), Tuple.Create<System.Object, System.Int32>(moveToCurrentTimeboxLink
, 1167), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"move-to-current-timebox-and-team-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1247), Tuple.Create("\"", 1288)
, Tuple.Create(Tuple.Create("", 1254), Tuple.Create<System.Object, System.Int32>(moveToCurrentTimeboxAndTeamLink
, 1254), false)
);

WriteLiteral(" />\r\n<link");

WriteLiteral(" rel=\"move-to-current-filtered-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1335), Tuple.Create("\"", 1370)
, Tuple.Create(Tuple.Create("", 1342), Tuple.Create<System.Object, System.Int32>(moveToCurrentFilteredLink
, 1342), false)
);

WriteLiteral("/>\r\n<link");

WriteLiteral(" rel=\"summary-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1399), Tuple.Create("\"", 1420)
, Tuple.Create(Tuple.Create("", 1406), Tuple.Create<System.Object, System.Int32>(summaryLink
, 1406), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"summary-info-list-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1458), Tuple.Create("\"", 1487)
, Tuple.Create(Tuple.Create("", 1465), Tuple.Create<System.Object, System.Int32>(summaryInfoListLink
, 1465), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"set-filter\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1513), Tuple.Create("\"", 1536)
, Tuple.Create(Tuple.Create("", 1520), Tuple.Create<System.Object, System.Int32>(setFilterLink
, 1520), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"set-team-filter\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1567), Tuple.Create("\"", 1594)
, Tuple.Create(Tuple.Create("", 1574), Tuple.Create<System.Object, System.Int32>(setTeamFilterLink
, 1574), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"get-stored-grid-stats\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1631), Tuple.Create("\"", 1657)
, Tuple.Create(Tuple.Create("", 1638), Tuple.Create<System.Object, System.Int32>(getGridStatsLink
, 1638), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"velocity-url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1685), Tuple.Create("\"", 1706)
, Tuple.Create(Tuple.Create("", 1692), Tuple.Create<System.Object, System.Int32>(velocityUrl
, 1692), false)
);

WriteLiteral(">\r\n<link");

WriteLiteral(" rel=\"set-target-link\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1737), Tuple.Create("\"", 1760)
, Tuple.Create(Tuple.Create("", 1744), Tuple.Create<System.Object, System.Int32>(setTargetLink
, 1744), false)
);

WriteLiteral(">\r\n\r\n<div");

WriteLiteral(" class=\"iteration-scheduling\"");

WriteLiteral(">\r\n    <div");

WriteLiteral(" class=\"filters-and-reports\"");

WriteLiteral(">\r\n        <div");

WriteLiteral(" class=\"filters\"");

WriteLiteral(">\r\n");

WriteLiteral("            ");

Write(RenderFilter("Planning/IterationCommon/Filter/Team"));

WriteLiteral("\r\n        </div>\r\n    </div>\r\n\r\n    <div");

WriteLiteral(" id=\"iteration-scheduling-container\"");

WriteLiteral(">\r\n        <div");

WriteLiteral(" id=\"side-panel-anchor\"");

WriteLiteral("></div>\r\n        <div");

WriteLiteral(" id=\"side-panel\"");

WriteLiteral(">\r\n");

Html.RenderAction("SummaryInfoList", new
{
    expandedTimeboxes = expandedTimeboxes,
    showClosed = showClosed
});

WriteLiteral("\r\n        </div>\r\n\r\n        <div");

WriteLiteral(" id=\"sprint-panel\"");

WriteLiteral("\r\n            _v1_asset=\"NULL\"");

WriteLiteral(" _v1_type=\"Timebox\"");

WriteLiteral("\r\n            dragsourceimgsrc=\"V1.Gadgets.GetDragIcon(drag.sourceelement)\"");

WriteLiteral("\r\n            dragtarget=\"V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true})\"");

WriteLiteral("\r\n            ondragmarktarget=\"V1Next.entryPoints.IterationScheduling.DragMarkTargetGrid(marking, drag)\"");

WriteLiteral("\r\n            ondragdrop=\"V1Next.entryPoints.IterationScheduling.DragDropCurrentTimeboxAndTeam(this,drag)\"");

WriteLiteral(">\r\n");

WriteLiteral("            ");

Write(RenderGadgetByProfilePath("//Gadgets/IterationPlanning/IterationScheduling/IterationContentList", null));

WriteLiteral("\r\n        </div>\r\n\r\n        <div");

WriteLiteral(" id=\"backlog-panel\"");

WriteLiteral("\r\n            _v1_asset=\"NULL\"");

WriteLiteral(" _v1_type=\"Timebox\"");

WriteLiteral("\r\n            dragsourceimgsrc=\"V1.Gadgets.GetDragIcon(drag.sourceelement)\"");

WriteLiteral("\r\n            dragtarget=\"V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true})\"");

WriteLiteral("\r\n            ondragmarktarget=\"V1Next.entryPoints.IterationScheduling.DragMarkTargetGrid(marking, drag)\"");

WriteLiteral("\r\n            ondragdrop=\"V1Next.entryPoints.IterationScheduling.DragDropUnassign(this,drag)\"");

WriteLiteral(">\r\n");

WriteLiteral("            ");

Write(RenderGadgetByProfilePath("//Gadgets/IterationPlanning/IterationScheduling/IterationSchedulingList", null));

WriteLiteral("\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tvar initialData = ");

Write(Html.Raw(initialDataJson));

WriteLiteral(";\r\n\t\tV1Next.entryPoints.loadIterationScheduling().then(() => {\r\n\t\t\tvar store = V1Next.entryPoints.IterationScheduling.getStore(initialData);\r\n\t\t\tV1Next.entryPoints.IterationScheduling.Initialize(store, \"");

Write(teamListLink);

WriteLiteral("\");\r\n\t\t});\r\n\t});\r\n</script>");

}
    }
}
#pragma warning restore 1591
