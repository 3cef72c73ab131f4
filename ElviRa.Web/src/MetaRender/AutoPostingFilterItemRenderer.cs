/*
 * Wraps the control produced by the controller's filter item in a div with 10px inline padding.
 * The control is built with the shared script site and a fixed client-side Filter(event) call
 * string.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;

namespace ElviRa.Web.MetaRender
{
    public class AutoPostingFilterItemRenderer : BaseRefreshableRenderer<ElviRa.Web.MetaControllers.IAutoPostingFilterItemController>
    {
        public AutoPostingFilterItemRenderer(string id) : base(id) { }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            var div = new V1Div("filter item");
            div.Attributes.Add("style", "padding: 10px");
            IFilterControl fc = Controller.FilterItem.GetControl(ScriptSite, "V1Next.Gadgets.Filters.TaskBoard.Filter(event)");
            div.AddControl(fc);
            div.Render(writer);
        }
    }
}
