/*
 * Before the action runs, takes the named action parameter, converts it with Helper.TryToOid and
 * stores it as the asset context of the resolved context manager.
 */
using System;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Util;

namespace ElviRa.Web.Framework {
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class EstablishAssetContextAttribute : ActionFilterAttribute {
        private readonly string _paramName;

        public EstablishAssetContextAttribute(string paramName) {
            _paramName = paramName;
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext) {
            try {
                object val;
                // If the parameter is not among the action parameters, the context is left
                // unchanged.
                if(filterContext.ActionParameters.TryGetValue(_paramName, out val))
                    Locator.Resolve<IContextManager>().AssetContext = Helper.TryToOid(val);
            }
            catch(Exception exception) {
                // Any failure in conversion or resolution is rethrown as a ClientHttpException
                // wrapping the original.
                throw new ClientHttpException(exception);
            }
        }
    }
}
