/*
 * Renders an action menu for its controller. It first registers every script the controller lists,
 * then writes an optional localized H3 heading, and then writes a menu built from the controller's
 * actions and button type. The heading and the menu share this renderer's script site.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.MetaRender
{
    public class ActionMenuRenderer : BaseReversingRenderer<IActionMenuController>
    {
        public ActionMenuRenderer(string id) : base(id) { }

        protected override void InternalRender(HtmlTextWriter writer) {
            foreach (string uses in Controller.Uses) ScriptSite.Uses(uses);
            if (Label != null) {
                string text = Global.Loc.Resolve(Label);
                V1Element elm = new V1Element(HtmlTextWriterTag.H3);
                elm.AddControl(text);
                elm.Render(writer);
            }
            BuildMenu().Render(writer);
        }

        private IRenderable BuildMenu() {
            FluffyActionMenu fyl = new FluffyActionMenu(ScriptSite);
            fyl.MenuButtonType = Controller.ButtonType;
            foreach (FluffyAction fa in Controller.Actions)
                fyl.AddAction(fa);
            return fyl;
        }

        public override bool WillRenderContent
        {
            // Zero actions gives false even when a label is set.
            get { return Controller.Actions.Count > 0; }
        }

        private string Label
        {
            get { return Controller.Label; }
        }
    }
}
