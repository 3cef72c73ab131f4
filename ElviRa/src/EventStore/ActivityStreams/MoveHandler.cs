/*
 * Reports moves of an asset between parents, supers or scopes. Each qualifying change becomes its
 * own activity, streamed to the old and new parents, the asset, the acting member, rooms and
 * relations. The change is then removed and Handle recurses until no move is left.
 */
using System.Linq;
using ElviRa.EventStore.MetaStream;

namespace ElviRa.EventStore.ActivityStreams
{
	internal class MoveHandler : BaseHandler
	{
		private static MetaChange FindMove(MetaEvent ev)
		{
			foreach (var change in ev.Body.Changes)
			{
				// Changes without an old value, and moment changes, are never treated as moves.
				if (change.OldValue == null || change.MomentChange)
				{
					continue;
				}
				switch (change.Name)
				{
					case "Parent":
					case "Super":
					case "Scope":
						return change;
				}
			}
			return null;
		}

		private static void HandleOne(MetaEvent ev, int moment, MetaChange moveChange, StreamBatch batch)
		{
			var activity = CreateBaseActivity(ev);
			var newParent = GetActivityObject(moveChange.NewValue);
			var oldParent = GetActivityObject(moveChange.OldValue);
			if(newParent != null)
			{
				var parent = new Parent
				{
					Name = newParent.displayName, 
					Verb = "To", 
					Value = newParent, 
					Summary = ""
				};
				activity.Body.target.Add(parent);
			}
			if(oldParent != null)
			{
				var oldParentTarget = new Parent
				{
					Name = oldParent.displayName, 
					Verb = "From", 
					Value = oldParent, 
					Summary = ""
				};
				activity.Body.target.Add(oldParentTarget);
				
			}
			if(oldParent != null && newParent != null)
			{
				activity.Body.verb = Verb.Moved;
				// {3} is the text before the first colon of the old value token, so "Epic:1005"
				// gives "Epic", and it labels both the old and the new parent.
				activity.Body.summary = string.Format("{0} moved {1} '{2}' from {3} '{4}' to {3} '{5}'.",
					activity.Body.actor.displayName,
					ev.Body.AssetType, activity.Body.@object.displayName, moveChange.OldValue.Split(':')[0],
					moveChange.OldDisplayValue, moveChange.NewDisplayValue);
				batch.AddToStream(oldParent.id, activity);
				batch.AddToStream(newParent.id, activity);
			}
			else if (oldParent == null && newParent != null)
			{
				// This branch needs a non-null old value, which FindMove guarantees, that
				// GetActivityObject nonetheless resolved to null.
				activity.Body.verb = Verb.Moved;
				activity.Body.summary = string.Format(
					"{0} moved {1} '{2}' to {3} '{4}'.",
					activity.Body.actor.displayName,
					ev.Body.AssetType, activity.Body.@object.displayName,
					moveChange.NewValue.Split(':')[0], moveChange.NewDisplayValue);
				batch.AddToStream(newParent.id, activity);
			}
			else if(oldParent != null)
			{
				// Only the old parent resolved, so the asset is reported as removed from it.
				activity.Body.verb = Verb.Removed;
				activity.Body.summary =
					string.Format("{0} removed {1} '{2}' from {3} '{4}'.",
						activity.Body.actor.displayName,
						ev.Body.AssetType, activity.Body.@object.displayName,
						moveChange.OldValue.Split(':')[0], moveChange.OldDisplayValue);
				batch.AddToStream(oldParent.id, activity);
			}
			batch.AddToStream(ev.Body.Asset, activity);
			if (MomentlessOid(ev.Body.Asset) != MomentlessOid(ev.Body.Member))
			{
				batch.AddToStream(ev.Body.Member, activity);
			}
			StreamForAllRooms(ev.Body.Asset, moment, activity, batch);
			StreamForAllRelations(ev.Body.Asset, moment, activity, batch);
			// Removing the change ends the recursion in Handle and keeps CreateOrUpdateHandler
			// from reporting it; a scope move also drops the SecurityScope change if there is one.
			ev.Body.Changes.Remove(moveChange);
			if (moveChange.Name == "Scope")
			{
				ev.Body.Changes.Remove(ev.Body.Changes.FirstOrDefault(x => x.Name == "SecurityScope"));
			}
		}

		public static void Handle(MetaEvent ev, int moment, StreamBatch batch)
		{
			var moveChange = FindMove(ev);
			if(moveChange == null)
			{
				return;
			}
			HandleOne(ev, moment, moveChange, batch);
			// Recurses to handle the next move, so an event that changes both Parent and Scope
			// gives two activities.
			Handle(ev, moment, batch);
		}
	}
}
