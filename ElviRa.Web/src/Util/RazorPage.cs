/*
 * Wraps a Razor view and a prepared view context so the view can render later into whatever
 * HtmlTextWriter is passed to Render.
 */
namespace ElviRa.Web.Util {
    using System.Web.Mvc;
    using System.Web.UI;
    using Controls;

    public class RazorPage : IRenderable {
        public RazorView RazorView { get; set; }
        public ViewContext ViewContext { get; set; }

        public RazorPage(RazorView razorView, ViewContext viewContext) {
            RazorView = razorView;
            ViewContext = viewContext;
        }

        public void Render(HtmlTextWriter writer) {
            RazorView.Render(ViewContext, writer);
        }
    }
}
