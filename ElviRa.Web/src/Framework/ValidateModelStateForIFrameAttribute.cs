/*
 * Same model-state check as ValidateModelStateAttribute, but the localized errors go out through
 * FileUploadJsonResult, which wraps the JSON in a textarea as text/html for iframe-based uploads.
 */
namespace ElviRa.Web.Framework
{
    using System;
    using System.Linq;
    using System.Web.Mvc;
    using ServiceLocator;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true), Serializable]
    public class ValidateModelStateForIFrameAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var model = filterContext.Controller.ViewData.ModelState;
            if (!model.IsValid)
            {
                var loc = Locator.Resolve<ElviRa.Localization.ILocalizerResolver>();
                // Unlike the plain variant, no 400 status is set here.
                filterContext.Result = new FileUploadJsonResult { Data = new { Errors = model.Values.SelectMany(v => v.Errors).Select(e => loc.Resolve(e.ErrorMessage)) } };
            }
        }
    }
}
