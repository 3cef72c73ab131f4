/*
 * A contract for building a quota's identity key, turning a period duration into a TimeSpan, and
 * formatting a retry-after value from a timestamp.
 */
using System;
using ElviRa.Module.ApiRateLimit.Configuration;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit
{
    public interface IThrottlingCore
    {
        string GetIdentityKey(RequestIdentity identity, QuotaDefinition quota);
        TimeSpan GetTimeSpan(int duration);
        string RetryAfterFrom(DateTime timestamp, int periodDuration);
    }
}
