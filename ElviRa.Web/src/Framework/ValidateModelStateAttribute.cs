/*
 * Before the action runs, short-circuits any request whose model state is invalid with a 400 Bad
 * Request JSON result listing every model error message, each passed through the localizer.
 */
using System;
using System.Linq;
using System.Net;
using System.Web.Mvc;

namespace ElviRa.Web.Framework
{
    using ServiceLocator;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true), Serializable]
    public class ValidateModelStateAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var model = filterContext.Controller.ViewData.ModelState;
            if (!model.IsValid)
            {
                var loc = Locator.Resolve<ElviRa.Localization.ILocalizerResolver>();
                // Setting Result stops the action from running; error messages are treated as
                // localizer keys, and AllowGet lets GET requests receive the JSON. Two invalid
                // fields with one error each give an Errors array of two localized strings.
                filterContext.Result = new JsonResult
                                           {
                                               JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                                               Data = new { Errors = model.Values.SelectMany(v => v.Errors).Select(e => loc.Resolve(e.ErrorMessage)) }
                                           }.WithHttpStatusCode(HttpStatusCode.BadRequest);
            }
        }
    }
}
