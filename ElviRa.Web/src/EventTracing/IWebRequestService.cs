/*
 * Exposes a settable request id and the elapsed time in milliseconds.
 */
namespace ElviRa.Web.EventTracing
{
    public interface IWebRequestService
    {
        string RequestID { get; set; }
        long ElapsedTimeInMilliseconds { get; }
    }
}
