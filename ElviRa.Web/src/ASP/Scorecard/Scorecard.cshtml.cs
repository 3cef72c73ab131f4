using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using ElviRa.Web.Models;

namespace ASP
{
	[System.CodeDom.Compiler.GeneratedCode("RazorGenerator", "2.0.0.0")]
	[System.Web.WebPages.PageVirtualPathAttribute("~/Views/Scorecard/Scorecard.cshtml")]
	public class _Views_Scorecard_Scorecard_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_Scorecard_Scorecard_cshtml()
		{
        }

        /// <summary>
        /// Executes the view.
        /// </summary>
        public override void Execute()
        {
        Write(new HtmlString(" \t \t<!DOCTYPE html>\r\n<html>\r\n"));

        bool byCount = (bool)ViewData["byCount"];
        bool isKanban = (bool)ViewData["isKanban"];
        bool noTransitions = (bool)ViewData["noTransitions"];
        bool showWeekends = (bool)ViewData["showWeekends"];
        string theme = (string)ViewData["theme"];

        string fontFamily = FontFamily();
        string fontSize = FontSize();
        string PublicPath = ElviRa.Web.Infrastructure.JavaScriptSources.GetWebpackPublicPath();

        Write(new HtmlString("\r\n\r\n<head>\r\n\t<title>Scorecard</title>\r\n\t<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge,chrome=1\" />\r\n\t<link rel=\"stylesheet\" type=\"text/css\" href=\""));

        Write(style("scorecard.css"));
        Write(new HtmlString("\" />\r\n\t<link rel=\"stylesheet\" href=\""));

        Write(style("scorecard-print.css"));
        Write(new HtmlString("\" type=\"text/css\" media=\"print\" />\r\n"));

        foreach (var file in AllScriptFiles()) {
        Write(new HtmlString("\t\t<script type=\"text/javascript\" src=\""));
        Write(file);
        Write(new HtmlString("\"></script>\r\n"));
		}
		Write(new HtmlString("\t<script type=\"text/javascript\">V1Next.setPublicPath(\""));
        Write(PublicPath);
        Write(new HtmlString("\")</script>\r\n\t<script src=\""));
        Write(script("jslibs/jquery.fn.masonry.js"));
        Write(new HtmlString("\" type=\"text/javascript\"></script>\r\n\t<script src=\""));
        Write(script("jslibs/jquery.timer.js"));
        Write(new HtmlString("\" type=\"text/javascript\"></script>\r\n\t<script src=\""));
        Write(script("jslibs/moment-with-locales.js"));
        Write(new HtmlString("\" type=\"text/javascript\"></script>\r\n\t<script src=\""));
        Write(script("jslibs/lawnchair.js"));
        Write(new HtmlString("\" type=\"text/javascript\"></script>\r\n\r\n"));
        Write(new HtmlString("\t"));
        Write(Html.Raw(FormatScriptWithTag("V1Next.Common.SvgBundle(#)", SvgBundlePath)));
        Write(new HtmlString("\r\n\t<link rel=\"ICON\" href=\""));
        Write(img("icons/favicon.ico"));
        Write(new HtmlString("\" />\r\n</head>\r\n<body id=\"scorecard-body\" "));
        Write(Html.Raw(AddUserPreferencesDataAttributes()));
        Write(new HtmlString(">\r\n\t<div id=\"modal-overlay\"></div>\r\n\t<div id=\"print-modal\">\r\n\t\t<div class=\"text-content\">\r\n"));
        Write(new HtmlString("\t\t\t"));
        Write(l("Scorecard'Print'Help"));
        Write(new HtmlString("\r\n\t\t</div>\r\n\t\t<button type=\"button\" id=\"modal-switch-button\" class=\"modal-button confirm\">"));
        Write(l("Scorecard'Print'Switch"));
        Write(new HtmlString("</button>\r\n\t\t<button type=\"button\" id=\"modal-print-button\" class=\"modal-button cta\">"));
        Write(l("Scorecard'Print'Override"));
        Write(new HtmlString("</button>\r\n\t\t<button type=\"button\" id=\"modal-cancel-button\" class=\"modal-button\">"));
        Write(l("Button'Cancel"));
        Write(new HtmlString("</button>\r\n\t</div>\r\n\t<div class=\"header\">\r\n\t\t<div id=\"toolbar\">\r\n\t\t\t<input type=\"checkbox\" class=\"menu-toggle\" id=\"menu-toggle\" href=\"#\" />\r\n\t\t\t<label class=\"hamburger-menu\" title=\"Options menu\" for=\"menu-toggle\">\r\n\t\t\t\t<span class=\"hamburger-bun-top\"></span>\r\n\t\t\t\t<span class=\"hamburger-patty\"></span>\r\n\t\t\t\t<span class=\"hamburger-bun-bottom\"></span>\r\n\t\t\t</label>\r\n\t\t\t<a href=\"#\" title=\"Help\" id=\"help-button\" class=\"menu-item\" target=\"_blank\">\r\n"));
        Write(new HtmlString("\t\t\t\t"));
        Write(Html.Partial("_icon", new IconModel("help", "'Help'")));
        Write(new HtmlString("\r\n\t\t\t</a>\r\n\t\t\t<a href=\"#\" id=\"print-button\" title=\"Print\" class=\"menu-item\">\r\n"));
        Write(new HtmlString("\t\t\t\t"));
        Write(Html.Partial("_icon", new IconModel("print-link", "'Print'")));
        Write(new HtmlString("\r\n\t\t\t</a>\r\n\t\t\t<div id=\"theme-switcher\" class=\"menu-item\">\r\n\t\t\t\t<div class=\"theme-changer bright\">\r\n\t\t\t\t\t<a href=\"#\" title=\"Change to a light theme.\">\r\n"));
        Write(new HtmlString("\t\t\t\t\t\t"));
        Write(Html.Partial("_icon", new IconModel("theme-switcher-light", "'Switch Theme'")));
        Write(new HtmlString("\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</div>\r\n\t\t\t\t<div class=\"theme-changer dark\">\r\n\t\t\t\t\t<a href=\"#\" title=\"Change to a dark theme.\">\r\n"));
        Write(new HtmlString("\t\t\t\t\t\t"));
        Write(Html.Partial("_icon", new IconModel("theme-switcher-dark", "'Switch Theme'")));
        Write(new HtmlString("\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</div>\r\n\t\t\t</div> <!-- theme switcher -->\r\n\t\t\t<a href=\"#\" title=\"Open in a new tab.\" class=\"menu-item\">\r\n\t\t\t\t<div id=\"open-full\">\r\n"));
        Write(new HtmlString("\t\t\t\t\t"));
        Write(Html.Partial("_icon", new IconModel("full-screen-other", "'Full Screen'")));
        Write(new HtmlString("\r\n\t\t\t\t</div>\r\n\t\t\t</a>\r\n\t\t</div>\r\n\t</div>\r\n\t<div id=\"scorecard\">\r\n\r\n\t\t<div id=\"title\">\r\n\t\t\t<div id=\"hierarchyLinks\"></div>\r\n\t\t\t<div id=\"assetType\"></div>\r\n\t\t\t<h1 id=\"assetName\"></h1>\r\n\t\t\t<div id=\"globalScope\"></div>\r\n\t\t</div>\r\n\t\t<div id=\"summary\">\r\n\t\t</div>\r\n\r\n\t\t<div id=\"chart-slider\">\r\n\t\t\t<div class=\"chart-chooser\" style=\"opacity:0\">\r\n\t\t\t\t<ul class=\"block\">\r\n\t\t\t\t\t<li class=\"pause\" id=\"playpause\">&nbsp;</li>\r\n\t\t\t\t</ul>\r\n\t\t\t</div>\r\n\t\t\t<div id=\"chart-body-container\">\r\n\t\t\t\t<div class=\"chart-body\">\r\n\t\t\t\t\t<div class=\"chart-control left\">\r\n"));
        Write(new HtmlString("\t\t\t\t\t\t"));
        Write(Html.Partial("_icon", new IconModel("leftarrow-light", "", "left")));
        Write(new HtmlString("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t<div id=\"charts\"></div>\r\n\t\t\t\t\t<div class=\"chart-control right\">\r\n"));
        Write(new HtmlString("\t\t\t\t\t\t"));
        Write(Html.Partial("_icon", new IconModel("rightarrow-light", "", "right")));
        Write(new HtmlString("\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t\t<div id=\"breakdown-table\">\r\n\t\t\t<div class=\"chooser\">\r\n\t\t\t\t<ul>\r\n\t\t\t\t\t<li class=\"label\" title=\"Select a filter Method\"> Breakdown by: </li>\r\n\t\t\t\t</ul>\r\n\t\t\t</div>\r\n\t\t\t<div id=\"details-container\">\r\n\t\t\t\t<div id=\"details\">\r\n\r\n\t\t\t\t</div>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n\t<script>\r\n\t\t\tvar intialData = {\r\n\t\t\t\trootUrl: \""));
        Write(Url.Action("Index", "Scorecard"));
        Write(new HtmlString("\",\r\n\t\t\t\tbyCount: "));
        Write(json(byCount));
        Write(new HtmlString(",\r\n\t\t\t\tisKanban: "));
        Write(json(isKanban));
        Write(new HtmlString(",\r\n\t\t\t\tnoTransitions: "));
        Write(json(noTransitions));
        Write(new HtmlString(",\r\n\t\t\t\tshowWeekends: "));
        Write(json(showWeekends));
        Write(new HtmlString(",\r\n\t\t\t\ttheme: "));
        Write(json(theme));
        Write(new HtmlString(",\r\n\t\t\t\tfontFamily: "));
        Write(json(fontFamily));
        Write(new HtmlString(",\r\n\t\t\t\tfontSize: "));
        Write(json(fontSize));
        Write(new HtmlString(",\r\n\t\t\t}\r\n\t\t\tV1Next.entryPoints.Scorecard.initializeScorecard(intialData);\r\n\t</script>\r\n\r\n"));
        InstrumentClient();
        Write(new HtmlString("\r\n"));
        Write(new HtmlString("\t"));
        Write(RenderScriptSite());
        Write(new HtmlString("\r\n</body>\r\n</html>\r\n"));
        }
	}
}
