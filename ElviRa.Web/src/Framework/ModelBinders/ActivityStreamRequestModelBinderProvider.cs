using System;
using System.Web.Mvc;

using ElviRa.ServiceLocator;
using ElviRa.Web.Models;

namespace ElviRa.Web.Framework.ModelBinders
{
    /// AspNet/Mvc 'direct type' ModelBinderProviders (and ModelBinders)
    /// are designed to registered at the top object level
    /// ie. public ActionResult Post(ActivityStreamRequest)
    public class ActivityStreamRequestModelBinderProvider : IModelBinderProvider
    {
        /// <summary>
        /// Returning null for other types lets MVC try the next provider or the default binder.
        /// </summary>
        public IModelBinder GetBinder(Type modelType) {
            if (modelType == typeof(ActivityStreamRequest)) {
                return ElviRa.ServiceLocator.Locator.Resolve< ActivityStreamRequestBinder>();
            }
            return null;
        }
    }
}
