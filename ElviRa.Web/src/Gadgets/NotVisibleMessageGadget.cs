/*
 * Renders a single localized heading inside a "not-visible-message" div. The message key is
 * "Label'" followed by the gadget's GadgetType, so subclasses that add no members differ only
 * through that value. Localizer must be set before TopLevelElement is read.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public abstract class NotVisibleMessageGadget : Gadget, INeedLocalizer {
        protected override ICompositeRenderable TopLevelElement {
            get {
                var topLevelDiv = new V1Div("not-visible-message") { CreateMessage() };
                AddStandardAttributes(topLevelDiv);
                return topLevelDiv;
            }
        }

        public ILocalizer Localizer { private get; set; }

        private IRenderable CreateMessage() {
            string messageText = Localizer.Resolve("Label'" + GadgetType);
            return new V1H1("message") { messageText };
        }
    }
}
