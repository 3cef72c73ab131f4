/*
 * Emits ranking trace events under five IDs: batch rank changes, moving an item up by one, moving
 * an item to the top, ranking several items, and ranking by drag and drop. Each public [NonEvent]
 * method adds the same context fields and forwards to a private [Event] overload. Those fields are
 * the IEnvironment values, the machine name, the member ID and role from IUserService, and the
 * request ID from an IWebRequestService resolved per call. Each overload's ID and parameter order
 * must match its WriteEvent call. Counts travel as float values.
 */
using System;
using System.Diagnostics.Tracing;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.EventTracing
{
	[EventSource(Name = "V1-EventSource-Rank")]
	public class RankEventSource : EventSource
	{
		private IEnvironment _environment;
		private IUserService _userService;

		public RankEventSource(IEnvironment environment, IUserService userService)
		{
			_environment = environment;
			_userService = userService;
		}

		[NonEvent]
		public void ChangedBatchRanksEvent(string eventType, float itemCount)
		{
			// Resolved at the time of the call; only its RequestID is used here.
			var webRequestService = Locator.Resolve<IWebRequestService>();

			ChangedBatchRanksEvent(
				eventType,
				itemCount,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);
		}

		/// <summary>
		/// Event 1's payload is the caller's event type and item count, followed by eight context
		/// fields. Reordering these parameters without changing WriteEvent to match would mislabel
		/// the recorded values.
		/// </summary>
		[Event(1)]
		private void ChangedBatchRanksEvent(string rank_EventType, float item_Count, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(1, rank_EventType, item_Count, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}

		[NonEvent]
		public void RankedUpByOneEvent(string eventType, float itemCount)
		{
			var webRequestService = Locator.Resolve<IWebRequestService>();

			RankedUpByOneEvent(
				eventType,
				itemCount,
                _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
        }

		/// <summary>
		/// The caller's itemCount goes into a field named rank_Count, so consumers see that name
		/// for this event and for event 3, while events 1 and 4 use item_Count.
		/// </summary>
		[Event(2)]
		private void RankedUpByOneEvent(string rank_EventType, float rank_Count, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(2, rank_EventType, rank_Count, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}

		[NonEvent]
		public void RankedToTopEvent(string eventType, float itemCount)
		{
			var webRequestService = Locator.Resolve<IWebRequestService>();

			RankedToTopEvent(
				eventType,
				itemCount,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);
		}

		/// <summary>
		/// Same layout as event 2, written under ID 3.
		/// </summary>
		[Event(3)]
		private void RankedToTopEvent(string rank_EventType, float rank_Count, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(3, rank_EventType, rank_Count, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}

		/// <summary>
		/// Has no event-type argument, so the payload begins with the count.
		/// </summary>
		[NonEvent]
		public void RankedMultipleItemsEvent(float itemCount)
		{
			var webRequestService = Locator.Resolve<IWebRequestService>();

			RankedMultipleItemsEvent(
				itemCount,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
		}

		[Event(4)]
		private void RankedMultipleItemsEvent(float item_Count, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(4, item_Count, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}

		/// <summary>
		/// Each Oid is logged by its Token string because the event payload takes strings rather
		/// than Oid values. The gesture is passed through unchanged.
		/// </summary>
		[NonEvent]
		public void RankedByDragAndDropEvent(string gesture, Oid sourceOid, Oid targetOid)
		{
			var webRequestService = Locator.Resolve<IWebRequestService>();

			RankedByDragAndDropEvent(
				gesture,
				sourceOid.Token,
				targetOid.Token,
				_environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName, _userService.MemberId, _userService.MemberRole,  webRequestService.RequestID);
		}

		/// <summary>
		/// Event 5 carries three caller fields before the shared context, giving eleven payload
		/// values in all.
		/// </summary>
		[Event(5)]
		private void RankedByDragAndDropEvent(string gesture, string sourceOid, string targetOid, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName, string env_user_member, string user_role, string requestID)
		{
			WriteEvent(5, gesture, sourceOid, targetOid, env_IsTrial, env_edition, env_version, env_instanceName, env_serverName, env_user_member, user_role, requestID);
		}
	}
}
