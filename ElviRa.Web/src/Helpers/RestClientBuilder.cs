/*
 * Creates clients that send POST requests through RestSharp to a fixed base URL. The builder
 * returns a new client on each call, and each client wraps its own RestClient built from that URL.
 */
using RestSharp;
using ElviRa.Utility;

namespace ElviRa.Web.Helpers
{
    public class DeliveryStreamRestClient : IDeliveryStreamRestClient
    {
        private readonly IRestClient _restClient;

        public DeliveryStreamRestClient(Url baseUrl)
        {
            _restClient = new RestClient(baseUrl);
        }

        public IRestResponse Post(IRestRequest request)
        {
            return _restClient.Post(request);
        }
    }

    public class RestClientBuilder : IRestClientBuilder
    {
        public IDeliveryStreamRestClient CreateClient(Url baseUrl)
        {
            return new DeliveryStreamRestClient(baseUrl);
        }
    }
}
