/*
 * Creates a delivery stream REST client for the given base URL.
 */
using ElviRa.Utility;

namespace ElviRa.Web.Helpers
{
    public interface IRestClientBuilder
    {
        IDeliveryStreamRestClient CreateClient(Url baseUrl);
    }
}
