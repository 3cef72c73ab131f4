namespace ASP {
    using System;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/UI.cshtml")]
    public class _Views_RegressionPlanning_UI_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

#line hidden
        public _Views_RegressionPlanning_UI_cshtml() {
        }
        public override void Execute() {
WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\r\n\t$.widget(\"ui.regressionSuites\", {\r\n\t\t_init: function () {\r\n\t\t\tthis." +
"element.find(\"a.regression-suite-link\").data(\"plan-regression-suites\", this.el" +
"ement).click(function () {\r\n\t\t\t\t$(\"#content-container\").data(\"plan-regressi" +
"on-suites\", $(this).data(\"plan-regression-suites\"));\r\n\t\t\t});\r\n\t\t},\r\n\r\n\t" +
"\tadd: function (regressionSuite) {\r\n\t\t\tvar link = $(\"<a href=\" + this.optio" +
"ns.url + \"?id=\" + regressionSuite.OidToken + \" target=\\\"#content-container\\\" " +
"class=\\\"regression-suite-link\\\" data-regression-suite-id=\" + regressionSuite" +
".OidToken + \"></a>\");\r\n\t\t\tlink.text(regressionSuite.Name);\r\n\t\t\tthis.elem" +
"ent.find(\"#last-in-list\").before($('<li class=\"suite-item\">').append(link));\r" +
"\n\t\t\tlink.click();\r\n\t\t},\r\n\r\n\t\tupdate: function (regressionSuite) {\r\n\t\t" +
"\tvar link = this.element.find(\"[data-regression-suite-id='\" + regressionSuite" +
".OidToken + \"']\").first();\r\n\t\t\tlink.text(regressionSuite.Name);\r\n\t\t\tlink" +
".click();\r\n\t\t}\r\n\t});\r\n\t\r\n\t$(document).delegate(\".plan-regression-suites" +
" .suite-item\", \"click\", function() {\r\n\t\t$(\".plan-regression-suites .suite-" +
"item\").removeClass(\"selected\");\r\n\t\t$(this).addClass(\"selected\");\r\n\t});\r\n" +
"\t\r\n</script>\r\n\r\n<div");

WriteLiteral(" id=\"regression-planning-ui\"");

WriteLiteral(" class=\"i9\"");

WriteLiteral(">\r\n");

      Html.RenderAction("Index", "RegressionPlanning");

WriteLiteral("\r\n\t<div");

WriteLiteral(" id=\"content-container-wrapper\"");

WriteLiteral(" class=\"ui-corner-left\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" id=\"content-container\"");

WriteLiteral(" data-href=\"");

      Write(Url.Action("Blank"));

WriteLiteral("\"");

WriteLiteral(">\r\n");

      Html.RenderAction("Blank", "RegressionPlanning");

WriteLiteral(" \r\n\t\t</div>\r\n\t\t<p");

WriteLiteral(" class=\"clear\"");

WriteLiteral("> </p>\r\n\t</div>\r\n\t\r\n\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t\t$(function () {\r\n\t\t\tV1.Uses(\'jQuery.spanchor\');\r\n\t\t\t$(\'#regression-plan" +
"ning-ui\').spanchor();\r\n\t\t})\r\n\t</script>\r\n</div>\r\n\r\n");

        }
    }
}
