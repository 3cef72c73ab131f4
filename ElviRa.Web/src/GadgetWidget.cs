/*
 * Renders a configured gadget either inline or as a stub, and only while the optional enable
 * predicate holds. Inline rendering on a postback looks up parameters stored in the page's pending
 * updates under the stub gadget's ID and builds the gadget from them. Otherwise it starts from the
 * configured gadget path. In both cases the context asset token is added. StubGadgetWidget lets
 * the render mode be injected from outside instead of the fixed Inline default.
 */
using System.Collections;
using System.Web.UI;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public class GadgetWidget : Widget
    {
        /// <summary>
        /// With no "EnabledPredicate" configured the widget is always enabled; otherwise the
        /// predicate token is evaluated against this widget and its context asset.
        /// </summary>
        public bool Enabled {
            get {
                var enablePredicate = Config["EnabledPredicate"].Value;

                if (enablePredicate != null) {
                    var args = new PredicateArguments {Source = this, Asset = ContextAsset};
                    return Predicate.EvaluateToken(enablePredicate, args);
                }

                return true;
            }
        }

        protected virtual RenderMode Mode {
            get { return RenderMode.Inline; }
        }

        /// <summary>
        /// Sealed so subclasses change output only through Mode; a RenderMode other than Inline or
        /// Stub writes nothing.
        /// </summary>
        protected sealed override void InternalRender(HtmlTextWriter writer) {
            if(!Enabled)
                return;

            switch(Mode) {
                case RenderMode.Inline:
                    RenderInline(writer);
                    break;
                case RenderMode.Stub:
                    RenderStub(writer);
                    break;
            }
        }

        private void RenderStub(HtmlTextWriter writer) {
            var stubGadget = CreateStubGadget();
            stubGadget.Render(writer);
        }

        /// <summary>
        /// The stub's ID doubles as the key under which RenderInline finds posted parameters.
        /// </summary>
        private Gadget CreateStubGadget() {
            return Gadget.Create(typeof(StubGadget), Config["Gadget"].As<IStubSettings>(), null);
        }

        private void RenderInline(HtmlTextWriter writer) {
            IDictionary gadgetParams = null;

            // Only postbacks can have stored parameters; a first request always starts from the
            // configured path.
            if(Page.IsPostBack)
            {
                var stubgadget = CreateStubGadget();
                gadgetParams = (IDictionary) BasePage.PendingUpdates[stubgadget.ID];
            }

            var args = new GadgetParameters(gadgetParams);

            // The path is set only when nothing was stored, so on a postback the stored parameters
            // decide which gadget is built, while "Asset" is overwritten with the current context
            // asset either way.
            if(gadgetParams == null)
                args["gadget"] = Config["Gadget"].Path;

            if(ContextAsset != null) 
                args["Asset"] = ContextAsset.Oid.Token;

            var gadget = args.Gadget;
            gadget.Render(writer);
        }
    }

    /// <summary>
    /// RenderMode has a public setter and a private getter, so it is filled by injection and read
    /// only through Mode.
    /// </summary>
    public class StubGadgetWidget : GadgetWidget, Injection.INeedRenderMode {
        protected override RenderMode Mode {
            get { return RenderMode; }
        }

        public RenderMode RenderMode { private get; set; }
    }
}
