/*
 * Emits scheduling trace events when a team or a scope is assigned. TeamAssigned logs the asset
 * type as the caller's string, while ScopeAssigned takes an IAssetType and logs its Token. Both
 * append the shared environment, user and request ID fields and forward to private [Event]
 * overloads with IDs 1 and 2. The public methods are virtual, so a subclass can replace how they
 * gather fields.
 */
using System;
using System.Diagnostics.Tracing;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.EventTracing
{
	[EventSource(Name = "V1-EventSource-Scheduling")]
	public class SchedulingEventSource : EventSource
	{
		private IEnvironment _environment;
        private IUserService _userService;

        public SchedulingEventSource(IEnvironment environment, IUserService userService)
		{
			_environment = environment;
            _userService = userService;
        }

		[NonEvent]
        public virtual void TeamAssigned(string source, string assetType)
        {
			var webRequestService = Locator.Resolve<IWebRequestService>();

            TeamAssigned(
                source,
                assetType,
                            _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
        }

		/// <summary>
		/// Event 1's parameter order defines its payload, and WriteEvent below must list the same
		/// values in the same order.
		/// </summary>
		[Event(1)]
        private void TeamAssigned(string team_Source, string team_AssetType, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(1, team_Source, team_AssetType, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}

		[NonEvent]
        public virtual void ScopeAssigned(string source, IAssetType assetType)
        {
			var webRequestService = Locator.Resolve<IWebRequestService>();

			// assetType is dereferenced for its Token, so passing null throws a
			// NullReferenceException before any event is written.
			ScopeAssigned(
                source,
                assetType.Token,
                            _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
        }

		/// <summary>
		/// ID 2 mirrors event 1's layout with scope-prefixed field names.
		/// </summary>
		[Event(2)]
        private void ScopeAssigned(string scope_Source, string scope_AssetType, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(2, scope_Source, scope_AssetType, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
        }
	}
}
