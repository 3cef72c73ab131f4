/*
 * Shows one configured message in a div of class messagewidget. The Message setting is localized,
 * and any Class setting is added as an extra CSS class. Rendering the children writes only that
 * div.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web
{
    public class MessageWidget : Widget
    {
    	private V1Div MainDiv { get { return _div; } }
        private V1Div _div;

        protected override void InternalCreateChildControls()
        {
            _div = new V1Div("messagewidget");
            // _div is assigned first because RebuildControl reaches it through MainDiv.
            RebuildControl();
            base.InternalCreateChildControls();
        }

        private void RebuildControl()
        {
            // Clearing first keeps a repeated rebuild from stacking old content.
            MainDiv.ClearControls();
            string message = Config["Message"].Value;
            message = (message != null) ? Global.Loc.Resolve(message) : message;
            MainDiv.AddControl(message);

            string cssClass = Config["Class"].Value;
            if (cssClass != null)
            {
                MainDiv.AddClass(cssClass);
            }
        }

        protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer)
        {
            MainDiv.Render(writer);
        }
    }
}
