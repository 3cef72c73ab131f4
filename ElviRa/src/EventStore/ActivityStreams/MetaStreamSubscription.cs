/*
 * Catch-up subscription that pulls metadata events in pages of at most 50 after the last processed
 * stream revision, logs how long each waited, and passes each to the activity adapter.
 */
using System;
using System.Collections.Generic;
using ElviRa.EventStore.MetaStream;
using ElviRa.EventTracing;

namespace ElviRa.EventStore.ActivityStreams
{
	public class MetaStreamSubscription : ISyncCatchupSubscription<MetaEvent, MetaStreamSubscription.Milepost>
    {
		/// <summary>
		/// Progress marker holding the stream revision of the last processed event.
		/// </summary>
		public class Milepost
		{
			public int MaxSequence { get; set; }
		}

		private const int MaxCount = 50;
        public string Name
        {
            get { return "MetaStreamSubscription"; }
        }
        private readonly ActivityAdapter _activityAdapter;
		private readonly MetaStreamService _metaStreamService;
	    private readonly MetaStreamSubscriptionEventSource _log;

	    public MetaStreamSubscription(
		    ActivityAdapter activityAdapter, 
		    MetaStreamService metaStreamService, 
		    MetaStreamSubscriptionEventSource eventSource)
	    {
		    _activityAdapter = activityAdapter;
		    _metaStreamService = metaStreamService;
		    _log = eventSource;
	    }

	    public Milepost GetInitialMilepost()
	    {
		    return null;
	    }

	    public Milepost GetNewMilepost(MetaEvent ev)
	    {
		    return new Milepost { MaxSequence = ev.StreamRevision };
	    }

	    public void ProcessEvent(MetaEvent ev)
        {
			// Minutes from the event's own timestamp to now in UTC, logged before handling, so
			// processing time is not included.
			var roundTripMinutes = (DateTime.UtcNow - ev.Body.Timestamp).TotalMinutes;
            _log.EventProcessed(roundTripMinutes);
	        _activityAdapter.HandleEvent(ev);
        }

		public IEnumerable<MetaEvent> GetPendingEvents(Milepost mileposts)
	    {
			return GetPendingEvents(mileposts.MaxSequence);
	    }
		private IEnumerable<MetaEvent> GetPendingEvents(int startSeq)
		{
	        // Fetches the events after startSeq, at most MaxCount at a time.
	        return _metaStreamService.GetEventsAfter(startSeq, MaxCount);
        }
    }
}
