/*
 * Turns metadata change events into activity-stream entries. A table keyed by event type and then
 * asset type decides which events are processed, and pairs seen for the first time are recorded as
 * unhandled. For a handled event, end-date display values are rewritten, four handlers run in a
 * fixed order against one shared StreamBatch, and the batch is committed once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.EventStore.MetaStream;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.ActivityStreams
{
	public class ActivityAdapter
	{
		private readonly IMetaModel _metaModel;
		private readonly IActivityStreamService _activityService;
		/// <summary>
		/// Shared across calls; it is seeded in the constructor with "Changed" only and grows
		/// whenever a lookup misses.
		/// </summary>
		private readonly IDictionary<string, IDictionary<string, bool>> CanHandleEventAndAssetType = new Dictionary<string, IDictionary<string, bool>>();

		public ActivityAdapter(IMetaModel metaModel, IActivityStreamService activityService)
		{
			_metaModel = metaModel;
			_activityService = activityService;
			CanHandleEventAndAssetType["Changed"] = new Dictionary<string, bool>();
			foreach (var assetType in _metaModel.GetAssetType("BaseAsset").ConcreteAssetTypes
				.Select(x => x.Token))
			{
				CanHandleEventAndAssetType["Changed"][assetType] = true;
			}
			// These assignments override the blanket true set above, so these types are fixed
			// regardless of the BaseAsset list.
			CanHandleEventAndAssetType["Changed"]["Message"] = false;
			CanHandleEventAndAssetType["Changed"]["MessageReceipt"] = false;
			CanHandleEventAndAssetType["Changed"]["Access"] = false;
			CanHandleEventAndAssetType["Changed"]["Room"] = false;
			CanHandleEventAndAssetType["Changed"]["Attachment"] = true;
			CanHandleEventAndAssetType["Changed"]["Link"] = true;
			CanHandleEventAndAssetType["Changed"]["Scheme"] = true;
			CanHandleEventAndAssetType["Changed"]["OkrSession"] = true;
		}

		public void HandleEvent(MetaEvent ev)
		{
			try
			{
				// An unknown event or asset type throws KeyNotFoundException, which the catch
				// turns into a cached false entry.
				var handled = CanHandleEventAndAssetType[ev.Body.EventType][ev.Body.AssetType];
				if (handled)
				{
					var batch = new StreamBatch(_metaModel, _activityService);
					Adjust(ev);
					var moment = (int)Oid.FromToken(ev.Body.Asset, _metaModel).Moment;
					// Order matters: the move and blocking handlers remove the changes they report
					// from ev.Body.Changes, so CreateOrUpdateHandler, running last, does not
					// report them again.
					AssetStateHandler.Handle(ev, moment, batch);
					MoveHandler.Handle(ev, moment, batch);
					BlockingHandler.Handle(ev, moment, batch);
					CreateOrUpdateHandler.Handle(ev, moment, batch);
					batch.Commit();
				}

			}
			catch (KeyNotFoundException)
			{
				IDictionary<string, bool> value;
				if (!CanHandleEventAndAssetType.TryGetValue(ev.Body.EventType, out value))
				{
					CanHandleEventAndAssetType.Add(ev.Body.EventType, value = new Dictionary<string, bool>());
				}
				value.Add(ev.Body.AssetType, false);
			}
		}

		private static void Adjust(MetaEvent ev)
		{
			ev.Body.Changes.ForEach(Adjust);
		}

		private static void Adjust(MetaChange metaChange)
		{
			if (metaChange.Name == "PlannedEnd" || metaChange.Name == "EndDate")
			{
				AdjustEndDate(metaChange);
			}
		}

		private static void AdjustEndDate(MetaChange metaChange)
		{
			// Display text is replaced only when the raw value gives a non-null date; otherwise
			// the existing display value stays.
			var datenew = new DB.DateTime(metaChange.NewValue);
			if (!datenew.IsNull)
			{
				metaChange.NewDisplayValue = datenew.ToString(-1);
			}
			var dateold = new DB.DateTime(metaChange.OldValue);
			if (!dateold.IsNull)
			{
				metaChange.OldDisplayValue = dateold.ToString(-1);
			}
		}
	}
}
