/*
 * A contract for per-identity request statistics, implemented by TrackingHandler: storing one
 * request's outcome, finding a user identity, and listing tracked totals.
 */
using System.Collections.Generic;
using System.Web;
using ElviRa.Module.ApiRateLimit.Models;

namespace ElviRa.Module.ApiRateLimit
{
    public interface ITrackingHandler
    {
        IEnumerable<RequestTracking> AllRequests { get; }
        IEnumerable<KeyValuePair<RequestIdentity,RequestTracking>> TrackedRequests { get; }
        void StoreRequest(RequestIdentity identity, string memberOid, long bytes, long duration, bool isError, bool isRejected);
        string GetUserIdentity(RequestIdentity identity);
    }
}
