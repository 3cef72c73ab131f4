/*
 * Enforces per-caller API quotas around each request. On begin it resolves the caller's identity.
 * If a tracked quota is already exceeded, it writes a JSON 429 body and ends the request;
 * otherwise it starts timing and may wrap the response filter to count bytes. Before content is
 * sent, it feeds the elapsed time, byte count and error flag into the throttle counters. The
 * per-request fields are reset at begin and cleared after pre-send, so the two handlers must run
 * in that order on the same module instance.
 */
using System;
using System.Diagnostics;
using System.Web;
using Newtonsoft.Json;
using ElviRa.EventTracing;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.ServiceLocator;
using ElviRa.Web;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using static ElviRa.Web.Security;
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit {
	public class HttpModule : IHttpModule {
		/// <summary>
		/// Times the request from the end of BeginRequestHandler to PreSendRequestContentHandler,
		/// and is reset at each begin so one instance can serve successive requests.
		/// </summary>
		private readonly Stopwatch _stopwatch = new();
		/// <summary>
		/// Non-null only between a begin that found an access token and the matching pre-send, and
		/// pre-send skips all accounting while it is null.
		/// </summary>
		private RequestIdentity _trackingIdentity;
		private HttpApplication _httpApplication;
		private CountingStreamWrapper _countStream;
		private string _environmentName;

		public void Dispose() { }

		public void Init(HttpApplication context) {
			context.BeginRequest += BeginRequestHandler;
			context.PreSendRequestContent += PreSendRequestContentHandler;
			_httpApplication = context;
			_environmentName = Locator.Resolve<IEnvironment>().InstanceName;
		}

		string _instanceName;
		string InstanceName => _instanceName ??= Locator.Resolve<IEnvironment>().InstanceName;

		public void BeginRequestHandler(object sender, EventArgs e) {
			// Clears state from the previous request before any early return, so a request without
			// a token never reuses the last identity or counting stream.
			_countStream = null;
			_trackingIdentity = null;
			_stopwatch.Reset();

			HttpContext context = _httpApplication.Context;
			var identity = ServiceProvider.TrackingHelper.GetRequestIdentity(new HttpRequestWrapper(context.Request));

			// Requests without an access token are neither throttled nor counted.
			if(string.IsNullOrEmpty(identity.AccessToken)){
				return;
			}

			var surrogateId = ServiceProvider.TrackingHelper.GetSurrogateIdentity(identity.AccessToken);
			TelemetryTransactionTrace.AddContext("v1.member.surrogateId", surrogateId);
			context.Response.AppendHeader("JALVERIA-SurrogateId", InstanceName + "/" + surrogateId);
			_trackingIdentity = identity;

			var expired = ServiceProvider.ThrottleHandler.GetExpiredQuotaResponse(identity);
			if(expired != null) {
				context.Response.Clear();

				var userIdentity = ServiceProvider.TrackingHandler.GetUserIdentity(identity);
				// Only a value containing a colon yields a member id, taken as the part after the
				// first colon: "x:42" gives "42" and the header value "<environment>/42".
				if(userIdentity != null && userIdentity.Contains(":")) {
					var memberId = userIdentity.Split(':')[1];
					string memberIdHeader = _environmentName + "/" + memberId;
					context.Response.AppendHeader("JALVERIA-MemberID", memberIdHeader);
					context.Response.AppendHeader("JALVERIA-AuthType", AuthType.Unknown.ToString());
				}

				ServiceProvider.EventSource.ExpiredQuota(identity.ClientIp, expired.Message, expired.RetryAfter, expired.Reason.ToString());
				context.Response.AppendHeader("JALVERIA-Limit-Reason", expired.Reason.ToString());
				context.Response.Write(JsonConvert.SerializeObject(expired));
				context.Response.ContentType = "application/json";
				// This 429 status is what PreSendRequestContentHandler checks to record a
				// rejection instead of incrementing counters.
				context.Response.StatusCode = 429;
				_httpApplication.CompleteRequest(); //ends the request
			} else {
				if(ServiceProvider.Config.QuotaPolicy.ShouldTrackSize) {
					// Wraps the existing filter, and the byte count is read back from the wrapper
					// at pre-send.
					_countStream = new CountingStreamWrapper(context.Response.Filter);
					context.Response.Filter = _countStream;
				}
				_stopwatch.Start();
			}
		}

		public void PreSendRequestContentHandler(object sender, EventArgs e) {
			if (_trackingIdentity == null) {
				return;
			}

			// Captured first so IncrementCounters picks quotas by this time of day.
			var stoppedAt = DateTime.UtcNow;
			if(_httpApplication.Context.Response.StatusCode == 429) {
				// log 429 status and return early as request was outside of quota window.
				if(ServiceProvider.Config.QuotaPolicy.TrackAllRequests) {
					ServiceProvider.TrackingHandler.StoreRequest(_trackingIdentity, GetTicketIdentity(), 0, 0, false, true);
				}
				_trackingIdentity = null;
				return;
			}

			// Stays 0 when no counting wrapper was installed.
			long size = 0;
			_stopwatch.Stop();
			var duration = _stopwatch.ElapsedMilliseconds;
			if(_countStream != null) {
				size = _countStream.Length;
				_countStream = null;
			}

			// Any status of 400 or above counts as one error.
			bool error = isErrorResponse(_httpApplication.Context);
			ServiceProvider.ThrottleHandler.IncrementCounters(_trackingIdentity, size, duration, error, stoppedAt);

			if (ServiceProvider.Config.QuotaPolicy.TrackAllRequests) {
				ServiceProvider.TrackingHandler.StoreRequest(_trackingIdentity, GetTicketIdentity(), size, duration, error, false);
			}
			_trackingIdentity = null;
		}

		private string GetTicketIdentity() {
			var userService = Locator.Resolve<IUserService>();
			return userService.MemberId;
		}

		private bool isErrorResponse(HttpContext context) {
			return context.Response.StatusCode >= 400;
		}
	}
}
