/*
 * A contract for per-identity quota handling: listing active buckets, building the response for an
 * exceeded quota, and adding one request's bytes, time and error at a moment.
 */
using System;
using System.Collections.Generic;
using System.Web;
using ElviRa.Module.ApiRateLimit.Models;
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit
{
    public interface IThrottlingHandler
    {
        IEnumerable<Bucket> GetActiveBuckets(RequestIdentity identity);
        QuotaExceededResponse GetExpiredQuotaResponse(RequestIdentity identity);
        void IncrementCounters(RequestIdentity identity, long requestBytes, long requestMilliseconds, bool isError, DateTime moment);
    }
}
