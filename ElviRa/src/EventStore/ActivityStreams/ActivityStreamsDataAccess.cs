/*
 * Vocabulary and service contract for activity streams: Verb names what happened to an asset, and
 * DirectionFilter sets which way to page. The service reads activities from a named stream
 * relative to an anchor date or an activity id, capped by a count and filtered by verbs and
 * member. It saves them one at a time, as a batch for one stream, or across several streams at
 * once, and can count or test for activities in a stream.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.EventStore.ActivityStreams
{
    public enum Verb
    {
        Added,
        Blocked,
        Deleted,
        Deprecated,
        Closed,
        Created,
        Migrated,
        Moved,
        Reopened,
        Removed,
        UnBlocked,
        Updated,
        Undeleted,
        Activated,
        Deactivated,
        Transformed,
        Pinned,
        Unpinned,
        CloseMemberAccount
    }

    /// <summary>
    /// Values start at 1, so a default-initialized DirectionFilter, 0, matches neither Back nor
    /// Forward.
    /// </summary>
    public enum DirectionFilter
    {
        Back = 1,
        Forward = 2,
    }

    public interface IActivityStreamService
    {
        IEnumerable<Activity> GetActivities(string streamName, DateTime anchorDate, DirectionFilter direction, int maxCount, ICollection<Verb> verbs, Oid memberOid);
        IEnumerable<Activity> GetActivities(string streamName, Guid activityId, DirectionFilter direction, int maxCount, ICollection<Verb> verbs, Oid memberOid);

        void SaveActivities(string streamName, ICollection<Activity> evs);
        void SaveActivities(Dictionary<string, ICollection<Activity>> streams);
        void SaveActivity(string streamName, Activity ev);

        int GetActivityCount(string streamName);

        bool HasActivity(string streamName);
    }

    public interface IActivityObject
    {
        string id { get; set; }
        string assetType { get; set; }
        string displayName { get; set; }
    }

    public interface ITargetObject
    {
        string Name { get; }
        string Verb { get; }
        string Summary { get; }
    }

}
