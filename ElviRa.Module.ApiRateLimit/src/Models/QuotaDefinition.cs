/*
 * Limits for one quota period, plus an optional UTC time-of-day window whose defaults span the
 * whole day.
 */
using System;
using ElviRa.Module.ApiRateLimit.Configuration;

namespace ElviRa.Module.ApiRateLimit.Models
{
    public class QuotaDefinition
    {
        public int PeriodDuration { get; set; }
        public long ByteLimit { get; set; }
        public int RequestLimit { get; set; }
        public long TimeLimit { get; set; }
        public int ErrorLimit { get; set; }

        public TimeSpan UtcStart { get; set; } = TrackingRequestHelper.UtcStartDefault;
        public TimeSpan UtcEnd { get; set; } = TrackingRequestHelper.UtcEndDefault;

        /// <summary>
        /// True when either bound differs from the full-day default, so a start of 08:00:00 with an
        /// end of 1.00:00:00 is windowed.
        /// </summary>
        public bool IsWindowed => UtcStart != TrackingRequestHelper.UtcStartDefault || UtcEnd != TrackingRequestHelper.UtcEndDefault;
    }
}
