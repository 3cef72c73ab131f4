namespace ASP
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.Mvc;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Report/ReportRaw.cshtml")]
    public class _Views_Report_ReportRaw_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Report_ReportRaw_cshtml()
        {
        }
        public override void Execute()
        {

object sessionContext = ViewData["sessionContext"],systemSettings = ViewData["systemSettings"];
string report = (string)ViewData["report"],reportId = (string)ViewData["reportId"];

            
            #line 4 "..\..\Views\Report\ReportRaw.cshtml"
  
    long ticks = DateTime.UtcNow.Ticks;

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<script");

WriteAttribute("src", Tuple.Create(" src=\"", 269), Tuple.Create("\"", 319)
            
            #line 7 "..\..\Views\Report\ReportRaw.cshtml"
, Tuple.Create(Tuple.Create("", 275), Tuple.Create<System.Object, System.Int32>(script("jslibs/moment-with-locales.min.js")
            
            #line default
            #line hidden
, 275), false)
);

WriteLiteral("></script>\r\n\r\n\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 339), Tuple.Create("\"", 378)
            
            #line 9 "..\..\Views\Report\ReportRaw.cshtml"
 , Tuple.Create(Tuple.Create("", 344), Tuple.Create<System.Object, System.Int32>(reportId
            
            #line default
            #line hidden
, 344), false), Tuple.Create(Tuple.Create("", 355), Tuple.Create<System.Object, System.Int32>(ticks
            
            #line default
            #line hidden
, 355), false), Tuple.Create(Tuple.Create("", 363), Tuple.Create("filterContainer", 363), true)
);

WriteLiteral(" class=\"report-configurations\"");

WriteLiteral("></div>\r\n\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 423), Tuple.Create("\"", 461)
            
            #line 10 "..\..\Views\Report\ReportRaw.cshtml"
 , Tuple.Create(Tuple.Create("", 428), Tuple.Create<System.Object, System.Int32>(reportId
            
            #line default
            #line hidden
, 428), false), Tuple.Create(Tuple.Create("", 439), Tuple.Create<System.Object, System.Int32>(ticks
            
            #line default
            #line hidden
, 439), false), Tuple.Create(Tuple.Create("", 447), Tuple.Create("chartContainer", 447), true)
);

WriteLiteral(" class=\"report\"");

WriteLiteral(" style=\"width: 100%; height: 100%; margin: 0 auto;\"");

WriteLiteral(">\r\n\t</div>\r\n\r\n\r\n<script>\r\n\r\n\tvar sessionContext = ");

            
            #line 18 "..\..\Views\Report\ReportRaw.cshtml"
                Write(attributablejson(sessionContext));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar systemSettings = ");

            
            #line 19 "..\..\Views\Report\ReportRaw.cshtml"
                   Write(attributablejson(systemSettings));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar report = \"");

            
            #line 20 "..\..\Views\Report\ReportRaw.cshtml"
             Write(new HtmlString(HttpUtility.JavaScriptStringEncode(report)));

            
            #line default
            #line hidden
WriteLiteral("\";\r\n\tvar reportID = \"");

            
            #line 21 "..\..\Views\Report\ReportRaw.cshtml"
               Write(new HtmlString(HttpUtility.JavaScriptStringEncode(reportId)));

            
            #line default
            #line hidden
WriteLiteral("\";\r\n\r\n\tV1Next.entryPoints.Reports.InjectNonReduxReport($(\"#");

            
            #line 23 "..\..\Views\Report\ReportRaw.cshtml"
                                       Write(new HtmlString(HttpUtility.JavaScriptStringEncode(reportId)));

            
            #line default
            #line hidden
            
            #line 23 "..\..\Views\Report\ReportRaw.cshtml"
                                                      Write(ticks);

            
            #line default
            #line hidden
WriteLiteral("filterContainer\"), $(\"#");

            
            #line 23 "..\..\Views\Report\ReportRaw.cshtml"
                                                                     Write(new HtmlString(HttpUtility.JavaScriptStringEncode(reportId)));

            
            #line default
            #line hidden
            
            #line 23 "..\..\Views\Report\ReportRaw.cshtml"
                                                                                Write(ticks);

            
            #line default
            #line hidden
WriteLiteral("chartContainer\"), $(\"#chartTitle-");

            
            #line 23 "..\..\Views\Report\ReportRaw.cshtml"
                                                                                                           Write(new HtmlString(HttpUtility.JavaScriptStringEncode(report)));

            
            #line default
            #line hidden
WriteLiteral("\"), $(\"#");

            
            #line 23 "..\..\Views\Report\ReportRaw.cshtml"
                                                                                                                      Write(new HtmlString(HttpUtility.JavaScriptStringEncode(reportId)));

            
            #line default
            #line hidden
WriteLiteral("tableContainer\"), report, reportID, sessionContext, systemSettings)\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
