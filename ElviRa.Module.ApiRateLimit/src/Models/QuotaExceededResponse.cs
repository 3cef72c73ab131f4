/*
 * The outcome of an exceeded quota: which limit was hit, a message, and the retry-after text.
 */
namespace ElviRa.Module.ApiRateLimit.Models
{
    public enum QuotaResponseReason
    {
        RequestLimit,
        ByteLimit,
        DurationLimit,
        ErrorLimit
    }
    public class QuotaExceededResponse
    {
        public QuotaResponseReason Reason { get; set; }
        public string Message { get; set; }

        public string RetryAfter { get; set; }
    }
}
