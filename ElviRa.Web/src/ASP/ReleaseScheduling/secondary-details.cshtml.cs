#pragma warning disable 1591
namespace ASP
{
    using System.Text;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using ElviRa.Web;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models.ReleasePlanning;
    using ElviRa.Web.Services;
    using ElviRa.Web.Views;
    using System.Web.WebPages.Html;
    using WebActivatorEx;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/secondary-details.cshtml")]
    public class _Views_ReleaseScheduling_secondary_details_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_ReleaseScheduling_secondary_details_cshtml()
        {
        }

        public override void Execute()
        {

  var dto = (ReleaseSchedulingDetailsDto)ViewData["details"];
  var visibleAssets = (Visiblity)ViewData["assets"];

WriteLiteral("\r\n<div");

WriteLiteral(" class=\"summary-details\"");

WriteLiteral(">\r\n");

  if (visibleAssets.EpicsVisible)
  {

WriteLiteral("\t<table>\r\n\t\t<tr>\r\n\t\t\t<td></td>\r\n\t\t\t<td>");

         
        Write(l("Swag"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         
        Write(l("Count"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         
        Write(l("Unswagged"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         
        Write(l("ReleaseScheduling'PercentWithSwag"));

WriteLiteral("</td>\r\n\t\t</tr>\r\n\t\t<tr>\r\n\t\t\t<td");

WriteLiteral(" class=\"epic\"");

WriteLiteral(">");

       
        Write(l("Plural'Epic"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.EpicOpenSwag);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.EpicCount);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.EpicWithNoSwag);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.EpicPercentWithSwag);

WriteLiteral("</td>\r\n\t\t</tr>\r\n\t</table>\r\n");

  }

WriteLiteral("\r\n\t<table>\r\n\t\t<tr>\r\n\t\t\t<td></td>\r\n\t\t\t<td>");

         
        Write(l("Estimate"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         
        Write(l("Count"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         
        Write(l("Unestimated"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         
        Write(l("ReleaseScheduling'PercentWithEstimate"));

WriteLiteral("</td>\r\n\t\t</tr>\r\n");

        if (visibleAssets.StoriesVisible) {

WriteLiteral("\t\t<tr>\r\n\t\t\t<td");

WriteLiteral(" class=\"story\"");

WriteLiteral(">");

         
            Write(l("Plural'Story"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(string.Format("{0:N}", dto.StoryEstimate));

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.StoryCount);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.StoryWithNoEstimate);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.StoryPercentWithEstimate);

WriteLiteral("</td>\r\n\t\t</tr>\r\n");

        }

WriteLiteral("\r\n");

        if (visibleAssets.DefectsVisible) {

WriteLiteral("\t\t<tr>\r\n\t\t\t<td");

WriteLiteral(" class=\"defect\"");

WriteLiteral(">");

         
            Write(l("Plural'Defect"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(string.Format("{0:N}", dto.DefectEstimate));

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.DefectCount);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.DefectWithNoEstimate);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.DefectPercentWithEstimate);

WriteLiteral("</td>\r\n\t\t</tr>\r\n");

        }

WriteLiteral("\r\n");

        if (visibleAssets.TestSetsVisible)
        {

WriteLiteral("\t\t<tr>\r\n\t\t\t<td");

WriteLiteral(" class=\"testset\"");

WriteLiteral(">");

         
            Write(l("Plural'TestSet"));

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(string.Format("{0:N}", dto.TestSetEstimate));

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.TestSetCount);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.TestSetWithNoEstimate);

WriteLiteral("</td>\r\n\t\t\t<td>");

         Write(dto.TestSetPercentWithEstimate);

WriteLiteral("</td>\r\n\t\t</tr>\r\n");

        }

WriteLiteral("\r\n\t</table>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
