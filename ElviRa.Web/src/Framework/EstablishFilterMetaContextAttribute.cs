/*
 * Before each action runs, this filter looks up a panel key under a configurable name (default
 * "PanelId"), first in the request's parameters and then in the action's bound arguments, and
 * passes any key it finds to the located IFilterMetaFactory through WithContext.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Shared;

namespace ElviRa.Web.Framework
{
    [System.AttributeUsage(System.AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class EstablishFilterMetaContextAttribute : ActionFilterAttribute
    {
        private readonly string _panelParam;

        public EstablishFilterMetaContextAttribute(string panelParam = "PanelId")
        {
            _panelParam = panelParam;
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var contextKey = GetValue(filterContext);
            // With no key from either source, WithContext is not called.
            if (contextKey != null) 
                Locator.Resolve<IFilterMetaFactory>().WithContext(contextKey);
        }

        private string GetValue(ActionExecutingContext filterContext)
        {
            // Request values win, so a query of PanelId=7 is used even when the bound argument
            // differs.
            return 
                GetValueFromRequest(filterContext) ?? 
                GetValueFromActionParameters(filterContext);
        }

        private string GetValueFromRequest(ActionExecutingContext filterContext)
        {
            return filterContext.RequestContext.HttpContext.Request.Params[_panelParam];
        }

        private string GetValueFromActionParameters(ActionExecutingContext filterContext)
        {
            object value;
            // A missing entry leaves value null, so the cast returns null.
            filterContext.ActionParameters.TryGetValue(_panelParam, out value);
            return (string) value;
        }
    }
}
