/*
 * Builds the record of one external call from the endpoint URL, the request sent and the response
 * received.
 */
using RestSharp;
using ElviRa.Utility;

namespace ElviRa.Web.Models.DeliveryStream
{
    public interface IExternalActionRemoteInvocationModelBuilder
    {
        ExternalActionRemoteInvocationModel Build(Url endpointUrl, IRestRequest requestSentToExternalSystem, IRestResponse remoteSystemResponse);
    }
}
