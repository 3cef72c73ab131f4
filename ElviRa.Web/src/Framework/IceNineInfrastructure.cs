/*
 * Infrastructure adapters for reading request values, exposing the member token, rendering a view
 * result to a string, and writing a renderable control into an action's response. The view
 * renderer temporarily replaces HttpContext.Current and the route's controller value, restoring
 * both in a finally block even when rendering throws.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

using ElviRa.Web.Config;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Framework {
    public class RequestAdapter : IRequestAdapter {
        public string GetValue(string key) {
            // Outside a request, the key itself is returned in place of a value.
            if (HttpContext.Current == null) {
                return key;
            }
            return HttpContext.Current.Request[key];
        }
    }

    public class ContextManagerMemberContextWrapper : IMemberContext {
        readonly IContextManager _contextManager;

        public ContextManagerMemberContextWrapper(IContextManager contextManager) {
            _contextManager = contextManager;
        }

        /// <summary>
        /// The token is read through the context manager on each access, so it follows the current
        /// member context.
        /// </summary>
        public string Token {
            get { return _contextManager.MemberContext.Token; }
        }
    }

    public class ViewResultRenderer : IViewResultRenderer {
        public string Render(ControllerBase controller, ViewResultBase viewResultBase)
            => this.CaptureActionHtml(controller.ControllerContext, null, viewResultBase, controller.GetType());

        string CaptureActionHtml(ControllerContext controllerContext, string masterPageName, ViewResultBase viewResult, Type
            ControllerType) {
            var routeData = controllerContext.RouteData;
            var http = HttpContext.Current;
            var sw = new StringWriter();
            var resp = new HttpResponse(sw);
            // The child context shares the real request and user but writes into the StringWriter,
            // so the view's output is captured instead of sent.
            var child = new HttpContext(http.Request, resp) { User = http.User };
            HttpContext.Current = child;

            if (masterPageName != null && viewResult is ViewResult) {
                ((ViewResult)viewResult).MasterName = masterPageName;
            }

            // Renaming the Controller value in the RouteData to match the controller being invoked.
            var originalController = routeData.Values["controller"];
            // For example, "ProjectController" becomes "Project", so the view is located as if
            // that controller were handling the route.
            routeData.Values["controller"] = ControllerType.Name.Replace("Controller", "");

            try {
                viewResult.ExecuteResult(new ControllerContext(new HttpContextWrapper(child), routeData, controllerContext.Controller));
            } finally {
                routeData.Values["controller"] = originalController;
                // Return the HTTP.Current back to what it was.
                HttpContext.Current = http;
            }

            return sw.ToString();
        }
    }

    /// This is a compatibility to force a RenderableControl through the ActionResult
    /// level -> ProcessRequest stack.
    public class RenderableActionResult : ActionResult {
        readonly IRenderable _renderable;

        public RenderableActionResult(IRenderable renderable) {
            _renderable = renderable;
        }

        public override void ExecuteResult(ControllerContext context) {
            using V1HtmlTextWriter writer = new V1HtmlTextWriter(context.HttpContext.Response.Output);
            // The writer wraps the live response output and is disposed once rendering finishes.
            _renderable.Render(writer);
        }
    }
}
