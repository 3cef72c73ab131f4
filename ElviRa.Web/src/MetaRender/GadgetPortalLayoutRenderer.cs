/*
 * Renders a portal layout: one div holding an actions bar and a two-pane content area. The actions
 * bar gets a wrench link only when the controller allows customizing; clicking it opens a floating
 * gadget loaded from GadgetHref. The content area shows the left and right pane renderers side by
 * side in a one-row table when either of them will render, and otherwise shows the controller's
 * empty message.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender
{
    public class GadgetPortalLayoutRenderer : BaseReversingRenderer<IGadgetPortalLayoutController>, INeedUrlResolver
    {
        public GadgetPortalLayoutRenderer(string id) : base(id)
        {
        }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            var div = new V1Div("gadgetportallayout");
            div.AddControl(BuildActions(), BuildContent());
            div.Render(writer);
        }

        private IRenderable BuildActions()
        {
            var portalContainer = new V1Div("portal-container");
            var portalActions = new V1Div("portal actions");

            if (Controller.IsCustomizeVisible)
            {
                ScriptSite.Uses("V1.Gadgets.FloatingGadget");
                var wrenchLink = new V1Link("quick-action-wrench") { Href = "javascript://" };
                var iconWrench = new V1Svg(new IconModel("wrench"));
                wrenchLink.AddControl(iconWrench);

                string script = Web.ScriptSite.FormatScript("V1.Gadgets.FloatingGadget.ShowFloatingGadgetEvent(e, this, #, V1Next.Gadgets.GadgetPortalLayoutCustomizer.GetConfig())", GadgetHref);
                // The inner script is formatted first and then becomes the body of new
                // Function('e', ...), so e is the click event and this is the link.
                ScriptSite.RegisterScript("$id(#).click(new Function('e', #))", wrenchLink.ID, script);

                portalActions.AddControl(wrenchLink);
            }

            portalContainer.AddControl(portalActions);            
            return portalContainer;
        }

        private IRenderable BuildContent()
        {
            V1Div div = new V1Div("content");
            IRenderer left = Controller.LeftPaneRenderer;
            IRenderer right = Controller.RightPaneRenderer;
            // If either pane has content, both are placed, so an empty pane still gets its own
            // cell.
            if (left.WillRenderContent || right.WillRenderContent) {
                GridTable table = new GridTable("gplcontent");
                div.AddControl(table);
                GridRow row = table.NewRowInDefaultBody();
                row.NewCell("gpll").AddControl(left);
                row.NewCell("gplr").AddControl(right);
            }
            else {
                div.AddControl(Controller.EmptyMessage);
            }
            return div;
        }

        private String GadgetHref {
            get {
                IDictionary hash = new ListDictionary();
                hash["entity"] = ID;
                hash["gadget"] = Controller.CustomizeGadgetPath;
                // Built from the entity id and the controller's customize gadget path; UrlResolver
                // must be injected before a render that shows the wrench.
                return UrlResolver.GadgetPath(hash);
            }
        }
        public IUrlResolver UrlResolver { private get; set; }
    }
}
