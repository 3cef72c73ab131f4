/*
 * Renders a new report entity by passing the controller's MVC controller and action names to
 * IceNineViewRenderer, together with an anonymous object holding the report's name, type, id,
 * filter values and settings.
 */
using System.Web.UI;
using ElviRa.Utility;
using ElviRa.Web.Controls;
using ElviRa.Web.Reports;
using ElviRa.Web.Util;
using System.Web.UI.WebControls;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.MetaRender
{
    public class NewReportEntityRenderer : BaseReversingRenderer<NewReportEntityController>
    {
        public NewReportEntityRenderer(string id) : base(id) { }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            var routingInfo = Controller.MvcRoutingInfo;
            // The property names are inferred from the routingInfo members, so renaming one of
            // those members renames the value handed over.
            new IceNineViewRenderer(routingInfo.Controller, routingInfo.Action, new
            {
                routingInfo.ReportName,
                routingInfo.ReportType,
                routingInfo.ReportId,
                routingInfo.FilterValues,
                routingInfo.Settings
            }).Render(writer);
        }
    }
}
