#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using RazorGenerator.Mvc;
    using ElviRa.Web;
    using ElviRa;
    using ElviRa.Web.Models;
    using ElviRa.Web.Util;
    
    [PageVirtualPath("~/Views/PlanningRoom/ConfigureMascot.cshtml")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    public class _Views_PlanningRoom_ConfigureMascot_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_PlanningRoom_ConfigureMascot_cshtml() {
        }
        public override void Execute() {

 
var mascot = (ImageViewModel)ViewData["planningRoomMascot"];

WriteLiteral("\r\n\r\n<h3>");

               Write(l("PlanningRoom'Configure'Mascot'Intro'Title"));

WriteLiteral("</h3>\r\n<div");

WriteLiteral(" id=\"planningroom_properties_configurator\"");

WriteLiteral(" class=\"room_property_configurator\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"intro\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

    Write(Html.Raw(l("PlanningRoom'Configure'Mascot'Intro'Body")));

WriteLiteral("\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"property-group\"");

WriteLiteral(">\r\n\t\t<label");

WriteLiteral(" name=\"title_label\"");

WriteLiteral(">");

                              Write(l("Dialog'Title'Mascot"));

WriteLiteral("</label>\r\n");

WriteLiteral("\t\t");

      Write(Html.Partial("_avatar-upload", new ViewDataDictionary{ {"image", mascot}}));

WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
