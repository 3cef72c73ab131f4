#pragma warning disable 1591
namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using ElviRa.Web;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models.ReleasePlanning;
    using SummaryInfo = ElviRa.Web.Models.SummaryInfo;
    using ElviRa.Web.Services;
    using ElviRa.Web.Views;
    using System.Web.WebPages.Html;
    using WebActivatorEx;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/summary-info-list.cshtml")]
    public class _Views_ReleaseScheduling_summary_info_list_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_ReleaseScheduling_summary_info_list_cshtml()
        {
        }

        public override void Execute()
        {

 var summaryInfos = (IList<SummaryInfo>)ViewData["summaryInfos"];
 var currentScopeBucket = (SummaryInfo)ViewData["currentScopeBucket"];
 var newChildName = ViewData["newChildName"];
 var uiState = (ReleaseSchedulingUIState)ViewData["uiState"];
 var addProjectUrl = ViewData["addProjectUrl"];
 var areEpicsEnabled = (bool)ViewData["areEpicsEnabled"];

WriteLiteral("\r\n\r\n");

	if (areEpicsEnabled){

WriteLiteral("<div");

WriteLiteral(" class=\"bar-selector-row\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"selector-label\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

        Write(l("ReleaseScheduling'BarSelector'Label") + ":");

WriteLiteral("\r\n\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"selector-container\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"bar-selector-choice swag\"");

WriteLiteral(">");

      
            Write(l("Swag"));

WriteLiteral("</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"bar-selector-choice estimate\"");

WriteLiteral(">");

      
            Write(l("Estimate"));

WriteLiteral("</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"bar-selector-choice all chosen\"");

WriteLiteral(">");

      
            Write(l("V1Reports'All"));

WriteLiteral("</div>\r\n\t\t</div>\r\n</div>\r\n");

            }

WriteLiteral("\r\n<div");

WriteLiteral(" class=\"first-header header\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"header-row\"");

WriteLiteral(">\r\n\t\t<h2");

WriteLiteral(" class=\"panel-name\"");

WriteLiteral(">");

             
                Write(l("Label'UnscheduledWork"));

WriteLiteral("</h2>\r\n\t</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"bucket-list\"");

WriteLiteral(">\r\n");

Html.RenderAction("Bucket", new { summaryInfo = currentScopeBucket, uiState = uiState });

WriteLiteral("\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"header\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"header-row\"");

WriteLiteral(">\r\n\t\t<h2");

WriteLiteral(" class=\"panel-name\"");

WriteLiteral(">");

             
                Write(l("ReleaseScheduling'ChildProjects"));

WriteLiteral("</h2>\r\n\t\t<div");

WriteLiteral(" class=\"action-container\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"actions asset-actions create-btn\"");

WriteLiteral(">\r\n\t\t\t\t<a");

WriteAttribute("title", Tuple.Create(" title=\"", 1333), Tuple.Create("\"", 1363)
, Tuple.Create(Tuple.Create("", 1341), Tuple.Create<System.Object, System.Int32>(l("Link'Add Scope")
, 1341), false)
);

WriteLiteral(" class=\"quick-action-text default-action\"");

WriteLiteral(" _handler=\"quick\"");

WriteLiteral(" data-href=\"");


                         Write(addProjectUrl);

WriteLiteral("\"");

WriteLiteral(">");

                            Write(l("Link'Add New"));

WriteLiteral(" ");

             Write(newChildName);

WriteLiteral("</a>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"bucket-list children\"");

WriteLiteral(">\r\n");

foreach(var item in summaryInfos){

      Html.RenderAction("Bucket", new { summaryInfo = item, uiState = uiState });

 }

WriteLiteral("\r\n</div>\r\n\r\n");

	if(areEpicsEnabled)
	{

WriteLiteral("\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t$(\".bar-selector-choice\").click(function() {\r\n" +
"\t\t\t$(\".bar-selector-choice\").removeClass(\"chosen\");\r\n" +
"\t\t\t$(this).addClass(\"chosen\");\r\n" +
"\r\n" +
"\t\t\tif ($(this).hasClass(\"swag\")) {\r\n" +
"\t\t\t\t$('#side-panel').removeClass('estimate-chosen');\r\n" +
"\t\t\t\t$('#side-panel').addClass('swag-chosen');\r\n" +
"\t\t\t} else if ($(this).hasClass(\"estimate\")) {\r\n" +
"\t\t\t\t$('#side-panel').removeClass('swag-chosen');\r\n" +
"\t\t\t\t$('#side-panel').addClass('estimate-chosen');\r\n" +
"\t\t\t} else {\r\n" +
"\t\t\t\t$('#side-panel').removeClass('swag-chosen');\r\n" +
"\t\t\t\t$('#side-panel').removeClass('estimate-chosen');\r\n" +
"\t\t\t}\r\n" +
"\t\t});\r\n" +
"\t</script>\r\n");

	}

        }
    }
}
#pragma warning restore 1591
