/*
 * Copies a RequestTracking's totals and user identity, then adds the client IP and the buckets
 * current for that caller.
 */
using System.Collections.Generic;
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit.Models
{
    public class RequestTrackingWithLimit : RequestTracking
    {
        /// <summary>
        /// Public mutable fields, unlike the readonly counters inherited from RequestTracking.
        /// </summary>
        public string ClientIp;
        public IEnumerable<Bucket> CurrentBuckets;

        public RequestTrackingWithLimit(string clientIp, RequestTracking requestTracking,
            IEnumerable<Bucket> buckets) :
            base(requestTracking.UserIdentity, requestTracking.Requests, requestTracking.Bytes,
                requestTracking.Duration, requestTracking.Errors, requestTracking.Rejections)
        {
            ClientIp = clientIp;
            CurrentBuckets = buckets;
        }
    }
}
