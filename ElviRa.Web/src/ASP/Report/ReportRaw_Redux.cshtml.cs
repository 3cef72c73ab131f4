namespace ASP
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.Mvc;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Report/ReportRaw_Redux.cshtml")]
    public class _Views_Report_ReportRaw_Redux_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Report_ReportRaw_Redux_cshtml()
        {
        }
        public override void Execute()
        {

object sessionContext = ViewData["sessionContext"],systemSettings = ViewData["systemSettings"],localizations = ViewData["localizations"];
string report = (string)ViewData["report"],reportId = (string)ViewData["reportId"];
object reportApiUrls = ViewData["reportApiUrls"];

WriteLiteral("\r\n\r\n<script");

WriteAttribute("src", Tuple.Create(" src=\"", 324), Tuple.Create("\"", 374)
            
            #line 8 "..\..\Views\Report\ReportRaw_Redux.cshtml"
, Tuple.Create(Tuple.Create("", 330), Tuple.Create<System.Object, System.Int32>(script("jslibs/moment-with-locales.min.js")
            
            #line default
            #line hidden
, 330), false)
);

WriteLiteral("></script>\r\n\r\n\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 394), Tuple.Create("\"", 424)
            
            #line 10 "..\..\Views\Report\ReportRaw_Redux.cshtml"
 , Tuple.Create(Tuple.Create("", 399), Tuple.Create<System.Object, System.Int32>(reportId
            
            #line default
            #line hidden
, 399), false), Tuple.Create(Tuple.Create("", 410), Tuple.Create("chartContainer", 410), true)
);

WriteLiteral(" class=\"report embeddedChartContainer\"");

WriteLiteral(" style=\"width: 100%; height: 100%; margin: 0 auto;\"");

WriteLiteral(">\r\n\t</div>\r\n\r\n\r\n<script>\r\n\r\n\tmoment.locale(V1.Config.culture);\r\n\tvar sessionContext = ");

            
            #line 19 "..\..\Views\Report\ReportRaw_Redux.cshtml"
                Write(attributablejson(sessionContext));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar systemSettings = ");

            
            #line 20 "..\..\Views\Report\ReportRaw_Redux.cshtml"
                   Write(attributablejson(systemSettings));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar localizations = ");

            
            #line 21 "..\..\Views\Report\ReportRaw_Redux.cshtml"
                    Write(attributablejson(localizations));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar apiUrls = ");

            
            #line 22 "..\..\Views\Report\ReportRaw_Redux.cshtml"
              Write(attributablejson(reportApiUrls));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\tvar report = \"");

            
            #line 23 "..\..\Views\Report\ReportRaw_Redux.cshtml"
             Write(new HtmlString(HttpUtility.JavaScriptStringEncode(report)));

            
            #line default
            #line hidden
WriteLiteral("\";\r\n\tvar reportID = \"");

            
            #line 24 "..\..\Views\Report\ReportRaw_Redux.cshtml"
               Write(new HtmlString(HttpUtility.JavaScriptStringEncode(reportId)));

            
            #line default
            #line hidden
WriteLiteral("\";\r\n\r\n\tvar initData = {\r\n\t\tapiUrls: apiUrls.concat([\r\n\t\t\t{\r\n\t\t\t\tname: \'rep" +
"orts.storeFilters\',\r\n\t\t\t\turl: \"");

            
            #line 29 "..\..\Views\Report\ReportRaw_Redux.cshtml"
               Write(UrlResolver.WebApi("ReportFilterStore"));

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\t{\r\n\t\t\t\tname: \'reports.retrieveFilters\',\r\n\t\t\t\turl: \"");

            
            #line 32 "..\..\Views\Report\ReportRaw_Redux.cshtml"
               Write(UrlResolver.WebApi("ReportFilterRetrieve"));

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\t{\r\n\t\t\t\tname: \'v1.rest\',\r\n\t\t\t\turl: \"");

            
            #line 35 "..\..\Views\Report\ReportRaw_Redux.cshtml"
               Write(UrlResolver.V1Rest());

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\t{\r\n\t\t\t\tname: \'v1.query\',\r\n\t\t\t\turl: \"");

            
            #line 38 "..\..\Views\Report\ReportRaw_Redux.cshtml"
               Write(UrlResolver.V1Query());

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\t\t\t}\r\n\t\t]),\r\n\t\tlocalizations: localizations,\r\n\t\tsessionContext: sessionCo" +
"ntext,\r\n\t\tsystemSettings: systemSettings,\r\n\t\treportConfig: {\r\n\t\t\treportID: report,\r\n\t\t" +
"\tpanels: [],\r\n\t\t\tcurrentDashboardChartID: 1,\r\n\t\t\tv1LogoUrl: \"");

            
            #line 45 "..\..\Views\Report\ReportRaw_Redux.cshtml"
                              Write(img("gardezo_v1logo.png"));

            
            #line default
            #line hidden
WriteLiteral("\"\r\n\t\t}\r\n\t};\r\n\r\n\tV1Next.entryPoints.Reports.RenderEmbeddedChart(document.getEleme" +
"ntById(\"");

            
            #line 48 "..\..\Views\Report\ReportRaw_Redux.cshtml"
                             Write(new HtmlString(HttpUtility.JavaScriptStringEncode(reportId)));

            
            #line default
            #line hidden
WriteLiteral("chartContainer\"), initData);\r\n</script>\r\n");

        }
    }
}
#pragma warning restore 1591
