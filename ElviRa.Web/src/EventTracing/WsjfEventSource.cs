/*
 * Emits a single WSJF trace event that records an event type and a gadget path along with the
 * shared environment, member, role and request ID fields. The public [NonEvent] method gathers the
 * context, and the private Event(1) overload writes it.
 */
using System;
using System.Diagnostics.Tracing;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.EventTracing
{
	[EventSource(Name = "V1-EventSource-Wsjf")]
	public class WsjfEventSource : EventSource
	{
		private IEnvironment _environment;
		private IUserService _userService;

		public WsjfEventSource(IEnvironment environment, IUserService userService)
		{
			_environment = environment;
			_userService = userService;
		}

		[NonEvent]
		public void RecordWsjfEvent(string eventType, string gadgetPath)
		{
			// Resolved per call; only its RequestID goes into the event.
			var webRequestService = Locator.Resolve<IWebRequestService>();

			RecordWsjfEvent(
				eventType,
				gadgetPath,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
		}

		/// <summary>
		/// This parameter list defines the ten-field payload, and WriteEvent must list the values
		/// in the same order.
		/// </summary>
		[Event(1)]
		private void RecordWsjfEvent(string wsjf_EventType, string wsjf_GadgetPath, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(1, wsjf_EventType, wsjf_GadgetPath, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}
	}
}
