/*
 * Stores activities as JSON bodies in an Activity table, links each one to named streams through
 * ActivityStream rows, and pages them back for a stream. Saving derives each activity's id from
 * its source fields and queues guarded inserts in two batches: one for bodies, one for stream
 * links. The body batch runs first. Reading takes an anchor, either a date or an existing activity
 * id resolved to its stream row. It then fetches up to maxCount rows on one side of that anchor,
 * filtered by verb and by the requesting member's effective ACL rights.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.ActivityStreams
{
    public class ActivityStreamService : IActivityStreamService
    {
        private readonly IDataStore _dataStore;
        private readonly IMetaModel _metaModel;
        /// <summary>
        /// BuildActivityId creates every activity id from this namespace plus a text built from the
        /// activity's fields.
        /// </summary>
        private static readonly StableGuid ActivityNamespace =
            new StableGuid(new Guid("0b43f11b-38c0-4b14-b01c-ccbc57bac396"), 5);
        /// <summary>
        /// Bodies are both serialized and deserialized with these settings. With
        /// TypeNameHandling.Auto, Json.NET writes a $type entry where a value's runtime type
        /// differs from its declared type and reads it back, so both sides must share the same
        /// settings.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        public ActivityStreamService(IDataStore dataStore, IMetaModel metaModel)
        {
            _dataStore = dataStore;
            _metaModel = metaModel;
        }

        public IEnumerable<Activity> GetActivities(string streamName, DateTime anchorDate, DirectionFilter direction, int maxCount,
                                                   ICollection<Verb> verbs, Oid memberOid)
        {
            // A date anchor carries no stream row id. The date filter is therefore strict, and
            // rows sharing exactly that date are left out in either direction.
            return GetActivities(streamName, null, anchorDate, direction, maxCount, verbs, memberOid);
        }

        public IEnumerable<Activity> GetActivities(string streamName, Guid activityId, DirectionFilter direction, int maxCount,
                                                   ICollection<Verb> verbs, Oid memberOid)
        {
            // Looks up the anchor activity's row in this stream to get its stream id and date,
            // through output parameters that Execute fills.
            var batch = new Batch();
            var activityStreamId = batch.OutputParameter("ActivityStreamId", DbType.Int32);
            var dateOccurred = batch.OutputParameter("DateOccurred", DbType.DateTime);
            var select = new SimpleSelectStatement();
            var activityStream = select.From("ActivityStream");
            select.Assign(activityStreamId, activityStream["ActivityStreamId"]);
            select.Assign(dateOccurred, activityStream["DateOccurred"]);
            select.WhereEqual(activityStream["ActivityId"], activityId);
            select.WhereEqual(activityStream["StreamName"], Expression.Ansi(streamName));
            batch.Statements.Add(select);
            _dataStore.Execute(batch);
            // The date is passed through AsUtc to meet the UTC check in the paging overload. The
            // stream id lets that overload break ties between rows with equal dates.
            return GetActivities(streamName, (int)activityStreamId.Value, ((DateTime)dateOccurred.Value).AsUtc(), direction, maxCount, verbs, memberOid);
        }

        private IEnumerable<Activity> GetActivities(string streamName, int? activityStreamId, DateTime anchorDate, DirectionFilter direction,
                                                    int maxCount, ICollection<Verb> verbs, Oid memberOid)
        {
            anchorDate.MustBeUtc();
            // The page size caps the result at maxCount rows. The ordering set further down
            // decides which rows fill the page: the ones nearest the anchor.
            var select = new PagedSelectStatement { PageSize = maxCount };
            var stream = select.From("ActivityStream");
            var activity = stream.Join("Activity");
            activity.OnFieldsEqual("ActivityId", "ActivityId");
            // The left join keeps activities for which the member has no ACL row on the activity's
            // security scope. Those rows get a null RightsMask, which the filter below handles.
            var acl = activity.LeftJoin("EffectiveACL");
            acl.OnFieldsEqual("ScopeID", "SecurityScopeId");
            acl.OnFieldEqual("MemberID", (int)memberOid.Key);
            var streamBody = select.Select(activity["Body"]);
            select.WhereEqual(stream["StreamName"], Expression.Ansi(streamName));
            // With a known anchor row the stream id breaks ties only among rows sharing the
            // anchor's date, matching the sort below, so such rows are neither repeated nor skipped.
            if (activityStreamId.HasValue)
            {
                if (direction == DirectionFilter.Back)
                {
                    select.Where(stream["DateOccurred"] < anchorDate | (Predicate.Equal(stream["DateOccurred"], anchorDate) & stream["ActivityStreamId"] < activityStreamId.Value));
                }
                else
                {
                    select.Where(stream["DateOccurred"] > anchorDate | (Predicate.Equal(stream["DateOccurred"], anchorDate) & stream["ActivityStreamId"] > activityStreamId.Value));
                }
            }
            else if (direction == DirectionFilter.Back)
                select.Where(stream["DateOccurred"] < anchorDate);
            else
                select.Where(stream["DateOccurred"] > anchorDate);
            // An empty verb collection adds no filter, so activities of every verb are returned.
            if (verbs.Any())
                select.Where(Predicate.In(activity["Verb"], Expression.List(verbs.Select(x => x.ToString()))));
            // A missing ACL row becomes a rights mask of zero rather than null, so the bit test
            // compares against the activity's SecurityMask instead of meeting a null.
            select.Where(Predicate.AllBitsSet(acl["RightsMask"].IfNullThen(Expression.Zero()), activity["SecurityMask"]));
            // In both directions the ordering runs away from the anchor. The stream id is the
            // second key, matching the tie-break in the filter above.
            if (direction == DirectionFilter.Back)
            {
                select.OrderBy(stream["DateOccurred"], Sort.Descending);
                select.OrderBy(stream["ActivityStreamId"], Sort.Descending);
            }
            else
            {
                select.OrderBy(stream["DateOccurred"], Sort.Ascending);
                select.OrderBy(stream["ActivityStreamId"], Sort.Ascending);
            }
            _dataStore.Execute(new Batch { Statements = { select } });

            var streamBodyColumn = select.Result.Columns[streamBody.Index];
            var batch = new List<Activity>();
            // Both branches yield newest first: Back rows already arrive descending, and Forward
            // rows arrive ascending and are read in reverse. Example: with anchor 10:00, Forward,
            // maxCount 2 and rows at 10:05, 10:10 and 10:20, the page holds 10:05 and 10:10,
            // returned as 10:10 then 10:05.
            if (direction == DirectionFilter.Back)
            {
                foreach (DataRow row in select.Result.Rows)
                {
                    var ev = new Activity { Body = JsonConvert.DeserializeObject<ActivityBody>(row[streamBodyColumn].ToString(), JsonSettings) };
                    batch.Add(ev);
                }
            }
            else
            {
                for (var i = select.Result.Rows.Count - 1; i >= 0; i--)
                {
                    var row = select.Result.Rows[i];
                    var ev = new Activity { Body = JsonConvert.DeserializeObject<ActivityBody>(row[streamBodyColumn].ToString(), JsonSettings) };
                    batch.Add(ev);
                }
            }
            return batch;
        }

        /// <summary>
        /// The id text joins the source GUID, time, verb, object id and target names, with the
        /// target names joined by colons; targets A and B give 'A:B' as the last part. Activities
        /// that agree on all these fields produce the same text, and the guarded inserts then keep
        /// only the first row for an id.
        /// </summary>
        private Guid BuildActivityId(Activity ev)
        {
            var sourceGuid = ev.Headers.SourceGUID;
            var time = ev.Body.time;
            var verb = ev.Body.verb;
            var id = ev.Body.@object.id;
            var targetNames = ev.Body.target.Select(x => x.Name);
            var input = $"{sourceGuid} {time} {verb} {id} {targetNames.Join(":")}";
            return ActivityNamespace.Create(input);
        }

        public void SaveActivities(string streamName, ICollection<Activity> evs)
        {
            var streams = new Dictionary<string, ICollection<Activity>>
            {
                {streamName, evs},
            };
            SaveActivities(streams);
        }

        public void SaveActivity(string streamName, Activity ev)
        {
            ICollection<Activity> evs = new Collection<Activity> { ev };
            var streams = new Dictionary<string, ICollection<Activity>>
            {
                {streamName, evs},
            };
            SaveActivities(streams);
        }

        public void SaveActivities(Dictionary<string, ICollection<Activity>> streams)
        {
            // Nothing is executed when the dictionary has no entries.
            if (!streams.HasItems()) return;
            var bodyBatch = new Batch();
            var streamsBatch = new Batch();
            var insertedEvIds = new List<Guid>();
            foreach (var streamName in streams.Keys)
            {
                // Distinct drops duplicates within one stream's collection, as Activity equality
                // defines them.
                foreach (var ev in streams[streamName].Distinct())
                {
                    var activityId = BuildActivityId(ev);
                    // The id is written into the body before serialization, so the stored JSON
                    // carries it.
                    ev.Body.id = activityId;
                    // An activity listed under several streams gets one body insert but one
                    // stream-link insert per stream.
                    if (!insertedEvIds.Contains(activityId))
                    {
                        var securityScopeId = Oid.FromToken(ev.Headers.Project, _metaModel).Key;
                        bodyBatch.Statements.Add(ActivityInsertStatement(activityId, securityScopeId, ev.Headers.SecurityMask, ev.Body.verb.ToString(),
                            JsonConvert.SerializeObject(ev.Body, JsonSettings)));
                        insertedEvIds.Add(activityId);
                    }
                    streamsBatch.Statements.Add(ActivityStreamInsertStatement(streamName, activityId, ev.Body.time));
                }
            }
            // Bodies go first, so every ActivityStream row written next refers to an Activity row
            // that already exists.
            _dataStore.Execute(bodyBatch);
            _dataStore.Execute(streamsBatch);
        }

        public int GetActivityCount(string streamName)
        {
            var select = new SimpleSelectStatement();
            var activityStream = select.From("ActivityStream");
            var count = select.Select(Expression.Count());
            select.WhereEqual(activityStream["StreamName"], Expression.Ansi(streamName));
            _dataStore.Execute(new Batch { Statements = { select } });
            var countColumn = select.Result.Columns[count.Index];
            // The count query returns a single aggregate row, and a stream with no rows reads as
            // zero.
            return (int)select.Result.Rows[0][countColumn];
        }

        public bool HasActivity(string streamName)
        {
            return GetActivityCount(streamName) > 0;
        }

        /// <summary>
        /// The insert is wrapped in IF NOT EXISTS on ActivityId, so saving an activity whose id is
        /// already stored leaves the existing body untouched.
        /// </summary>
        private static Statement ActivityInsertStatement(Guid activityId, object securityScopeId, long securityMask, string verb, string body)
        {
            var insert = new InsertStatement("Activity");
            insert.Insert("ActivityId", activityId);
            insert.Insert("Verb", verb);
            insert.Insert("SecurityScopeId", Expression.Infer(securityScopeId));
            insert.Insert("SecurityMask", securityMask);
            insert.Insert("Body", body);
            var select = new SimpleSelectStatement("Activity");
            select.WhereEqual(select["ActivityId"], activityId);
            return new IfStatement(Predicate.NotExists(select)).Then(insert);
        }

        /// <summary>
        /// The guard keys on both ActivityId and StreamName, so an activity is linked at most once
        /// in each stream. DateOccurred is the activity's time, which the paging queries filter and
        /// sort on.
        /// </summary>
        private static Statement ActivityStreamInsertStatement(string streamName, Guid activityId, DateTime dateOccurred)
        {
            var insert = new InsertStatement("ActivityStream");
            insert.Insert("StreamName", Expression.Ansi(streamName));
            insert.Insert("ActivityId", activityId);
            insert.Insert("DateOccurred", dateOccurred);
            var select = new SimpleSelectStatement("ActivityStream");
            select.WhereEqual(select["ActivityId"], activityId);
            select.WhereEqual(select["StreamName"], Expression.Ansi(streamName));
            return new IfStatement(Predicate.NotExists(select)).Then(insert);
        }
    }
}
