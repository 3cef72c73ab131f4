/*
 * Traces the start and end of web requests and supplies the request identity and timer those
 * events use. WebRequestEventSource reads the path and query from HttpContext.Current and adds
 * environment and user fields. It writes event 1 at the start and event 2, with elapsed
 * milliseconds, at the end. WebRequestService creates a GUID request ID and starts a stopwatch
 * when it is constructed, so the elapsed time counts from that instance's creation.
 */
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.Web;
using ElviRa.EventTracing;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.EventTracing
{
	[EventSource(Name = "V1-EventSource-WebRequest")]
	public class WebRequestEventSource: V1EventSource
	{
		private IEnvironment _environment;
        private IUserService _userService;

        public WebRequestEventSource(IEnvironment environment, IUserService userService)
		{
			_environment = environment;
            _userService = userService;
        }

		[NonEvent]
		public void BeginWebRequest()
		{
			// Requires an active HTTP context: outside a request, HttpContext.Current is null and
			// this line throws. LocalPath excludes the query, which is captured separately and
			// includes its leading '?' when present.
			var path = HttpContext.Current.Request.Url.LocalPath;
			// The instance name appears twice in the payload, once as webRequest_InstanceName and
			// once as env_instanceName.
			var instanceName = _environment.InstanceName;
			var query = HttpContext.Current.Request.Url.Query;
			var webRequestService = Locator.Resolve<IWebRequestService>();

			BeginWebRequest(
				instanceName,
				path,
				query,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, System.Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
		}

		[Event(1)]
		private void BeginWebRequest(string webRequest_InstanceName, string webRequest_Path, string webRequest_Query, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(1, webRequest_InstanceName, webRequest_Path, webRequest_Query, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}

		[NonEvent]
		public void EndWebRequest()
		{
			var path = HttpContext.Current.Request.Url.LocalPath;
			var instanceName = _environment.InstanceName;
			var query = HttpContext.Current.Request.Url.Query;
			var webRequestService = Locator.Resolve<IWebRequestService>();
			// Read from the resolved IWebRequestService; if that is the instance created at the
			// start of the request, this is the request's duration so far.
			var elapsedMilliSeconds = webRequestService.ElapsedTimeInMilliseconds;

			EndWebRequest(
				instanceName,
				path,
				query,
				elapsedMilliSeconds,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, System.Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
		}

		[Event(2)]
		private void EndWebRequest(string webRequest_InstanceName, string webRequest_Path, string webRequest_Query, long webRequest_TimeElapsedMilliseconds, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(2, webRequest_InstanceName, webRequest_Path, webRequest_Query, webRequest_TimeElapsedMilliseconds, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}
	}

	public class WebRequestService :IWebRequestService
	{
		public string RequestID { get; set; }

		private Stopwatch Watch { get; set; }

		public long ElapsedTimeInMilliseconds
		{
			get { return Watch.ElapsedMilliseconds; }
		}


		public WebRequestService()
		{
			RequestID = System.Guid.NewGuid().ToString();
			
			Watch = new Stopwatch();
			Watch.Start();
		}
	}
}
