/*
 * Result of an external action call: response text and status code as an int.
 */
namespace ElviRa.Web.Models.DeliveryStream {
    public interface IExternalActionInvocationResult {
        string Response { get; }
        int StatusCode { get; }
    }
}
