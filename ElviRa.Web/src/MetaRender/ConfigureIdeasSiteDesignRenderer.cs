/*
 * Renders the site-design screen by writing the controller's header section and then its footer
 * section, but only when innovations are enabled; otherwise it writes nothing.
 */
using System.Web.UI;
using ElviRa.Web.Controls;

namespace ElviRa.Web.MetaRender {
    public class ConfigureIdeasSiteDesignRenderer : BaseRefreshableRenderer<IConfigureIdeasSiteDesignController> {
        public ConfigureIdeasSiteDesignRenderer(string id) : base(id) {
        }

        protected override void InternalRender(HtmlTextWriter writer) {
            if (Controller.InnovationsIsEnabled)
                RenderConfigureCustomHeader(writer);
        }

        private void RenderConfigureCustomHeader(HtmlTextWriter writer) {
            GetHeader().Render(writer);
            GetFooter().Render(writer);
        }

        private IRenderable GetHeader() {
            // Header is cast to IRenderable, so an object of another type throws
            // InvalidCastException.
            return (IRenderable)Controller.Header;
        }

        private IRenderable GetFooter() {
            return (IRenderable)Controller.Footer;
        }
    }
}
