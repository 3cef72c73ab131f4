/*
 * Derives cache keys, time spans and retry delays for throttling from the configured policy key.
 */
using System;
using System.Globalization;
using System.Text;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.Utility;
using static ElviRa.Utility.CryptoHash;

namespace ElviRa.Module.ApiRateLimit {
	public class ThrottlingCore : IThrottlingCore {
		private readonly PolicyKey _policyKey;

		public ThrottlingCore(PolicyKey policyKey) {
			_policyKey = policyKey;
		}

		private byte[] GetHash(string inputString) {
			var bytes = Encoding.UTF8.GetBytes(inputString);
			return SHA256.ComputeHash(bytes);
		}

		/// <summary>
		/// Joins a prefix, then the token and/or IP as the policy selects, then the quota's period
		/// and window bounds, and hashes the result with SHA-256 to hex, so each quota gets its own
		/// bucket per caller. For example, a 60-second by-IP quota spanning 00:00:00 to 23:00:00
		/// hashes "API.Throttle_&lt;ip&gt;_60_000000_230000".
		/// </summary>
		public string GetIdentityKey(RequestIdentity identity, QuotaDefinition quota) {
			var keyString = new StringBuilder();

			keyString.Append("API.Throttle");

			if(_policyKey.ByAccessToken) {
				keyString.Append("_");
				keyString.Append(identity.AccessToken);
			}

			if(_policyKey.ByIpAddress) {
				keyString.Append("_");
				keyString.Append(identity.ClientIp);
			}

			keyString.Append("_");
			keyString.Append(quota.PeriodDuration.ToString(CultureInfo.InvariantCulture));
			keyString.Append("_");
			keyString.Append(quota.UtcStart.ToString("hhmmss"));
			keyString.Append("_");
			keyString.Append(quota.UtcEnd.ToString("hhmmss"));

			return Hex.Encode(GetHash(keyString.ToString()));
		}

		public virtual TimeSpan GetTimeSpan(int duration) {
			return TimeSpan.FromSeconds(duration);
		}

		/// <summary>
		/// Gives the seconds left in the period, never below 1. With a 60-second period, a bucket
		/// started 45 s ago yields "15", and one started 70 s ago yields "1".
		/// </summary>
		public string RetryAfterFrom(DateTime timestamp, int periodDuration) {
			int secondsOld = Convert.ToInt32((DateTime.UtcNow - timestamp).TotalSeconds);
			int retry = periodDuration;
			retry = Math.Max(retry - secondsOld, 1);
			return retry.ToString(CultureInfo.InvariantCulture);
		}
	}
}
