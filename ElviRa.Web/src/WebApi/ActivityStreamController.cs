/*
 * Serves an activity stream and its activity count over Web API to authorized callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Framework.ModelBinders;
using ElviRa.Web.Models;

namespace ElviRa.Web.WebApi
{
	public class ActivityStreamController : ApiController
	{
		readonly IActivityStreamService _activityService;

		public ActivityStreamController(IActivityStreamService activityService)
		{
			_activityService = activityService;
		}

		[HttpGet, AuthorizeApi]
		public IEnumerable<Activity> GetActivityStream(ActivityStreamRequest req)
		{
			// Errors caused by a stream that does not exist are reported as 404 instead of 400.
			bool ActIsInErrorHandler(object e)
			{
				return e is ActivityStreamRequestBinder.StreamNotFoundException;
			}

			// Binding failures land in ModelState; only the first entry's errors are examined, and
			// their messages, one per line, form the response body.
			if (!ModelState.IsValid)
			{
				var errors = ModelState.Values.First().Errors.Select(x => x.Exception);
				var statusCode = errors.Any(ActIsInErrorHandler) ? HttpStatusCode.NotFound : HttpStatusCode.BadRequest;
				throw new HttpResponseException(new HttpResponseMessage(statusCode) { Content = new StringContent(string.Join("\n", errors.Select(e => e.Message))) });
			}

			var account = Locator.Resolve<IContextManager>().MemberContext;

			// The member context from the locator scopes the request, and ToList materializes the
			// result before it is returned.
			return req.Execute(_activityService, account).ToList();
		}

		[AuthorizeApi]
		public int GetActivityCount(string streamName)
		{
			return _activityService.GetActivityCount(streamName);
		}
	}
}
