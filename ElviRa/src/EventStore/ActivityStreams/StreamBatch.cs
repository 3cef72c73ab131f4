/*
 * Collects activities per stream name until one save, folding oid tokens to their momentless form
 * and skipping an activity whose summary already appears in that stream.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.EventStore.MetaStream;

namespace ElviRa.EventStore.ActivityStreams
{
	public class StreamBatch
	{
		public Dictionary<string, ICollection<Activity>> Streams { get; private set; }
		private readonly INameResolver _resolver;
		private readonly IActivityStreamService _activityService;

		public StreamBatch(INameResolver resolver, IActivityStreamService activityService)
		{
			Streams = new Dictionary<string, ICollection<Activity>>();
			_resolver = resolver;
			_activityService = activityService;
		}

		public IEnumerable<Activity> Activities
		{
			get 
			{
				// An activity added to several streams is listed once.
				return Streams.SelectMany(x => x.Value).Distinct().ToList();
			}
		}

		public void AddToStream(string streamName, Activity ev)
		{
			Oid o;
			if(Oid.TryFromToken(streamName, _resolver, out o))
			{
				streamName = o.Momentless.Token;
			}
			if (Streams.Keys.Contains(streamName))
			{
				// Duplicates are judged by summary text only, so of two different activities with
				// equal summaries, only the first is kept.
				if (Streams[streamName].All(x => x.Body.summary != ev.Body.summary))
				{
					Streams[streamName].Add(ev);
				}
			}
			else
			{
				Streams.Add(streamName, new List<Activity>());
				Streams[streamName].Add(ev);
			}
		}

		public void Commit()
		{
			_activityService.SaveActivities(Streams);
		}
	}
}
