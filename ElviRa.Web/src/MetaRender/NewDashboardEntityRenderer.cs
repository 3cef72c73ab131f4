/*
 * Renders a new dashboard entity by passing the controller's MVC controller and action names to
 * IceNineViewRenderer, together with an anonymous object of dashboard settings, and writing the
 * result to the given writer.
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
    public class NewDashboardEntityRenderer : BaseReversingRenderer<NewDashboardEntityController>
    {
        public NewDashboardEntityRenderer(string id) : base(id) {}

        protected override void InternalRender(HtmlTextWriter writer)
        {
            var routingInfo = Controller.MvcRoutingInfo;
            // The anonymous object's property names are inferred from the routingInfo members, so
            // renaming one of those members renames the value handed over.
            new IceNineViewRenderer(routingInfo.Controller, routingInfo.Action, new
            {
                routingInfo.DashboardName,
                routingInfo.DashboardType,
                routingInfo.Grids,
                routingInfo.GridStyle,
                routingInfo.AutoRun,
                routingInfo.FilterValues,
            }).Render(writer);
        }
    }
}
