/*
 * Before the action runs, reads the named value from the request and, when it is not blank, builds
 * an OidCollection from it using the meta model and sets it as the context manager's asset list
 * context.
 */
using System;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Web.Framework {
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class EstablishAssetListContextAttribute : ActionFilterAttribute {
        private readonly string _paramName;

        public EstablishAssetListContextAttribute(string paramName) {
            _paramName = paramName;
        }
        
        public override void OnActionExecuting(ActionExecutingContext filterContext) {
            IContextManager contextManager = Locator.Resolve<IContextManager>();
            IMetaModel metaModel = Locator.Resolve<IMetaModel>();
            // The request indexer searches query string, form, cookies and server variables, in
            // that order.
            string val = filterContext.RequestContext.HttpContext.Request[_paramName];
            // Null, empty or whitespace values leave the existing list context alone.
            if(!string.IsNullOrWhiteSpace(val))
                contextManager.AssetListContext = new OidCollection(val, metaModel);
        }
    }
}
