/*
 * Registers the controller's scripts, then renders its content renderers in order, skipping any
 * that report no content. The content list is read from the controller once and cached, so
 * WillRenderContent and InternalRender see the same sequence. This renderer reports content when
 * at least one item does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;

namespace ElviRa.Web.MetaRender {
    public class FloatEntityPageRenderer : BaseRefreshableRenderer<IFloatEntityPageController> {
        public FloatEntityPageRenderer(string id) : base(id) {}

        protected override void InternalRender(HtmlTextWriter writer) {
            Controller.Uses.ForEach(item => ScriptSite.Uses(item));

            ContentItems.Where(item => item.WillRenderContent).ForEach(item => ((IRenderable)item).Render(writer));
        }

        public override bool WillRenderContent {
            get { return ContentItems.Any(item => item.WillRenderContent); }
        }

        private IEnumerable<IRenderer> ContentItems {
            get { return _contentItems ?? (_contentItems = Controller.Contents); }
        }
        private IEnumerable<IRenderer> _contentItems;
    }
}
