/*
 * Builds system-wide reports by pairing each tracked request entry with the live quota buckets for
 * its identity, taken from the throttling handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit {
	public class ReportService {
		private readonly IThrottlingHandler _throttlingHandler;
		private readonly ITrackingHandler _trackingHandler;

		public ReportService(IThrottlingHandler throttlingHandler, ITrackingHandler trackingHandler) {
			_throttlingHandler = throttlingHandler;
			_trackingHandler = trackingHandler;
		}

		public IEnumerable<RequestTrackingWithLimit> SystemRequestStats() {
			// Yields one row per tracked identity, even when it has no live buckets.
			return _trackingHandler.TrackedRequests.Select(f => new RequestTrackingWithLimit(f.Key.ClientIp, f.Value, _throttlingHandler.GetActiveBuckets(f.Key)));
		}

		public class SystemBucketsReport {
			public string ClientIP;
			public string UserIdentity;
			public IEnumerable<Bucket> Buckets;
		}

		public IEnumerable<SystemBucketsReport> GetSystemBuckets() {
			var result = new List<SystemBucketsReport>();
			// Unlike SystemRequestStats, identities with no live buckets are skipped, so the
			// report lists only callers with a bucket currently counting.
			foreach (var pair in _trackingHandler.TrackedRequests) {
				var buckets = _throttlingHandler.GetActiveBuckets(pair.Key);
				if ((buckets == null) || (buckets.Count() == 0)) continue;

				result.Add(new SystemBucketsReport { ClientIP = pair.Key.ClientIp, UserIdentity = pair.Value.UserIdentity, Buckets = buckets });
			}

			return result;
		}
	}
}
