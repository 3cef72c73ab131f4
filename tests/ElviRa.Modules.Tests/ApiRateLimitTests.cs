/*
 * Exercises the throttling module. A ThrottlingHandler keeps per-caller buckets in its own
 * MemoryCache. IncrementCounters records bytes, milliseconds, an error flag and a time, and
 * GetExpiredQuotaResponse returns null or a rejection naming the first limit reached. Other tests
 * cover RetryAfterFrom, and ThrottleConfigurationProvider reading a temporary config file.
 * TrackingRequestHelper is tested for finding the caller address behind trusted forwarders and
 * blanking reserved ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Web;
using ElviRa.Module.ApiRateLimit;
using ElviRa.Module.ApiRateLimit.Configuration;
using ElviRa.Module.ApiRateLimit.Models;
using NetTools;
using Xunit;

namespace ElviRa.Modules.Tests
{
	public class ApiRateLimitTests
	{
		/// <summary>
		/// Shared by all tests; each test builds its own handler, so counts never carry over.
		/// </summary>
		private static readonly RequestIdentity Caller = new RequestIdentity { ClientIp = "8.8.8.8", AccessToken = "Bearer abc" };

		/// <summary>
		/// A cache name from a new Guid keeps each handler's buckets apart from every other test's.
		/// </summary>
		private static ThrottlingHandler Handler(PolicyKey key, params QuotaDefinition[] quotas) =>
			new ThrottlingHandler(new ThrottlingCore(key), new MemoryCache(Guid.NewGuid().ToString()), quotas);

		[Fact]
		public void RequestsBeyondTheLimitAreRejectedUntilThePeriodEnds()
		{
			// With a limit of 2, the first request leaves a count of 1 and passes; the second
			// reaches 2 and is rejected.
			var handler = Handler(new PolicyKey(), new QuotaDefinition { PeriodDuration = 60, RequestLimit = 2 });

			handler.IncrementCounters(Caller, 0, 5, false, DateTime.UtcNow);
			Assert.Null(handler.GetExpiredQuotaResponse(Caller));
			handler.IncrementCounters(Caller, 0, 5, false, DateTime.UtcNow);

			var rejected = handler.GetExpiredQuotaResponse(Caller);
			Assert.Equal(QuotaResponseReason.RequestLimit, rejected.Reason);
			Assert.Equal("API request quota exceeded. Maximum of 2 requests per 60 second(s).", rejected.Message);
			// The range allows for a second passing between counting and checking.
			Assert.InRange(int.Parse(rejected.RetryAfter), 59, 60);
		}

		/// <summary>
		/// Trace: one request of 100 ms, 500 bytes and one error reaches a limit of 1, 100, 1 or
		/// 500 respectively. A 0 limit is skipped, so each row reports the first limit still
		/// active. The last row sets every limit one above its counter, so nothing is rejected.
		/// </summary>
		[Theory]
		// requestLimit, timeLimit, errorLimit, byteLimit -> reason after one 100 ms, 500-byte error request
		[InlineData(1, 100, 1, 500, QuotaResponseReason.RequestLimit)]
		[InlineData(0, 100, 1, 500, QuotaResponseReason.DurationLimit)]
		[InlineData(0, 0, 1, 500, QuotaResponseReason.ErrorLimit)]
		[InlineData(0, 0, 0, 500, QuotaResponseReason.ByteLimit)]
		[InlineData(2, 101, 2, 501, null)]
		public void LimitsAreCheckedInOrderRequestsDurationErrorsBytes(int requests, long time, int errors, long bytes, QuotaResponseReason? expected)
		{
			var handler = Handler(new PolicyKey(), new QuotaDefinition { PeriodDuration = 60, RequestLimit = requests, TimeLimit = time, ErrorLimit = errors, ByteLimit = bytes });

			handler.IncrementCounters(Caller, 500, 100, true, DateTime.UtcNow);

			Assert.Equal(expected, handler.GetExpiredQuotaResponse(Caller)?.Reason);
		}

		[Fact]
		public void WindowedQuotaCountsOnlyInsideItsWindowAndSaysSo()
		{
			var now = DateTime.UtcNow;
			// The window runs from one minute before to one minute after now.
			var quota = new QuotaDefinition { PeriodDuration = 3600, RequestLimit = 1, UtcStart = now.TimeOfDay.Add(TimeSpan.FromMinutes(-1)), UtcEnd = now.TimeOfDay.Add(TimeSpan.FromMinutes(1)) };
			// Skips rather than building a window that wraps past midnight.
			if (quota.UtcStart < TimeSpan.Zero || quota.UtcEnd > TimeSpan.FromDays(1)) return; // the window would cross midnight
			var handler = Handler(new PolicyKey(), quota);

			// Five minutes ago lies outside the window, so this request is not counted.
			handler.IncrementCounters(Caller, 0, 1, false, now.AddMinutes(-5));
			Assert.Null(handler.GetExpiredQuotaResponse(Caller));

			// Inside the window, this request reaches the limit of 1.
			handler.IncrementCounters(Caller, 0, 1, false, now);
			var rejected = handler.GetExpiredQuotaResponse(Caller);
			Assert.StartsWith("Windowed (from:", rejected.Message);
			// The bucket lasts until the window end, not the whole hour.
			Assert.True(handler.GetActiveBuckets(Caller).Single().Expires <= now.AddMinutes(1).AddSeconds(1));
		}

		[Theory]
		[InlineData(true, false, true)]
		[InlineData(true, true, false)]
		public void PolicyKeyDecidesWhetherAnotherAddressSharesTheBucket(bool byToken, bool byIp, bool shared)
		{
			// Token-only keying lets another address with the same token hit the same bucket;
			// adding the IP address splits them.
			var handler = Handler(new PolicyKey { ByAccessToken = byToken, ByIpAddress = byIp }, new QuotaDefinition { PeriodDuration = 60, RequestLimit = 1 });
			handler.IncrementCounters(Caller, 0, 1, false, DateTime.UtcNow);

			var sameTokenElsewhere = new RequestIdentity { ClientIp = "9.9.9.9", AccessToken = Caller.AccessToken };
			Assert.Equal(shared, handler.GetExpiredQuotaResponse(sameTokenElsewhere) != null);
		}

		[Fact]
		public void RetryAfterIsNeverBelowOneSecond()
		{
			// A period that started five minutes ago with 60 seconds to run has already ended; the
			// result is clamped to "1".
			Assert.Equal("1", new ThrottlingCore(new PolicyKey()).RetryAfterFrom(DateTime.UtcNow.AddMinutes(-5), 60));
		}

		[Theory]
		[InlineData(false, true)]
		[InlineData(true, false)]
		public void ConfigurationSectionGivesQuotasForwardersAndReservedRanges(bool replaceDefault, bool loopbackReserved)
		{
			// A uniquely named temporary file; the finally block deletes it even when an assertion
			// fails.
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
			File.WriteAllText(path, $@"<?xml version=""1.0""?>
<configuration>
  <configSections>
    <section name=""throttlePolicy"" type=""{typeof(ThrottlePolicyConfigurationSection).AssemblyQualifiedName}""/>
  </configSections>
  <throttlePolicy trackAllRequests=""false"" accessToken=""true"" ipAddress=""true"">
    <quotas><add duration=""60"" requestLimit=""100"" utcStart=""08:00:00"" utcEnd=""18:00:00""/></quotas>
    <trustedForwarders><add value=""203.0.113.0/24""/></trustedForwarders>
    <reservedIps shouldReplaceDefault=""{replaceDefault.ToString().ToLowerInvariant()}""><add value=""5.5.5.1-5.5.5.9""/></reservedIps>
  </throttlePolicy>
</configuration>");
			try
			{
				var config = new ThrottleConfigurationProvider(path).GetConfig();

				var quota = config.QuotaPolicy.Quotas.Single();
				Assert.Equal((60, 100, TimeSpan.FromHours(8), TimeSpan.FromHours(18)), (quota.PeriodDuration, quota.RequestLimit, quota.UtcStart, quota.UtcEnd));
				Assert.False(config.QuotaPolicy.TrackAllRequests);
				Assert.True(config.QuotaPolicy.PolicyKey.ByIpAddress);
				Assert.Contains(config.TrustedForwarders, r => r.Contains(System.Net.IPAddress.Parse("203.0.113.7")));
				Assert.Contains(config.ReservedIps, r => r.Contains(System.Net.IPAddress.Parse("5.5.5.5")));
				Assert.Equal(loopbackReserved, config.ReservedIps.Any(r => r.Contains(System.Net.IPAddress.Loopback)));
				Assert.DoesNotContain(config.ReservedIps, r => r.Contains(System.Net.IPAddress.Parse("2a00:1450::1")));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Theory]
		// REMOTE_ADDR, X-Forwarded-For, Authorization -> ClientIp, AccessToken
		[InlineData("8.8.8.8", null, "Bearer t1", "8.8.8.8", "Bearer t1")]
		[InlineData("203.0.113.5", "8.8.4.4", "Bearer t1", "8.8.4.4", "Bearer t1")]
		[InlineData("8.8.8.8", "8.8.4.4", "Bearer t1", "8.8.8.8", "Bearer t1")]
		[InlineData("203.0.113.5", "192.168.1.10", "Basic dXNlcg==", "", "")]
		// A chain in one header is walked back to the first untrusted address.
		[InlineData("203.0.113.9", "8.8.4.4, 203.0.113.2", "Bearer t1", "8.8.4.4", "Bearer t1")]
		public void CallerAddressIsFoundBehindTrustedForwardersAndReservedAddressesAreBlanked(string remoteAddr, string forwardedFor, string authorization, string expectedIp, string expectedToken)
		{
			var helper = new TrackingRequestHelper(new[] { IPAddressRange.Parse("203.0.113.0/24") }, new[] { IPAddressRange.Parse("192.168.0.0/16") });
			var request = new FakeRequest(remoteAddr, forwardedFor, authorization);

			var identity = helper.GetRequestIdentity(request);

			Assert.Equal((expectedIp, expectedToken), (identity.ClientIp, identity.AccessToken));
		}

		/// <summary>
		/// Overrides only ServerVariables and Headers; any other HttpRequestBase member the helper
		/// touched would throw NotImplementedException.
		/// </summary>
		private class FakeRequest : HttpRequestBase
		{
			private readonly NameValueCollection _serverVariables = new NameValueCollection();
			private readonly NameValueCollection _headers = new NameValueCollection();

			public FakeRequest(string remoteAddr, string forwardedFor, string authorization)
			{
				_serverVariables["REMOTE_ADDR"] = remoteAddr;
				// The forwarded header arrives as the HTTP_X_FORWARDED_FOR server variable; with
				// null it is left unset.
				if (forwardedFor != null) _serverVariables["HTTP_X_FORWARDED_FOR"] = forwardedFor;
				_headers["Authorization"] = authorization;
			}

			public override NameValueCollection ServerVariables => _serverVariables;
			public override NameValueCollection Headers => _headers;
		}
	}
}
