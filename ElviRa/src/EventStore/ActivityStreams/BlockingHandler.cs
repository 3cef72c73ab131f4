/*
 * Reports an Issue being added to or removed from the blocked work items or epics of another
 * asset, one activity per such change, and removes each reported change from the event.
 */
using System.Linq;
using ElviRa.EventStore.MetaStream;

namespace ElviRa.EventStore.ActivityStreams
{
	internal class BlockingHandler : BaseHandler
	{
		public static void Handle(MetaEvent ev, int moment, StreamBatch batch)
		{
			if (ev.Body.AssetType != "Issue")
			{
				return;
			}
			// ToList copies the matches, so removing them from ev.Body.Changes inside the loop
			// does not disturb enumeration.
			var changes = ev.Body.Changes.Where(x => x.Name == "BlockedPrimaryWorkitems" || x.Name == "BlockedEpics")
				.ToList();
			foreach (var c in changes.Where(c => !c.MomentChange))
			{
				var a = CreateBaseActivity(ev);
				// Any other change kind keeps the verb that CreateBaseActivity set.
				if (c.Change == ChangeVerb.Added)
				{
					a.Body.verb = Verb.Blocked;
				}
				else if (c.Change == ChangeVerb.Removed)
				{
					a.Body.verb = Verb.UnBlocked;
				}
				var target = Oid.FromToken(c.NewValue, MetaModel);
				a.Body.summary =
					string.Format("{0} {1} {2} '{3}' as a blocking issue against {4} '{5}'",
						a.Body.actor.displayName, c.Change, ev.Body.AssetType, a.Body.@object.displayName,
						target.AssetType, c.NewDisplayValue);

				var targetActivityObject = GetActivityObject(target);
				a.Body.target.Add(new Parent
				{
					Name = targetActivityObject.displayName, Verb = c.Change.ToString(), Value = targetActivityObject
				});
				// The activity goes to the issue, the acting member, the blocked asset, and that
				// asset's relations and rooms.
				batch.AddToStream(ev.Body.Asset, a);
				batch.AddToStream(ev.Body.Member, a);
				batch.AddToStream(c.NewValue, a);
				StreamForAllRelations(c.NewValue, moment, a, batch);
				StreamForAllRooms(c.NewValue, moment, a, batch);
				ev.Body.Changes.Remove(c);
			}
		}
	}
}
