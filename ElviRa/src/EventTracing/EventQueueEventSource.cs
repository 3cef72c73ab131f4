using System;
using System.Diagnostics.Tracing;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventTracing
{
	/// <summary>
	/// ETW provider name that listeners subscribe by; renaming it breaks existing trace sessions.
	/// </summary>
	[EventSource(Name = "JALVERIA-EventSource-EventQueue")]


	public class EventQueueEventSource : V1EventSource
	{
		/// <param name="queueLength">
		/// The queue length after this object has been added - this is "current" length.
		/// </param>
		[NonEvent]
		public virtual void Enqueued(int queueLength)
		{
			// Environment fields are gathered on every call to tag each event with edition,
			// version, instance and machine.
			var env_IsTrial = Licensing.LicensingSettings.Current.IsTrial;
			var env_edition = Licensing.LicensingSettings.Edition.ToString();
			var env_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			// Outside an ASP.NET host AppDomainAppVirtualPath can be null.
			var env_instanceName = System.Web.HttpRuntime.AppDomainAppVirtualPath.WithoutLeading('/');
			var env_serverName = Environment.MachineName;

			Enqueued(queueLength, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName);
		}

		/// <summary>
		/// The event id must match the WriteEvent id and stay stable for consumers.
		/// </summary>
		[Event(eventId: 1)]
		private void Enqueued(Int32 queueLength, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName)
		{
			// Argument order must match the parameter list, since ETW builds the payload schema
			// from the method signature.
			WriteEvent(1, queueLength, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName);
		}

		/// <param name="transitTimeInMilliseconds">
		/// The time from the time the work object was enqueued to the time the 
		/// message pump dequeues it for processings 
		/// excluding the actual time spent in the backlog queue
		/// </param>
		/// <param name="queueLength">
		/// The queue length after this object has been dequeued - this is "current" not a running count of Enqueues - Dequeue
		/// </param>
		[NonEvent]
		public virtual void Dequeued(Int64 transitTimeInMilliseconds, Int32 queueLength)
		{
			var env_IsTrial = Licensing.LicensingSettings.Current.IsTrial;
			var env_edition = Licensing.LicensingSettings.Edition.ToString();
			var env_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			var env_instanceName = System.Web.HttpRuntime.AppDomainAppVirtualPath.WithoutLeading('/');
			var env_serverName = Environment.MachineName;
			Dequeued(transitTimeInMilliseconds, queueLength, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName);
		}

		/// <summary>
		/// Public and marked as an event, so callers may pass their own environment values instead
		/// of the gathered ones.
		/// </summary>
		[Event(eventId: 2)]
		public void Dequeued(Int64 transitTimeInMilliseconds, Int32 queueLength, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName)
		{
			WriteEvent(2, transitTimeInMilliseconds, queueLength, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName);
		}

	}
}
