/*
 * Immutable running totals of requests, bytes, duration, errors and rejections for one user
 * identity.
 */
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit.Models
{
    public class RequestTracking
    {
        public readonly int Requests;
        public readonly long Bytes;
        public readonly long Duration;
        public readonly int Errors;
        public readonly int Rejections;

        public readonly string UserIdentity;

        public RequestTracking(string userid, int requests, long bytes, long duration, int errors, int rejections)
        {
            UserIdentity = userid;
            Requests = requests;
            Bytes = bytes;
            Duration = duration;
            Errors = errors;
            Rejections = rejections;
        }

        /// <summary>
        /// Returns a new instance with each counter summed. This instance's UserIdentity is kept
        /// and the addition's is ignored, so 2 requests plus 1 gives 3 under the first identity.
        /// </summary>
        public RequestTracking Add(RequestTracking addition)
        {
            return new RequestTracking(UserIdentity, Requests + addition.Requests,
                Bytes + addition.Bytes,
                Duration + addition.Duration,
                Errors + addition.Errors, Rejections + addition.Rejections);
        }
    }
}
