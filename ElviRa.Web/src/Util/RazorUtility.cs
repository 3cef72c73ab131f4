/*
 * Renders Razor views outside a normal controller action. It borrows the current request's
 * HttpContext and route data, plus a RazorPartialController, to build the contexts RazorView
 * needs. Views can be rendered straight to a string or writer, or wrapped as IRenderable objects
 * that render later. Every path needs HttpContext.Current.
 */
namespace ElviRa.Web.Util {
    using System.ComponentModel;
    using System.Dynamic;
    using System.IO;
    using System.Web;
   using System.Web.Mvc;
    using System.Web.Routing;
    using Controllers;
    using Controls;

    /// <summary>
    /// Render Razor View to string.
    /// </summary>
    public static class RazorUtility {
        /// <summary>
        /// Gets the razor view as string.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="filePath">The file path.</param>
        public static string GetRazorViewAsString(ViewDataDictionary model, string filePath) {
            return RazorViewAsString(model, filePath);
        }

        public static string GetRazorViewAsString<T>(T model, string filePath) {
            return RazorViewAsString(new ViewDataDictionary<T>(model), filePath);
        }

        private static string RazorViewAsString(ViewDataDictionary model, string filePath) {
            using (var sw = new StringWriter()) {
                RenderRazorViewToWriter(sw, filePath, model);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Copies each property that TypeDescriptor reports on the object, such as an anonymous
        /// type's members, into a ViewDataDictionary entry of the same name.
        /// </summary>
        public static ViewDataDictionary Dyn2ViewDict(dynamic dynObj) {
            var model = new ViewDataDictionary();

            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(dynObj)) {
                object obj = descriptor.GetValue(dynObj);

                model.Add(descriptor.Name, obj);
            }

            return model;
        }

        public static void RenderRazorViewToWriter(TextWriter writer,
            string filePath, ViewDataDictionary model) {
                var context = new HttpContextWrapper(System.Web.HttpContext.Current);

                var routeData = System.Web.HttpContext.Current.Request.RequestContext.RouteData;

                // The controller value is added only when absent, and the added entry stays in the
                // current request's route data.
                if (!routeData.Values.ContainsKey("controller")) {
                    routeData.Values.Add("controller", "notimportant");
                }

                var controllerContext = new ControllerContext(new RequestContext(context, routeData), new RazorPartialController());
                // The layout path and view-start extensions are null and view-start pages are off,
                // so only the named file renders.
                var razorView = new RazorView(controllerContext, filePath, null, false, null);

                var viewContext = new ViewContext(controllerContext, razorView,
                    model, new TempDataDictionary(), writer);

                razorView.Render(viewContext, writer);
        }

        public static RazorPage GetRazorView(string controller, string viewPath) {
            var context = new HttpContextWrapper(System.Web.HttpContext.Current);

            var routeData = System.Web.HttpContext.Current.Request.RequestContext.RouteData;
            // This overwrites controller and action in the current request's shared route data.
            // RenderRazorViewToWriter, by contrast, only fills in a missing controller.
            routeData.Values["controller"] = controller;
            routeData.Values["action"] = "notme";

            var controllerContext = new ControllerContext(new RequestContext(context, routeData), new RazorPartialController());
            var razorView = new RazorView(controllerContext, viewPath, null, false, null);
            // The view data is empty and the StringWriter is a placeholder; RazorPage.Render
            // supplies the real output writer.
            var viewContext = new ViewContext(controllerContext, razorView, new ViewDataDictionary(), new TempDataDictionary(), new StringWriter());

            return new RazorPage(razorView, viewContext);
        }

        public static IRenderable RazorViewRenderable(ViewDataDictionary model, string viewPath) {
            return new RazorRenderable(model, viewPath);
        }

        /// <summary>
        /// Defers rendering until Render is called, so HttpContext.Current and route data are read
        /// at that point, not when the object is created.
        /// </summary>
        private class RazorRenderable : IRenderable {
            private readonly ViewDataDictionary _model;
            private readonly string _viewPath;

            public RazorRenderable(ViewDataDictionary model, string viewPath) {
                _model = model;
                _viewPath = viewPath;
            }

            void IRenderable.Render(System.Web.UI.HtmlTextWriter writer) {
                RenderRazorViewToWriter(writer, _viewPath, _model);
            }
        }
    }
}
