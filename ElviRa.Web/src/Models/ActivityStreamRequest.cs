/*
 * Holds the parameters of an activity-stream query, which ActivityStreamRequestBinder fills from
 * the request, and runs that query against a caller-supplied IActivityStreamService for the given
 * member.
 */
using System.Web.Http.ModelBinding;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.Web.Framework.ModelBinders;
using System.Collections.Generic;
using System;

namespace ElviRa.Web.Models {
    [ModelBinder(typeof(ActivityStreamRequestBinder))]
    public class ActivityStreamRequest {
        public string StreamName { get; set; }

        public DateTime AnchorDate { get; set; }

        public ICollection<Verb> Verbs { get; set; }

        public Guid? ActivityId { get; set; }

        public DirectionFilter Direction { get; set; }

        public int MaxCount { get; set; }

        public IEnumerable<Activity> Execute(IActivityStreamService service, Oid me) {
            // When ActivityId has a value, the stream is read relative to that activity and
            // AnchorDate is ignored; otherwise it is read relative to AnchorDate.
            return ActivityId.HasValue
                ? service.GetActivities(StreamName, ActivityId.Value, Direction, MaxCount, Verbs, me)
                : service.GetActivities(StreamName, AnchorDate, Direction, MaxCount, Verbs, me);
        }
    }
}
