/*
 * Top-level renderer that defers to the layout renderer of its page controller. TopLevelElement
 * and PageTitle both come from that layout, which is read from the controller on first use and
 * then cached. The controller must therefore be assigned before either is read.
 */
using System.Web.UI;
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
	public class PageRenderer : IPageRenderer, IRenderer {
		protected IPageController _controller;

		private IPageLayoutRenderer _layoutRenderer;

		public IMetaController Controller { set { _controller = (IPageController)value; } } 

		public bool WillRenderContent { //Page renderer is at the top, so it should display its contents
			get {return true;}
		}

		public Control TopLevelElement {
			get { return LayoutRenderer.TopLevelElement; }
		}

		public string PageTitle {
			get { return LayoutRenderer.PageTitle ; }
		}

		private IPageLayoutRenderer LayoutRenderer {
			get{
				if (_layoutRenderer==null) {
					_layoutRenderer = _controller.Layout;
				}
				return _layoutRenderer;
			}
		}
	}
}
