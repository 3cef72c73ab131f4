/*
 * Before an action runs, reads the PendingFilter request value, parses it as an Lson dictionary
 * and creates a PendingFilter entity in the request entity space for each key, setting its Value
 * to that entry's value.
 */
using System.Collections;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Framework {
    using Config;
    using UIMeta;
    using Utility;

    public class ApplyPendingFilterAttribute : FilterAttribute, IActionFilter {
        public void OnActionExecuting(ActionExecutingContext filterContext) {
            var pendingFilter = filterContext.HttpContext.Request.Params["PendingFilter"];

            // Absent or blank values leave the request untouched.
            if(pendingFilter.IsBlank())
                return;

            var filters = (IDictionary) Lson.Default.Parse(pendingFilter);
            foreach(DictionaryEntry filter in filters) {
                // Keys and values are cast to string, so a non-string entry throws
                // InvalidCastException.
                Global.RequestEntitySpace.New<PendingFilter>((string)filter.Key).Value = (string)filter.Value;
            }
        }

        public void OnActionExecuted(ActionExecutedContext filterContext) {}
    }
}
