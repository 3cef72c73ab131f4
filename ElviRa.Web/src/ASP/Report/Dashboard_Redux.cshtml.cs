namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    using ElviRa.Web.Models.UI;
    
    #line 1 "..\..\Views\Report\Dashboard_Redux.cshtml"
    
    #line default
    #line hidden
    using System.Web.WebPages.Html;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Report/Dashboard_Redux.cshtml")]
    public class _Views_Report_Dashboard_Redux_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
public override void Execute()
{
WriteLiteral("\r\n");

    
    #line 5 "..\..\Views\Report\Dashboard_Redux.cshtml"
  
	var sessionContext = ViewData["sessionContext"];
	var systemSettings = ViewData["systemSettings"];
	var localizations = ViewData["localizations"];
	var dashboard = (string)ViewData["dashboard"];
	var grids = (string[])ViewData["grids"];
	var gridStyle = (string)ViewData["gridStyle"];
	var charts = Html.Raw(ViewData["charts"]);
	var currentDashboardChartID = (int)ViewData["currentDashboardChartID"];
	var helpLink = (string)ViewData["helpLink"];

	var printingModel = (PrintingModel)ViewData["printing"];
	var reportApiUrls = ViewData["reportApiUrls"];


    
    #line default
    #line hidden
WriteLiteral("\r\n\r\n<script");

WriteAttribute("src", Tuple.Create(" src=\"", 668), Tuple.Create("\"", 718)
, Tuple.Create(Tuple.Create("", 674), Tuple.Create<System.Object, System.Int32>(script("jslibs/moment-with-locales.min.js"), 674), false)
);

WriteLiteral("></script>\r\n<div");

WriteLiteral(" id=\"fullContainer\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"buttoncontainer bc-main\"");

WriteLiteral(">\r\n\t\t<a");

WriteLiteral(" id=\'print\'");

WriteLiteral(" class=\'alt-btn\'");

WriteLiteral(">");

      Write(l("Link'PrintView"));

WriteLiteral("</a>\r\n\t</div>\r\n\r\n\r\n\t<div");

WriteLiteral(" class=\"dashboard\"");

WriteLiteral(">\r\n");

        
        #line 40 "..\..\Views\Report\Dashboard_Redux.cshtml"
 if (gridStyle == "before")
{

#line default
#line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"dashboardGridContainer\"");

WriteLiteral(" id=\"dashboardGridContainer\"");

WriteLiteral(">\r\n");

        
        #line 42 "..\..\Views\Report\Dashboard_Redux.cshtml"
			   
				foreach (var grid in grids){
					
					
        
        #line default
        #line hidden
        
        #line 44 "..\..\Views\Report\Dashboard_Redux.cshtml"
				  Write(RenderGadgetByProfilePath(grid));

        
        #line default
        #line hidden
        
        #line 44 "..\..\Views\Report\Dashboard_Redux.cshtml"
					 }

        
        #line default
        #line hidden
WriteLiteral("\t\t\t</div>\r\n");

        
        #line 46 "..\..\Views\Report\Dashboard_Redux.cshtml"
}

        
        #line default
        #line hidden
WriteLiteral("\r\n\t\t<div");

WriteLiteral(" id=\"dashboardContainer\"");

WriteLiteral(" class=\"dashboardContainer\"");

WriteLiteral("></div>\r\n\r\n");

        
        #line 49 "..\..\Views\Report\Dashboard_Redux.cshtml"
  if (gridStyle!="before") {

#line default
#line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"dashboardGridContainer\"");

WriteLiteral(" id=\"dashboardGridContainer\"");

WriteLiteral(">\r\n");

        
        #line 51 "..\..\Views\Report\Dashboard_Redux.cshtml"
			   
				foreach (var grid in grids){
					
					
        
        #line default
        #line hidden
        
        #line 53 "..\..\Views\Report\Dashboard_Redux.cshtml"
				  Write(RenderGadgetByProfilePath(grid));

        
        #line default
        #line hidden
        
        #line 53 "..\..\Views\Report\Dashboard_Redux.cshtml"
					 }

        
        #line default
        #line hidden
WriteLiteral("\t\t\t</div>\r\n");

        
        #line 55 "..\..\Views\Report\Dashboard_Redux.cshtml"
}

        
        #line default
        #line hidden
WriteLiteral("\t</div>\r\n</div>\r\n\r\n<script>\r\n\tmoment.locale(V1.Config.culture);\r\n\tvar sessionContext = ");

        
        #line 61 "..\..\Views\Report\Dashboard_Redux.cshtml"
          Write(attributablejson(sessionContext));

        
        #line default
        #line hidden
WriteLiteral(";\r\n\tvar systemSettings = ");

        
        #line 62 "..\..\Views\Report\Dashboard_Redux.cshtml"
          Write(attributablejson(systemSettings));

        
        #line default
        #line hidden
WriteLiteral(";\r\n\tvar localizations = ");

        
        #line 63 "..\..\Views\Report\Dashboard_Redux.cshtml"
         Write(attributablejson(localizations));

        
        #line default
        #line hidden
WriteLiteral(";\r\n\tvar dashboard = \"");

        
        #line 64 "..\..\Views\Report\Dashboard_Redux.cshtml"
            Write(dashboard);

        
        #line default
        #line hidden
WriteLiteral("\";\r\n\tvar gridStyle = \"");

        
        #line 65 "..\..\Views\Report\Dashboard_Redux.cshtml"
          Write(gridStyle);

        
        #line default
        #line hidden
WriteLiteral("\";\r\n\tvar grids = ");

        
        #line 66 "..\..\Views\Report\Dashboard_Redux.cshtml"
        Write(JsonEncode(grids));

        
        #line default
        #line hidden
WriteLiteral(";\r\n\tvar charts = ");

        
        #line 67 "..\..\Views\Report\Dashboard_Redux.cshtml"
         Write(charts);

        
        #line default
        #line hidden
WriteLiteral(";\r\n\tvar currentDashboardChartID = ");

        
        #line 68 "..\..\Views\Report\Dashboard_Redux.cshtml"
                Write(currentDashboardChartID);

        
        #line default
        #line hidden
WriteLiteral(";\r\n\tvar apiUrls = ");

        
        #line 69 "..\..\Views\Report\Dashboard_Redux.cshtml"
         Write(attributablejson(reportApiUrls));

        
        #line default
        #line hidden
WriteLiteral(";\r\n\tvar helpLink = \"");

        
        #line 70 "..\..\Views\Report\Dashboard_Redux.cshtml"
         Write(helpLink);

        
        #line default
        #line hidden
WriteLiteral("\";\r\n\r\n\tvar initData = {\r\n\t\tapiUrls: apiUrls.concat([\r\n\t\t\t{\r\n\t\t\t\tname: \'rep" +
"orts.storeFilters\',\r\n\t\t\t\turl: \"");

        
        #line 76 "..\..\Views\Report\Dashboard_Redux.cshtml"
             Write(UrlResolver.WebApi("ReportFilterStore"));

        
        #line default
        #line hidden
WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\t{\r\n\t\t\t\tname: \'reports.retrieveFilters\',\r\n\t\t\t\turl: \"");

        
        #line 80 "..\..\Views\Report\Dashboard_Redux.cshtml"
             Write(UrlResolver.WebApi("ReportFilterRetrieve"));

        
        #line default
        #line hidden
WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\t{\r\n\t\t\t\tname: \'v1.rest\',\r\n\t\t\t\turl: \"");

        
        #line 84 "..\..\Views\Report\Dashboard_Redux.cshtml"
             Write(UrlResolver.V1Rest());

        
        #line default
        #line hidden
WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\t{\r\n\t\t\t\tname: \'v1.query\',\r\n\t\t\t\turl: \"");

        
        #line 88 "..\..\Views\Report\Dashboard_Redux.cshtml"
             Write(UrlResolver.V1Query());

        
        #line default
        #line hidden
WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\t{\r\n\t\t\t\tname: \'v1.validvalues\',\r\n\t\t\t\turl: \"");

        
        #line 92 "..\..\Views\Report\Dashboard_Redux.cshtml"
             Write(UrlResolver.WebApi("ValidValues", new { id = "RELATION" }));

        
        #line default
        #line hidden
WriteLiteral("\"\r\n\t\t\t}\r\n\t\t]),\r\n\t\tlocalizations: localizations,\r\n\t\tsessionContext: sessionContex" +
"t,\r\n\t\tsystemSettings: systemSettings,\r\n\t\tdashboardConfig: {\r\n\t\t\tdashboardID: " +
"dashboard,\r\n\t\t\tgrids: grids,\r\n\t\t\tgridStyle: gridStyle,\r\n\t\t\tgridElement:" +
" document.getElementById(\'dashboardGridContainer\'),\r\n\t\t\tpanels: charts,\r\n\t\t\tcurr" +
"entDashboardChartID: currentDashboardChartID,\r\n\t\t\thelpLink: helpLink,\r\n\t\t\tv1Logo" +
"Url: \"");

        
        #line 106 "..\..\Views\Report\Dashboard_Redux.cshtml"
               Write(img("gardezo_v1logo.png"));

        
        #line default
        #line hidden
WriteLiteral("\"\r\n\t\t}\r\n\t};\r\n\r\n\tV1Next.entryPoints.Reports.RenderDashboard(document.getE" +
"lementById(\'dashboardContainer\'), initData);\r\n\r\n\t$(function () {\r\n\t    $(document)" +
".on(\"click\", \"#print\", function () {\r\n\t\t\tV1Next.Highcharts().then(function (Highcha" +
"rts) {\r\n\t\t\t\tvar definedCharts = _.filter(Highcharts.charts, _.identity);\r\n\t\t\t\tif (" +
"definedCharts.length > 0) {\r\n\t\t\t\t\tvar width = _.first(definedCharts).chartWidth;\r\n" +
"\t\t\t\t\tvar height = _.first(definedCharts).chartHeight;\r\n\t\t\t\t\t_.each(_.uniq(define" +
"dCharts), function (item) { item.setSize(width * 0.5, height * 0.6, false); });\r\n\t\t\t\t\tp" +
"rintDashboard();\r\n\t\t\t\t\t_.each(_.uniq(definedCharts), function (item) { item.setSize(wi" +
"dth, height, false); });\r\n\t\t\t\t} else {\r\n\t\t\t\t\tprintDashboard();\r\n\t\t\t\t}\r\n\t\t\t" +
"});\r\n\t\t});\r\n\r\n\t\tfunction printDashboard() {\r\n\t\t\tvar dashboardContainer = $(\'." +
"dashboardContainer\').clone();\r\n\t\t\tvar projectPath = $(\'.asset-link.pp\').clone();\r\n\t" +
"\t\tprojectPath.insertAfter(dashboardContainer.children()[0].firstChild);\r\n\t\t\tdashboard" +
"Container.print();\r\n\t\t}\r\n\t});\r\n</script>\r\n");

}
    }
}
