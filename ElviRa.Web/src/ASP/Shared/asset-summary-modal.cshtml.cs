using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using System.Web.Mvc.Html;
using System.Web.Routing;
using System.Web.Security;
using System.Web.UI;
using System.Web.WebPages;
using System.Web.WebPages.Html;
using ElviRa.Web;

#pragma warning disable 1591

namespace ASP
{
    using ElviRa.Web.Controls;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Security.Cryptography;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using ElviRa.Localization;
    using ElviRa.Web;
    using static ElviRa.Web.Constants;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Util;
    using ElviRa.Web.Views;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/asset-summary-modal.cshtml")]
    public class _Views_Shared_asset_summary_modal_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {

public override void Execute()
{
    string heading = (string)ViewData["heading"];
    string shareLink = (string)ViewData["shareLink"];
    var tabBar = (TabBarViewModel)ViewData["tabBar"];
    var quickAction = (QuickAction)ViewData["quickaction"];
	string currentUrl = (string)ViewData["currentUrl"];
    bool expressAbout = (bool)ViewData["expressAbout"];
    bool showOuterTabbar = (bool)ViewData["showOuterTabbar"];
	string assetSummaryId = (string)ViewData["assetSummaryId"];
    
    var assetSummary = (SummaryViewModel)ViewData["assetSummary"];
    var colorStyle = !string.IsNullOrEmpty(assetSummary.ColorName)
		? listTypeColor(assetSummary.ColorName)
		: "default-color";

WriteLiteral("\n\n\n");

WriteLiteral("<div");

WriteAttribute("class", Tuple.Create(" class=\"", 634), Tuple.Create("\"", 713)
, Tuple.Create(Tuple.Create("", 642), Tuple.Create("asset-summary", 642), true)
, Tuple.Create(Tuple.Create(" ", 655), Tuple.Create("asset-summary-modal", 656), true)
, Tuple.Create(Tuple.Create(" ", 675), Tuple.Create<System.Object, System.Int32>(assetSummary.AssetTypeFriendlyName, 676), false)
);

WriteLiteral(" data-oid-token=\"");

Write(assetSummary.OidToken);

WriteLiteral("\"");

WriteLiteral(" data-href=\"");

Write(currentUrl);

WriteLiteral("\"");

WriteAttribute("id", Tuple.Create(" id=\"", 782), Tuple.Create("\"", 804)
, Tuple.Create(Tuple.Create("", 787), Tuple.Create<System.Object, System.Int32>(assetSummaryId, 787), false)
);

WriteLiteral(">");

WriteLiteral("\n");

WriteLiteral("\t");

Write(Html.Partial("_summaryheader", new ViewDataDictionary
{
    { "heading", heading },
    { "shareLink", shareLink },
    { "assetSummary", assetSummary },
	{ "isModal", true },
    { "showOuterTabbar", showOuterTabbar },
    { "bar", tabBar },
    { "quickaction", quickAction }
}));

WriteLiteral("\n");

if (IsSectionDefined("asset_summary_header"))
{
    Write(RenderSection("asset_summary_header"));
}

WriteLiteral("\t");

if (showOuterTabbar)
{
    WriteLiteral("\t\t\t<div");

    WriteLiteral(" class=\"asset-heading\"");

    WriteLiteral(">\n\t\t\t\t<h1");

    WriteAttribute("class", Tuple.Create(" class=\"", 1252), Tuple.Create("\"", 1353)
    , Tuple.Create(Tuple.Create("", 1260), Tuple.Create("title", 1260), true)
    , Tuple.Create(Tuple.Create(" ", 1265), Tuple.Create<System.Object, System.Int32>(assetSummary.IsClosed ? "closed" : null, 1266), false)
    , Tuple.Create(Tuple.Create(" ", 1308), Tuple.Create<System.Object, System.Int32>(assetSummary.IsDeleted ? "deleted" : null, 1309), false)
    );

    WriteLiteral(">");

    Write(assetSummary.Title.Text);

    WriteLiteral("</h1>\n\t\t\t</div>\n");
}

WriteLiteral("\n");

if (IsSectionDefined("asset_summary_body"))
{
    WriteLiteral("\t<!-- <div class=\"scroll-view\" if=\"Content.ContainsKey('asset-summary-body')\"> -->\n");

    Write(RenderSection("asset_summary_body"));
}

WriteLiteral("\t<!-- </div> -->\n");

WriteLiteral("\t");

Write(RenderBody());

WriteLiteral("\n</div>\n\n");

ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.AssetSummary.View", "V1Next.entryPoints.AssetSummary.View.Initialize()");
ScriptSite.RegisterIsolatedScript($"\n\t\tV1Next.entryPoints.AssetSummary.View.attachToModal($id(\"{assetSummaryId}\"), {json(expressAbout)}, {json(assetSummary.AutoLoadRelations)});\n\t");
}
    }
}
#pragma warning restore 1591
