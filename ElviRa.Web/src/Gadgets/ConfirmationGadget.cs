/*
 * Renders a floating confirmation box with OK and Cancel links above a localized message chosen by
 * the Tag parameter. Each link publishes Confirmation/OK or Confirmation/Cancel through V1.Topics,
 * passing the gadget's parameters. The link IDs are also hooked for local click handling, and OK
 * receives focus. The Localizer setter must have run before TopLevelElement is read.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class ConfirmationGadget : Gadget, INeedLocalizer {
        private ILocalizer _localizer;

        public ILocalizer Localizer {
            set { _localizer = value; }
        }

        protected override ICompositeRenderable TopLevelElement {
            get {
                ScriptSite.Uses("V1.Topics");
                V1Link okLink = new V1Link { Text = _localizer.Resolve("Link'OK") };
                Widget.HookEvent(okLink, "click", ElviRa.Web.ScriptSite.FormatScript("V1.Topics.Publish('Confirmation/OK', #)", new object[] { Parameters }));
                V1Link cancelLink = new V1Link { Text = _localizer.Resolve("Link'Cancel") };
                Widget.HookEvent(cancelLink, "click", ElviRa.Web.ScriptSite.FormatScript("V1.Topics.Publish('Confirmation/Cancel', #)", new object[] { Parameters }));

                V1Div buttonContainer = new V1Div("buttoncontainer") {okLink, " | ", cancelLink};

                // The message key is Confirmation' followed by the Tag value.
                V1Div message = new V1Div("message") { _localizer.Resolve("Confirmation'" + (string)Parameters["Tag"]) };

                V1Div construct = new V1Div("confirmation floating") { buttonContainer, message };

                AddStandardAttributes(construct);

                ScriptSite.RegisterScript("V1Next.Common.Html.EventLocal.Click.Hook(#,#,#)", ID, okLink.ID, cancelLink.ID);

                ScriptSite.Uses("V1.Html");
                // Focus goes to the OK link.
                ScriptSite.RegisterScript("V1.Html.Focus(#)", okLink.ID);

                return construct;
            }
        }
    }
}
