/*
 * Emits trace events for gadgets being created, grid columns being displayed and gadgets being
 * loaded. Each public [NonEvent] method gathers context and passes it to a private [Event]
 * overload, which calls WriteEvent with a matching numeric ID. The context is the IEnvironment
 * fields, the machine name, the member ID and role from IUserService, and the request ID from an
 * IWebRequestService resolved at call time. The first two methods also stamp a UTC ISO 8601 time
 * and flatten an optional attribute dictionary into one string.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Text;
using ElviRa.EventTracing;
using ElviRa.Utility.Extensions;
using System;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.EventTracing
{
	[EventSource(Name = "V1-EventSource-Gadget")]
	public class GadgetEventSource : V1EventSource
	{
		private IEnvironment _environment;
        private IUserService _userService;

		public GadgetEventSource(IEnvironment environment, IUserService userService)
		{
			_environment = environment;
            _userService = userService;
        }

		[NonEvent]
        public void GadgetCreated(string gadgetPath, IDictionary<string, object> customAttributes = null)
        {
			// Resolved on every call rather than held in a field, so the request ID comes from
			// whatever instance the locator returns when the event is raised.
			var webRequestService = Locator.Resolve<IWebRequestService>();

            var timestamp = DateTime.UtcNow.ToIso8601();
            // Each pair is flattened as "key: value; ", so {PanelType: detail, AssetType: Story}
            // becomes "PanelType: detail; AssetType: Story; ". A null value gives "key: ; ", and a
            // null dictionary leaves the string empty.
            var customAttrs = new StringBuilder();
            if (customAttributes != null)
            {
                foreach (KeyValuePair<string, object> pair in customAttributes)
                {
                    customAttrs.Append(pair.Key + ": " + pair.Value?.ToString() + "; ");
                }
            }

			GadgetCreated(
				timestamp,
                gadgetPath,
                customAttrs.ToString(),
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
        }

		/// <summary>
		/// Defines the payload schema of event 1. The WriteEvent arguments must keep the same order
		/// and count as this parameter list, and the ID must match the attribute.
		/// </summary>
		[Event(1)]
        private void GadgetCreated(string gadget_CreateDateUtc, string gadget_GadgetPath, string gadget_CustomAttributes, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(1, gadget_CreateDateUtc, gadget_GadgetPath, gadget_CustomAttributes, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}

        /// <summary>
        /// Creates the event for GridColumnDisplayed
        /// </summary>
        /// <param name="gadgetPath">Gadget path. Example: /DataGrid/Stories</param>
        /// <param name="customAttributes">Custom event attributes.Example: PanelType: detail; AssetType: Story</param>
        [NonEvent]
        public void GridColumnDisplayed(string gadgetPath, IDictionary<string, object> customAttributes = null)
        {
			var webRequestService = Locator.Resolve<IWebRequestService>();

			var timestamp = DateTime.UtcNow.ToIso8601();
            var customAttrs = new StringBuilder();
            if (customAttributes != null)
            {
                foreach (KeyValuePair<string, object> pair in customAttributes)
                {
                    customAttrs.Append(pair.Key + ": " + pair.Value?.ToString() + "; ");
                }
            }

            GridColumnDisplayed(timestamp,
                gadgetPath,
                customAttrs.ToString(),
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
        }

        /// <summary>
        /// Uses the same eleven-field layout as event 1, including the timestamp in the field named
        /// gadget_CreateDateUtc, but is written under ID 2.
        /// </summary>
        [Event(2)]
        private void GridColumnDisplayed(string gadget_CreateDateUtc, string gadget_GadgetPath, string gadget_CustomAttributes, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
        {
            WriteEvent(2, gadget_CreateDateUtc, gadget_GadgetPath, gadget_CustomAttributes, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
        }

		/// <summary>
		/// Creates the "Gadget Loaded" event in the event tracing framework
		/// </summary>
		[NonEvent]
		public void GadgetLoadedEvent(string gadgetName)
		{
			// Sends no timestamp or custom attributes. The payload starts with the gadget name,
			// followed by the shared environment and user fields.
			var webRequestService = Locator.Resolve<IWebRequestService>();

			GadgetLoadedEvent(gadgetName,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
		}

		/// <summary>
		/// Creates the "Gadget Loaded" event in the event tracing framework
		/// </summary>
		/// <param name="gadget_GadgetName">Gadget that was loaded</param>
		/// <param name="env_IsTrial">is v1 running in trial mode</param>
		/// <param name="env_user_member">memberid of the user on the V1 instance</param>
		[Event(3)]
		private void GadgetLoadedEvent(string gadget_GadgetName, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(3, gadget_GadgetName, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}
	}
}
