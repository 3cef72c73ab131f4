/*
 * Posts a RestSharp request and returns its response.
 */
using RestSharp;

namespace ElviRa.Web.Helpers
{
    public interface IDeliveryStreamRestClient
    {
        IRestResponse Post(IRestRequest request);
    }
}
