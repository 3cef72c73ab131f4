/*
 * Emits an "epic created" trace event that carries an asset ID plus environment details from the
 * injected IEnvironment and the machine name. Unlike the other sources here, it fills the member,
 * role and request ID fields with empty strings.
 */
using System;
using System.Diagnostics.Tracing;
using ElviRa.Web.Config;

namespace ElviRa.Web.EventTracing
{
	[EventSource(Name = "V1-EventSource-Epic")]
	public class EpicEventSource: EventSource
	{
		private IEnvironment _environment;

		public EpicEventSource(IEnvironment environment)
		{
			_environment = environment;
		}

		[NonEvent]
        public void EpicCreated(string assetID)
        {
			EpicCreated(
				 assetID,
                _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, "", "", "");
        }

		/// <summary>
		/// The ID in this attribute and the first WriteEvent argument must match, and this
		/// parameter order fixes the payload layout.
		/// </summary>
		[Event(1)]
		private void EpicCreated(string assetID, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(1, assetID, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}
	}
}
