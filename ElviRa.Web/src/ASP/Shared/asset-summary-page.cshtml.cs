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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/asset-summary-page.cshtml")]
    public class _Views_Shared_asset_summary_page_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {

public override void Execute()
{
    Layout = "~/Views/Shared/html.cshtml";
    ViewData["LayoutName"] = "page-asset-detail";

WriteLiteral("\n\n");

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

DefineSection("header", () => {

WriteLiteral("\n\t<link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 780), Tuple.Create("\"", 819)
, Tuple.Create(Tuple.Create("", 787), Tuple.Create<System.Object, System.Int32>(style("jquery-ui.custom.css"), 787), false)
);

WriteLiteral(">\n\t<link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 861), Tuple.Create("\"", 889)
, Tuple.Create(Tuple.Create("", 868), Tuple.Create<System.Object, System.Int32>(style("phoenix.css"), 868), false)
);

WriteLiteral(">\n\t<link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 931), Tuple.Create("\"", 959)
, Tuple.Create(Tuple.Create("", 938), Tuple.Create<System.Object, System.Int32>(style("print.css"), 938), false)
);

WriteLiteral(" media=\"print\"");

WriteLiteral(">\n\t<link");

WriteLiteral(" type=\"text/css\"");

WriteLiteral(" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1015), Tuple.Create("\"", 1051)
, Tuple.Create(Tuple.Create("", 1022), Tuple.Create<System.Object, System.Int32>(style("jquery.tagbox.css"), 1022), false)
);

WriteLiteral(">\n");

WriteLiteral("\t");

Write(FormatScriptWithTag("V1Next.Common.SvgBundle(#)", SvgBundlePath));

WriteLiteral("\n");

});

WriteLiteral("\n");

WriteLiteral("<div");

WriteLiteral(" id=\"app-shell\"");

WriteLiteral(" class=\"top-bar-new\"");

WriteLiteral("></div>\n");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\n\t(function() {\n\t\tV1.Uses(\"V1.Loc\");\n\t\tV1Next.entryPoints.AppShell.render(document.getElementById(\"app-shell\"), { isLite: true, urls: { defaultPage: ");

Write(json(UrlResolver.DefaultPage()));

WriteLiteral(" }});\n\t})();\n</script>\n");

WriteLiteral("<div");

WriteAttribute("class", Tuple.Create(" class=\"", 1410), Tuple.Create("\"", 1488)
, Tuple.Create(Tuple.Create("", 1418), Tuple.Create("asset-summary", 1418), true)
, Tuple.Create(Tuple.Create(" ", 1431), Tuple.Create("asset-summary-page", 1432), true)
, Tuple.Create(Tuple.Create(" ", 1450), Tuple.Create<System.Object, System.Int32>(assetSummary.AssetTypeFriendlyName, 1451), false)
);

WriteLiteral(" data-oid-token=\"");

Write(assetSummary.OidToken);

WriteLiteral("\"");

WriteLiteral(" data-href=\"");

Write(currentUrl);

WriteLiteral("\"");

WriteAttribute("id", Tuple.Create(" id=\"", 1557), Tuple.Create("\"", 1579)
, Tuple.Create(Tuple.Create("", 1562), Tuple.Create<System.Object, System.Int32>(assetSummaryId, 1562), false)
);

WriteLiteral(">");

WriteLiteral("\n");

WriteLiteral("\t<div");

WriteLiteral(" class=\"header-area\"");

WriteLiteral(">\n");

WriteLiteral("\t\t");

   Write(Html.Partial("_summaryheader", new ViewDataDictionary
   {
    { "heading", heading },
    { "shareLink", shareLink },
    { "assetSummary", assetSummary },
	{ "isModal", false },
    { "showOuterTabbar", showOuterTabbar },
    { "bar", tabBar },
    { "quickaction", quickAction }
}));

WriteLiteral("\n");

if (IsSectionDefined("asset_summary_header"))
{
   Write(RenderSection("asset_summary_header"));
}

WriteLiteral("\t\t");

if (showOuterTabbar)
{
    WriteLiteral("\t\t\t<div");

    WriteLiteral(" class=\"asset-heading\"");

    WriteLiteral(">\n\t\t\t\t<h1");

    WriteAttribute("class", Tuple.Create(" class=\"", 2072), Tuple.Create("\"", 2173)
    , Tuple.Create(Tuple.Create("", 2080), Tuple.Create("title", 2080), true)
    , Tuple.Create(Tuple.Create(" ", 2085), Tuple.Create<System.Object, System.Int32>(assetSummary.IsClosed ? "closed" : null, 2086), false)
    , Tuple.Create(Tuple.Create(" ", 2128), Tuple.Create<System.Object, System.Int32>(assetSummary.IsDeleted ? "deleted" : null, 2129), false)
    );

    WriteLiteral(">");

    Write(assetSummary.Title.Text);

    WriteLiteral("</h1>\n\t\t\t</div>\n");
}

WriteLiteral("\n\n\t</div>\n");

if (IsSectionDefined("asset_summary_body"))
{
    Write(RenderSection("asset_summary_body"));
}

WriteLiteral("\n");
WriteLiteral("\t");

Write(RenderBody());

WriteLiteral("\n</div>\n\n");

ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.AssetSummary.View", "V1Next.entryPoints.AssetSummary.View.Initialize()");
ScriptSite.RegisterIsolatedScript($"\n\t\tV1Next.entryPoints.AssetSummary.View.attachToPage($id(\"{assetSummaryId}\"), {json(expressAbout)}, {json(assetSummary.AutoLoadRelations)});\n\t");

WriteLiteral("\n");

}
    }
}
#pragma warning restore 1591
