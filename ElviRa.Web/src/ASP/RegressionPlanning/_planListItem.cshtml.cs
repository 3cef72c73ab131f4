namespace ASP {
    using System;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/_planListItem.cshtml")]
    public class _Views_RegressionPlanning__planListItem_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

#line hidden
        public _Views_RegressionPlanning__planListItem_cshtml() {
        }
        public override void Execute() {
NavigationModel.Plan plan = (NavigationModel.Plan)ViewData["plan"];

			var addRegressionSuiteLinkUrl = UrlResolver.GadgetPath("/Gadgets/AddRegressionSuite");


WriteLiteral("\r\n\r\n<li");

WriteLiteral(" class=\"plan-item\"");

WriteLiteral(">\r\n\t<h3");

WriteAttribute("id", Tuple.Create(" id=\"", 164), Tuple.Create("\"", 186)
, Tuple.Create(Tuple.Create("", 169), Tuple.Create<System.Object, System.Int32>(plan.HeadingID
, 169), false)
);

WriteLiteral(" class=\"flex items-center\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_icon", new IconModel("regression-plan", "\'regression-plan\'", "asset-icon")));

WriteLiteral("\r\n\t\t<a");

WriteLiteral(" class=\"break-words ml-2\"");

WriteLiteral(" target=\"#content-container\"");

WriteAttribute("href", Tuple.Create(" href=\"", 368), Tuple.Create("\"", 386)
, Tuple.Create(Tuple.Create("", 375), Tuple.Create<System.Object, System.Int32>(plan.Url
, 375), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

      Write(Html.Encode(plan.Title));

WriteLiteral("\r\n\t\t</a>\r\n\t</h3>\r\n\t<div>\r\n\t\t<ul");

WriteLiteral(" class=\"plan-regression-suites\"");

WriteLiteral(">\r\n");

          foreach (var regressionSuite in plan.RegressionSuites) {

WriteLiteral("\t\t\t\t<li");

WriteLiteral(" class=\"suite-item flex items-center\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

             Write(Html.Partial("_icon", new IconModel("regression-suite", "\'regression-suite\'", "asset-icon")));

WriteLiteral("\r\n\t\t\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 694), Tuple.Create("\"", 770)
, Tuple.Create(Tuple.Create("", 701), Tuple.Create<System.Object, System.Int32>(Url.Action("Show", "RegressionSuite", new { id = regressionSuite.OidToken })
, 701), false)
);

WriteLiteral("\r\n\t\t\t\t\t   data-regression-suite-id=\"");

                                    Write(regressionSuite.OidToken);

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t\t\t   target=\"#content-container\"");

WriteLiteral("\r\n\t\t\t\t\t   class=\"regression-suite-link break-words ml-2\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t");

          Write(regressionSuite.Name);

WriteLiteral("\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</li>\r\n");

          }

WriteLiteral("\r\n\t\t\t<li");

WriteLiteral(" id=\"last-in-list\"");

WriteLiteral(" class=\"suite-item  flex items-center\"");

WriteLiteral(">\r\n");

             if (plan.CanAddSuites) {
              Write(Html.Partial("_icon", new IconModel("regression-suite", "", "asset-icon")));

WriteLiteral("\t\t\t\t\t<a");

WriteLiteral(" data-id=\"new-regression-suite-link-");

                                                    Write(plan.Oid);

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t\t\t   class=\"new-regression-suite-link regression-suite-link ml-2\"");

WriteAttribute("href", Tuple.Create("\r\n\t\t\t\t\t   href=\"", 1281), Tuple.Create("\"", 1333)
, Tuple.Create(Tuple.Create("", 1297), Tuple.Create<System.Object, System.Int32>(addRegressionSuiteLinkUrl
, 1297), false)
, Tuple.Create(Tuple.Create("", 1310), Tuple.Create("&ContextOid=", 1310), true)
, Tuple.Create(Tuple.Create("", 1322), Tuple.Create<System.Object, System.Int32>(plan.Oid
, 1322), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

          Write(l("Link'NewRegressionSuite"));

WriteLiteral("\r\n\t\t\t\t\t</a>\r\n");

             }

WriteLiteral("\r\n\t\t\t</li>\r\n\t\t</ul>\r\n\t</div>\r\n\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t\t$(document).ready(function () {\r\n\t\t\tvar anchor = $(\"[data-id=\'new-regre" +
"ssion-suite-link-");

      Write(plan.Oid);

WriteLiteral("\']\")[0];\r\n\t\t\t$(\"[data-id=\'new-regression-suite-link-");

                                Write(plan.Oid);

WriteLiteral("\']\").click(onNewRegressionSuiteClicked.bind(anchor, \"");

                                                                 Write(plan.Oid);

WriteLiteral("\"));\r\n\t\t});\r\n\t</script>\r\n</li>\r\n");

        }
    }
}
