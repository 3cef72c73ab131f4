/*
 * Emits an event each time a request is rejected for exceeding a quota. It adds the instance name,
 * version and machine name to the caller's IP, message, retry delay and reason.
 */
using System;
using System.Diagnostics.Tracing;
using ElviRa.EventTracing;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Module.ApiRateLimit {
	[EventSource(Name = "JALVERIA-EventSource-ApiRateLimit")]
	public class RateLimitEventSource : V1EventSource {
		/// <summary>
		/// NonEvent keeps this helper out of the event manifest, and it forwards the enriched
		/// arguments to event 1.
		/// </summary>
		[NonEvent]
		public void ExpiredQuota(string ip_address, string message, string retry_after, string reason) {
			IEnvironment environment = Locator.Resolve<IEnvironment>();
			ExpiredQuotaEvent(ip_address, message, retry_after, environment.InstanceName, environment.Version, Environment.MachineName, reason);
		}

		[Event(1)]
		void ExpiredQuotaEvent(string ip_address, string message, string retry_after, string instance_name, string version, string machine_name, string limit_reason) {
			WriteEvent(1, ip_address, message, retry_after, instance_name, version, machine_name, limit_reason);
		}
	}
}
