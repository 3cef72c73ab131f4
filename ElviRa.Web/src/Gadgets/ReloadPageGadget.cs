/*
 * Renders a hidden placeholder div and, only when the gadget has no errors, registers a script
 * that refreshes the window.
 */
using System.Linq;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets {
    public class ReloadPageGadget : Gadget {
        protected override ICompositeRenderable TopLevelElement {
            get {
                if(!Errors.Any()) {
                    ScriptSite.RegisterScript("V1_Window_Refresh()");
                }

                var div = new V1Div { "&nbsp;" };
                div.Attributes.Add("style", "display:none");
                return div;
            }
        }
    }
}
