/*
 * Renders an MVC controller action inline into a control's HtmlTextWriter. Render builds a
 * throwaway HttpContext whose response writes straight to that writer and which shares the current
 * request and user. It then asks an HtmlHelper to render the route. Any exception from the action
 * is rendered in its place as an exception gadget.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.IceNine.Shim;

namespace ElviRa.Web.Controls
{
    public class IceNineViewRenderer : V1ControlRenderer
    {
        private readonly string _controller;
        private readonly string _action;
        private readonly object _values;

        public IceNineViewRenderer(string controller, string action, object values)
        {
            _controller = controller;
            _action = action;
            _values = values;
        }

        /// <summary>
        /// Route values default to an empty anonymous object, so only controller and action are
        /// sent.
        /// </summary>
        public IceNineViewRenderer(string controller, string action) : this(controller, action, new { })
        {
        }

        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Unknown; }
        }

        public override void Render(HtmlTextWriter writer)
        {
            var originalContext = HttpContext.Current;
            var response = new HttpResponse(writer);
            var context = new HttpContext(originalContext.Request, response) {User = originalContext.User};
            var viewContext = new ViewContext {HttpContext = new HttpContextWrapper(context), RouteData = new RouteData()};
            var htmlHelper = new HtmlHelper(viewContext, new ViewDataContainer());
            // Controller and action are added after the copied values. If the values object
            // already holds either key, the dictionary Add throws here, outside the try.
            var routeValues = new RouteValueDictionary(_values) {{"controller", _controller}, {"action", _action}};

            try
            {
                htmlHelper.RenderRoute(routeValues);
            }
            catch (Exception ex)
            {
                var exceptionGadget = ExceptionGadget.CreateException(ex, null);
                exceptionGadget.Render(writer);
                return;
            }
        }
    }
}
