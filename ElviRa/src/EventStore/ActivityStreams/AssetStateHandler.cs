/*
 * Turns an AssetState change inside a Changed meta event into one activity with a verb and a
 * summary. The activity is added to the streams of the asset, the acting member, related assets
 * and rooms, and, for issues, the rooms and relations of blocked items. Handle picks the verb from
 * the coerced new state and from bucketed old and new states, fills the summary, queues the
 * activity on the batch, and removes the state change from the event. GetState maps a stored state
 * value, by name or by numeric range, to one named state.
 */
using System;
using ElviRa.EventStore.MetaStream;
using ElviRa.Meta;
using ElviRa.ServiceLocator;

namespace ElviRa.EventStore.ActivityStreams
{
    public class AssetStateHandler : BaseHandler
    {
        #region Event Handlers

        public static void Handle(MetaEvent ev, int moment, StreamBatch batch)
        {
            if (ev.Body.EventType != "Changed") return;
            var change = FindAssetStateChange(ev);
            if (change == null) return;
            if (change.OldValue == null) return;    // Asset created

            var activity = CreateBaseActivity(ev);
            var metaModel = Locator.Resolve<IMetaModel>();
            var stateAttr = metaModel.GetAttributeDefinition(ev.Body.AssetType + ".AssetState");
            // The new value is coerced through the attribute definition, and a value that coerces
            // to null counts as 0.
            var newState = (byte)(stateAttr.Coerce(change.NewValue) ?? (byte)0);

            // Only stories and defects moving to Template become Transformed; every other change
            // uses the bucketed states below.
            if ((ev.Body.AssetType == "Story" || ev.Body.AssetType == "Defect") && newState == (byte)AssetState.Template)
            {
                activity.Body.verb = Verb.Transformed;
                activity.Body.summary = string.Format("{0} {1} {2} '{3}' into a template.",
                    activity.Body.actor.displayName, activity.Body.verb, ev.Body.AssetType, activity.Body.@object.displayName);
            }
            else
            {
                var state = GetState(change.NewValue);
                var priorState = GetState(change.OldValue);
                // Example: a change from a closed value to an active one yields Reopened, while
                // becoming Active from Future yields Activated.
                if (state == AssetState.Active)
                    switch (priorState)
                    {
                        case AssetState.Closed:
                            activity.Body.verb = Verb.Reopened;
                            break;
                        case AssetState.Deleted:
                            activity.Body.verb = Verb.Undeleted;
                            break;
                        default:
                            activity.Body.verb = Verb.Activated;
                            break;
                    }
                else
                    switch (state)
                    {
                        case AssetState.Closed:
                            activity.Body.verb = (ev.Body.AssetType == "Member") ? Verb.CloseMemberAccount : Verb.Closed;
                            break;
                        case AssetState.Deprecated:
                            activity.Body.verb = Verb.Deprecated;
                            break;
                        case AssetState.Deleted:
                            activity.Body.verb = Verb.Deleted;
                            break;
                        default:
                            // This branch is reached for any state not listed above, such as
                            // Future or Dead. A member going Dead is reported as Activated, and
                            // anything else as Deactivated.
                            if (state == AssetState.Dead && ev.Body.AssetType == "Member")
                                activity.Body.verb = Verb.Activated;
                            else
                                activity.Body.verb = Verb.Deactivated;
                            break;
                    }
                activity.Body.summary = string.Format("{0} {1} {2} '{3}'.",
                    activity.Body.actor.displayName, activity.Body.verb, ev.Body.AssetType, activity.Body.@object.displayName);
            }

            batch.AddToStream(ev.Body.Asset, activity);
            // The comparison ignores moments, so an asset that is also the acting member is not
            // added to the same stream twice.
            if (MomentlessOid(ev.Body.Asset) != MomentlessOid(ev.Body.Member))
                batch.AddToStream(ev.Body.Member, activity);
            // Related assets and rooms are read as of the event's moment.
            StreamForAllRelations(ev.Body.Asset, moment, activity, batch);
            StreamForAllRooms(ev.Body.Asset, moment, activity, batch);

            // Remove the AssetState change
            ev.Body.Changes.Remove(change);
            StreamForBlockedItems(activity, moment, batch);
        }

        #endregion

        #region Helper Methods

        private static MetaChange FindAssetStateChange(MetaEvent ev)
        {
            foreach (var change in ev.Body.Changes)
                if (change.Name == "AssetState") return change;
            return null;
        }

        private static AssetState GetState(string stateValue)
        {
            // A defined name or value is taken as is. Any other number falls into a range, and the
            // ranges rely on the states ascending from Future to Deleted.
            if (Enum.TryParse(stateValue, out AssetState result) && Enum.IsDefined(typeof(AssetState), result))
                return result;
            var num = Convert.ToInt32(stateValue);
            if (num >= (int)AssetState.Future && num < (int)AssetState.Active)
                return AssetState.Future;
            if (num >= (int)AssetState.Active && num < (int)AssetState.Closed)
                return AssetState.Active;
            if (num >= (int)AssetState.Closed && num < (int)AssetState.Dead)
                return AssetState.Closed;
            if (num >= (int)AssetState.Dead && num < (int)AssetState.Deprecated)
                return AssetState.Dead;
            if (num >= (int)AssetState.Deprecated && num < (int)AssetState.Deleted)
                return AssetState.Deprecated;
            // Numbers at or above Deleted, and those below Future, end here.
            return AssetState.Deleted;
        }

        #endregion
    }
}
