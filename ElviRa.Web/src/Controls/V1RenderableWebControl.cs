/*
 * Wraps an IRenderable as a WebForms WebControl. Render is fully replaced, so no WebControl tag or
 * attributes surround the renderable's output.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ElviRa.Web.Controls
{
    public class V1RenderableWebControl : WebControl
    {
        private readonly IRenderable _renderable;

        public V1RenderableWebControl(IRenderable renderable)
        {
            _renderable = renderable;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            _renderable.Render(writer);
        }
    }
}
