/*
 * Records when a member last accessed the system, writing at most one Access update per member per
 * day as this instance's cache sees it. LogActivity gets a cached record for the member and loads
 * the newest Access asset from the store on first use. It skips the write when the last logged
 * time is less than a day before the new one. Otherwise UpdateActivity saves the Access asset on
 * the member's behalf and updates the cached record in place.
 */
using System;
using System.Collections.Generic;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.UnauthenticatedServices
{
	public class ActivityLoggingService
	{
		readonly IMetaModel _meta;
		readonly IDataStore _dataStore;

		readonly IAssetType _member;
		readonly IAssetType _access;
		readonly IAttributeDefinition _accessDate;
		readonly IAttributeDefinition _accesBy;
		readonly IAttributeDefinition _accessUserAgent;

		/// <summary>
		/// Filled on the first LogActivity for each member and updated after each save, so later
		/// calls skip the store lookup.
		/// </summary>
		readonly IDictionary<int, ActivityRecord> _activityRecords = new Dictionary<int, ActivityRecord>();

		public ActivityLoggingService(IMetaModel meta, IDataStore dataStore)
		{
			_meta = meta;
			_dataStore = dataStore;
			_member = _meta.GetAssetType("Member");
			_access = _meta.GetAssetType("Access");
			_accessDate = _access.GetAttributeDefinition("AccessedAt");
			_accesBy = _access.GetAttributeDefinition("By");
			_accessUserAgent = _access.GetAttributeDefinition("UserAgent");
		}

		public void LogActivity(int memberID, String userAgent, DateTime accessedAt)
		{
			// accessedAt must be UTC because it is compared with stored times that are marked as
			// UTC.
			accessedAt.MustBeUtc("accessedAt");
			ActivityRecord activityRecord = GetActivityRecord(memberID);
			// Example: last logged at 10:00 UTC; activity at 09:59 the next day is 23h59m later
			// and is ignored, while activity at 10:00 is exactly one day later and is written.
			if (activityRecord.IsRecentTo(accessedAt))
			{
				//Ignore activity within the day it was last logged
				return;
			}
			UpdateActivity(memberID, activityRecord, userAgent, accessedAt);
		}

		private ActivityRecord GetActivityRecord(int memberID)
		{
			ActivityRecord activityRecord;
			if (!_activityRecords.TryGetValue(memberID, out activityRecord))
			{
				// A member with no Access asset gets a record holding Oid.Null and
				// DateTime.MinValue, so the first activity is written.
				activityRecord = RetrieveActivity(memberID) ?? new ActivityRecord();
				_activityRecords.Add(memberID, activityRecord);
			}
			return activityRecord;
		}

		private ActivityRecord RetrieveActivity(int memberID)
		{
			Asset access = RetrieveAccess(memberID);
			if (access == null)
			{
				return null;
			}
			return new ActivityRecord
			{
				AccessOid = access.Oid,
				LastLogged = (DateTime)MarkAsUTC.Instance.Transform(access.GetAttributeValue(_accessDate)) //Always recorded as UTC
			};
		}

		private Asset RetrieveAccess(int memberID)
		{
			var services = new BackdoorServices(_meta, _dataStore);
			var query = LastAccessQuery(memberID);
			var result = services.Retrieve(query);
			var accesses = result.Assets;
			if (accesses.Count == 0)
			{
				return null;
			}
			return accesses[0];
		}

		/// <summary>
		/// Finds the member's newest Access: filtered by By, sorted by AccessedAt descending, one
		/// row.
		/// </summary>
		private Query2 LastAccessQuery(int memberID)
		{
			var query = new Query2(_access)
			{
				Paging = new Paging(0, 1),
				OrderBy = new OrderBy(_accessDate, Order.Descending)
			};
			query.Selection.Add(_accessDate);
			query.Filter.Include(_accesBy, memberID);
			return query;
		}

		private void UpdateActivity(int memberID, ActivityRecord activityRecord, String userAgent, DateTime accessedAt)
		{
			// When AccessOid is Oid.Null, the save has no existing asset oid; the oid that Save
			// returns is cached so later updates target the same asset.
			Asset access = new StandardAsset(_access, activityRecord.AccessOid);
			access.SetAttributeValue(_accessUserAgent, userAgent);
			access.SetAttributeValue(_accessDate, accessedAt); //Always recorded as UTC
			Oid member = new Oid(_member, memberID);
			// Saved with the member's oid, where BackdoorServices passes Oid.Null in that
			// position.
			var services = new ServicesServices(_meta, _dataStore, null, member);
			activityRecord.AccessOid = services.Save(access, Services.SaveReason.Activity, null);
			activityRecord.LastLogged = accessedAt;
		}

		private class ActivityRecord
		{
			/// <summary>
			/// Strict less-than: a gap of exactly 24 hours counts as not recent.
			/// </summary>
			public bool IsRecentTo(DateTime now)
			{
				var sinceLastLogged = (now - LastLogged);
				return sinceLastLogged < TimeSpan.FromDays(1);
			}

			public Oid AccessOid = Oid.Null;
			public DateTime LastLogged = DateTime.MinValue;
		}
	}
}
