namespace ASP
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.Mvc;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Report/Report.cshtml")]
    public class _Views_Report_Report_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Report_Report_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

object sessionContext = ViewData["sessionContext"],systemSettings = ViewData["systemSettings"];
string report = (string)ViewData["report"], reportId = (string)ViewData["reportId"], helpLink = (string)ViewData["helpLink"];

ElviRa.Web.Models.UI.PrintingModel printing = (ElviRa.Web.Models.UI.PrintingModel)ViewData["printing"];

WriteLiteral("\r\n\r\n<script");

WriteAttribute("src", Tuple.Create(" src=\"", 368), Tuple.Create("\"", 418)
            
            #line 11 "..\..\Views\Report\Report.cshtml"
, Tuple.Create(Tuple.Create("", 374), Tuple.Create<System.Object, System.Int32>(script("jslibs/moment-with-locales.min.js")
            
            #line default
            #line hidden
, 374), false)
);

WriteLiteral("></script>\r\n<div");

WriteLiteral(" class=\"buttoncontainer bc-main\"");

WriteLiteral(">\r\n\t<a");

WriteLiteral(" id=\'print\'");

WriteLiteral(" class=\'alt-btn\'");

WriteLiteral(">");

            
            #line 13 "..\..\Views\Report\Report.cshtml"
               Write(l("Link'PrintView"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n</div>\r\n<div");

WriteLiteral(" class=\"chartTitleContainer\"");

WriteLiteral(">\r\n\t<h1");

WriteAttribute("id", Tuple.Create(" id=\"", 574), Tuple.Create("\"", 597)
, Tuple.Create(Tuple.Create("", 579), Tuple.Create("chartTitle-", 579), true)
            
            #line 16 "..\..\Views\Report\Report.cshtml"
 , Tuple.Create(Tuple.Create("", 590), Tuple.Create<System.Object, System.Int32>(report
            
            #line default
            #line hidden
, 590), false)
);

WriteLiteral(" class=\"reportTitle\"");

WriteLiteral("></h1>\r\n</div>\r\n\r\n<div");

WriteLiteral(" id=\"reportContainer\"");

WriteLiteral(" class=\"section-body\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" id=\"filterContainer\"");

WriteLiteral(" class=\"report-configurations\"");

WriteLiteral("></div>\r\n\t<div");

WriteLiteral(" id=\"chartContainer\"");

WriteLiteral(" class=\"report\"");

WriteLiteral(" style=\"min-width: 310px; height: 500px; margin: 0 auto; margin-top: 20px;\"");

WriteLiteral(">\r\n\t</div>\r\n\t<div");

WriteLiteral(" id=\"tableContainer\"");

WriteLiteral(" class=\"report\"");

WriteLiteral(" style=\"min-width: 310px; margin: 0 auto; margin-top: 20px;\"");

WriteLiteral(">\r\n\t</div>\r\n\t<div");

WriteLiteral(" id=\"instructions\"");

WriteLiteral(" class=\"report\"");

WriteLiteral(" style=\"min-width: 310px; margin: 0 auto; margin-top: 20px;\"");

WriteLiteral(">\r\n\t\t<h2");

WriteLiteral(" class=\"defaultInstructions\"");

WriteLiteral(">\r\n\t\t\tPlease select your filters and press\r\n\t\t\t<span");

WriteLiteral(" class=\"go\"");

WriteLiteral(">\r\n\t\t\t\t\"GO\"\r\n\t\t\t</span>\r\n\t\t\tto run the report, or get\r\n\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 1246), Tuple.Create("\"", 1262)
            
            #line 25 "..\..\Views\Report\Report.cshtml"
, Tuple.Create(Tuple.Create("", 1253), Tuple.Create<System.Object, System.Int32>(helpLink
            
            #line default
            #line hidden
, 1253), false)
);

WriteLiteral(" class=\"help\"");

WriteLiteral(" target=\"_blank\"");

WriteLiteral(">\r\n\t\t\t\tHelp\r\n\t\t\t</a>\r\n\t\t</h2>\r\n\t</div>\r\n</div>\r\n\r\n<script>\r\n\r\n\tvar sessionContext = ");

            
            #line 35 "..\..\Views\Report\Report.cshtml"
                Write(attributablejson(sessionContext));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar systemSettings = ");

            
            #line 36 "..\..\Views\Report\Report.cshtml"
                   Write(attributablejson(systemSettings));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar report = \"");

            
            #line 37 "..\..\Views\Report\Report.cshtml"
             Write(new HtmlString(HttpUtility.JavaScriptStringEncode(report)));

            
            #line default
            #line hidden
WriteLiteral("\";\r\n\tvar reportID = \"");

            
            #line 38 "..\..\Views\Report\Report.cshtml"
               Write(new HtmlString(HttpUtility.JavaScriptStringEncode(reportId)));

            
            #line default
            #line hidden
WriteLiteral("\";\r\n\r\n\tV1Next.entryPoints.Reports.InjectNonReduxReport($(\"#filterContainer\"),$(\"#" +
"chartContainer\"),$(\"#chartTitle-");

            
            #line 40 "..\..\Views\Report\Report.cshtml"
                                                                                                            Write(new HtmlString(HttpUtility.JavaScriptStringEncode(report)));

            
            #line default
            #line hidden
WriteLiteral("\"),$(\"#tableContainer\"), report, reportID, sessionContext, systemSettings)\r\n\r\n\t$(fun" +
"ction(){\r\n\t\t$(document).off(\"click\", \"#print\");\r\n\t\t$(document).on(\"click\", \"#print\","+
" function(){\r\n\t\t\tV1Next.Highcharts().then(function (Highcharts) {\r\n\t\t\t\tvar chartCont" +
"ainer = $(\"#chartContainer\");\r\n\t\t\t\tif (chartContainer.children().length==1){\r\n\t\t\t\t\tvar" +
" height = chartContainer.height();\r\n\t\t\t\t\tvar width = chartContainer.width();\r\n\t\t\t\t\t_.las" +
"t(Highcharts.charts).setSize(width, height * 0.7, false);\r\n\t\t\t\t\t$(\"#reportContainer\").print" +
"();\r\n\t\t\t\t\t_.last(Highcharts.charts).setSize(width, height, true);\r\n\t\t\t\t}\r\n\t\t\t});\r\n\t\t}" +
");\r\n\t});\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
