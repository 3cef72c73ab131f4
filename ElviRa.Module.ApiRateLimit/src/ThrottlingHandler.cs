/*
 * Keeps per-identity, per-quota usage buckets in an ObjectCache and decides whether a caller is
 * over a limit. IncrementCounters adds one request's duration, size and error flag to the bucket
 * of every quota whose daily UTC window contains the moment. When needed, it creates a bucket that
 * expires after the period, or at the window end for windowed quotas if that comes sooner.
 * GetExpiredQuotaResponse reports the first exceeded limit among live buckets, and
 * GetActiveBuckets lists live buckets for reports. A bucket past its Expires time is treated as
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit {
	public class ThrottlingHandler : IThrottlingHandler {
		private readonly IThrottlingCore _core;
		private readonly ObjectCache _cache;
		/// <summary>
		/// Defines a per machine quota for incoming API requests during a pre-determined TimeSpan
		/// </summary>
		private readonly IEnumerable<QuotaDefinition> _quotas;

		public ThrottlingHandler(IThrottlingCore core, ObjectCache cache, IEnumerable<QuotaDefinition> quotas) {
			_core = core;
			_cache = cache;
			_quotas = quotas;
		}

		/// <summary>
		/// Checks every configured quota regardless of time of day, and includes a bucket only
		/// while it exists and has not expired.
		/// </summary>
		public IEnumerable<Bucket> GetActiveBuckets(RequestIdentity identity) {
			List<Bucket> buckets = new();
			foreach(var quota in _quotas) {
				var identityKey = _core.GetIdentityKey(identity, quota);
				Bucket bucket = GetTrackedBucket(identityKey);
				if(IsBucketValid(bucket)) {
					buckets.Add(bucket);
				}
			}
			return buckets;
		}

		/// <summary>
		/// Web Request Limiting (Throttling)
		/// http://www.asp.net/web-api/overview/security/web-api-throttling
		/// </summary>
		/// <param name="requestBytes">If object size tracking is enabled, this will aggregate the sum of byte counts</param>
		public void IncrementCounters(RequestIdentity identity, long requestBytes, long requestMilliseconds, bool isError, DateTime moment) {
			// Window bounds are inclusive and compared as time of day, so a quota whose start lies
			// after its end matches no moment.
			IEnumerable<QuotaDefinition> candidates = _quotas.Where(x => x.UtcStart <= moment.TimeOfDay && moment.TimeOfDay <= x.UtcEnd);

			foreach(var quota in candidates) {
				var identityKey = _core.GetIdentityKey(identity, quota);

				Bucket bucket = GetTrackedBucket(identityKey);
				if(!IsBucketValid(bucket)) {
					if(bucket != null) {
						//If the bucket is stale then remove it from the cache.
						_cache.Remove(identityKey);
					}
					// For example, a windowed quota ending 12:00 with a 3600-second period, hit at
					// 11:40, gets a 20-minute bucket that ends with the window.
					TimeSpan timeSpan = CalculateTimeSpan(_core.GetTimeSpan(quota.PeriodDuration), quota.UtcEnd, moment, quota.IsWindowed);
					//To (re)start the restriction, reset the monitoring count and timestamp
					bucket = new Bucket(timeSpan);
					// AddOrGetExisting returns a bucket that another request stored after the
					// lookup above, so concurrent first requests share one bucket instead of
					// overwriting each other. NotRemovable prevents eviction under memory
					// pressure, but the entry still expires at Expires.
					object existing = _cache.AddOrGetExisting(identityKey, bucket, new CacheItemPolicy() { Priority = CacheItemPriority.NotRemovable, AbsoluteExpiration = new DateTimeOffset(bucket.Expires) });
					if(existing != null) {
						bucket = existing as Bucket;
					}
				}

				// Each matching quota's bucket gets the same increment of one request, the
				// duration, one error if flagged, and the byte count.
				bucket.Increment(count: 1, millisecondDuration: requestMilliseconds, errors: isError ? 1 : 0, size: requestBytes);
			}
		}

		private TimeSpan CalculateTimeSpan(TimeSpan duration, TimeSpan utcEnd, DateTime moment, bool isWindowed) {
			if(isWindowed) {
				// Never negative when called from IncrementCounters, since only quotas whose
				// window contains the moment reach this point.
				var span = utcEnd - moment.TimeOfDay;
				if(span < duration) {
					return span;
				}
			}
			return duration;
		}

		private Bucket GetTrackedBucket(string trackingKey) {
			var bucketFromCache = _cache.Get(trackingKey);
			if(bucketFromCache != null) {
				// A cached object of another type comes back as null here.
				return bucketFromCache as Bucket;
			}
			return null;
		}

		private bool IsBucketValid(Bucket bucket) {
			return bucket != null && bucket.Expires > DateTime.UtcNow;
		}

		public QuotaExceededResponse GetExpiredQuotaResponse(RequestIdentity identity) {

			// Quotas are checked in configured order, and the first exceeded one wins. Within a
			// quota the order is requests, duration, errors, then bytes, and any limit of 0 or
			// less is ignored.
			foreach(var quota in _quotas) {
				var identityKey = _core.GetIdentityKey(identity, quota);
				var reason = QuotaResponseReason.RequestLimit;
				var bucket = GetTrackedBucket(identityKey);
				if(IsBucketValid(bucket)) {
					var data = bucket.Data;

					var timeMessage = $"per {quota.PeriodDuration} second(s)";
					string message = "";
					// Limits trip at equality: with RequestLimit 100, the request arriving after
					// 100 counted ones is rejected.
					if(quota.RequestLimit > 0 && data.TotalRequests >= quota.RequestLimit) {
						reason = QuotaResponseReason.RequestLimit;
						message = $"API request quota exceeded. Maximum of {quota.RequestLimit} requests {timeMessage}.";
					} else if(quota.TimeLimit > 0 && data.TotalDuration >= quota.TimeLimit) {
						reason = QuotaResponseReason.DurationLimit;
						message = $"API request quota exceeded. Maximum aggregate response duration of {quota.TimeLimit} {timeMessage}.";
					} else if(quota.ErrorLimit > 0 && data.TotalErrors >= quota.ErrorLimit) {
						reason = QuotaResponseReason.ErrorLimit;
						message = $"API request quota exceeded. Maximum of {quota.ErrorLimit} errors {timeMessage}.";
					} else if(quota.ByteLimit > 0 && data.TotalSize >= quota.ByteLimit) {
						reason = QuotaResponseReason.ByteLimit;
						message = $"API request quota exceeded. Maximum of {quota.ByteLimit} bytes {timeMessage}.";
					}

					// An empty message means this live bucket is under all its limits, so checking
					// moves on to the next quota.
					if(!string.IsNullOrEmpty(message)) {
						if(quota.IsWindowed) {
							message = TrackingRequestHelper.WindowedResponseMessageFormatter(quota.UtcStart, quota.UtcEnd, message);
						}

						// The retry delay is measured from the bucket's start date and the quota
						// period.
						return new QuotaExceededResponse {
							Message = message,
							RetryAfter = _core.RetryAfterFrom(bucket.InitiatedDate, quota.PeriodDuration),
							Reason = reason
						};
					}
				}
			}

			return null;
		}
	}
}
