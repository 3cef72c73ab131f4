/*
 * Writes each renderable from the controller's contents in sequence, with no wrapper element and
 * no content check of its own.
 */
using System.Web.UI;
using ElviRa.Web.Controls;

namespace ElviRa.Web.MetaRender {
    public class MultiValueRepeaterRenderer : BaseRefreshableRenderer<IMultiValueRepeaterController> {
        public MultiValueRepeaterRenderer(string id) : base(id) {}

        protected override void InternalRender(HtmlTextWriter writer) {
            foreach(IRenderable renderable in Controller.Contents)
                renderable.Render(writer);
        }
    }
}
