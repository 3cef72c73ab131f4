/*
 * Short-circuits every action with a 404 "Not Enabled" result while rate limiting is switched off.
 */
using System.Web.Mvc;

namespace ElviRa.Module.ApiRateLimit {
	public class RateLimitModuleEnabledAttribute : ActionFilterAttribute {
		public override void OnActionExecuting(ActionExecutingContext filterContext) {
			if (!ModuleConfig.IsModuleEnabled) {
				filterContext.Result = new HttpNotFoundResult("Not Enabled");
			}
		}
	}
}
