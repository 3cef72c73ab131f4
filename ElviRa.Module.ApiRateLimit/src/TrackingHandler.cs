/*
 * Keeps per-identity request totals in a concurrent dictionary, folding each stored request into
 * the existing RequestTracking for that identity.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Module.ApiRateLimit.Models;

namespace ElviRa.Module.ApiRateLimit
{
    public sealed class TrackingHandler : ITrackingHandler
    {
        private readonly ConcurrentDictionary<RequestIdentity, RequestTracking> _trackedRequests;

        public TrackingHandler()
        {
            _trackedRequests = new ConcurrentDictionary<RequestIdentity, RequestTracking>(new RequestIdentityComparer());
        }

        public void StoreRequest(RequestIdentity identity, string userIdentity, long bytes, long duration, bool isError, bool isRejected)
        {
            var track = new RequestTracking(userIdentity, 1, bytes, duration, isError ? 1 : 0, isRejected ? 1 : 0);
            // The first request for an identity inserts track. Later requests replace the value
            // with oldvalue.Add(track), which keeps the first stored user identity.
            _trackedRequests.AddOrUpdate(identity, track, (key, oldvalue) => oldvalue.Add(track));
        }

        public string GetUserIdentity(RequestIdentity identity)
        {
            // Scans the entries for the first one whose access token matches, so it can return an
            // identity recorded under another client IP. Returns null when nothing matches.
            var currentUser = _trackedRequests.FirstOrDefault(
                    f => f.Key.AccessToken == identity.AccessToken).Value;
            return currentUser?.UserIdentity;
        }

        /// <summary>
        /// ToList takes a copy, so callers can enumerate it while new requests keep arriving.
        /// </summary>
        public IEnumerable<KeyValuePair<RequestIdentity, RequestTracking>> TrackedRequests => _trackedRequests.ToList();

        public IEnumerable<RequestTracking> AllRequests => _trackedRequests.Values;
    }
}
