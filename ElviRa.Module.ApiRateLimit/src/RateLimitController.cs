/*
 * Serves read-only rate-limit endpoints behind an authorization check and the enabled-setting
 * filter. These return the configured policy as XML and the caller's live quota buckets. For
 * holders of the ManageConfig privilege, they also return system-wide usage and bucket reports
 * built from the shared ServiceProvider handlers.
 */
using System.Linq;
using System.Web.Mvc;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.ServiceLocator;
using ElviRa.Web;
using ElviRa.Web.Framework;

namespace ElviRa.Module.ApiRateLimit {
	[RateLimitModuleEnabled]
	[RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0)]
	public class RateLimitController : Controller {
		[HttpGet]
		public ActionResult QuotaPolicy() {
			return Content(ServiceProvider.Config.QuotaPolicy.ToString(), "text/xml");
		}

		[HttpGet]
		public JsonNetResult CurrentQuota() {
			// Only buckets still live for the caller's identity are returned, and expired ones are
			// left out.
			var identity = ServiceProvider.TrackingHelper.GetRequestIdentity(Request);
			return new JsonNetResult(ServiceProvider.ThrottleHandler.GetActiveBuckets(identity));
		}

		[HttpGet]
		[RequiresPrivilege("ManageConfig", Order = 1)]
		public JsonNetResult TrackedRequestStats() {
			// Sums tracked entries per user identity, so several entries sharing one identity come
			// back as a single row.
			return new JsonNetResult(
				ServiceProvider.TrackingHandler.AllRequests.GroupBy(
													item => item.UserIdentity,
													item => item,
													(userIdentity, values) => new {
														userIdentity,
														Bytes = values.Sum(a => a.Bytes),
														Requests = values.Sum(a => a.Requests),
														Duration = values.Sum(a => a.Duration),
														Errors = values.Sum(a => a.Errors),
														Rejections = values.Sum(a => a.Rejections)
													}));
		}

		[HttpGet]
		[RequiresPrivilege("ManageConfig", Order = 1)]
		public JsonNetResult SystemRequestStats() {
			return new JsonNetResult(ServiceProvider.ReportService.SystemRequestStats());
		}

		[HttpGet]
		[RequiresPrivilege("ManageConfig", Order = 1)]
		public JsonNetResult SystemBuckets() {
			return new JsonNetResult(ServiceProvider.ReportService.GetSystemBuckets());
		}
	}
}
