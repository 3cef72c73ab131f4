/*
 * Renders the controller's gadget renderers one after another in order, and reports content only
 * when the controller says it has some.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.MetaRender;

namespace ElviRa.Web.MetaRender {
	public class GadgetPortalRenderer : BaseReversingRenderer<IGadgetPortalController> {
		public GadgetPortalRenderer(string id) : base(id) {}

		protected override void InternalRender(HtmlTextWriter writer) {
			foreach(var renderer in Controller.GadgetRenderers)
				((IRenderable)renderer).Render(writer);
		}

		public override bool WillRenderContent {
			get { return Controller.WillRenderContent;}
		}
    }
}
