/*
 * Serves both as a factory and as the product it builds. An instance made with the public
 * parameterless constructor has null Request and Response and can be used to call Build. Build
 * returns a new instance that wraps the given endpoint URL, RestSharp request and response.
 */
using ElviRa.Utility;
using RestSharp;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionRemoteInvocationModel : IExternalActionRemoteInvocationModelBuilder
    {
        public ExternalActionRemoteInvocationModel() { }

        /// <summary>
        /// Private, so populated instances come only from Build.
        /// </summary>
        private ExternalActionRemoteInvocationModel(Url endpointUrl, IRestRequest requestSentToExternalSystem, IRestResponse remoteSystemResponse)
        {
            Request = new ExternalActionInvocationRequest(endpointUrl, requestSentToExternalSystem);
            Response = new ExternalActionInvocationRemoteSystemResponse(remoteSystemResponse);
        }

        public ExternalActionRemoteInvocationModel Build(Url endpointUrl, IRestRequest requestSentToExternalSystem, IRestResponse remoteSystemResponse)
        {
            return new ExternalActionRemoteInvocationModel(endpointUrl, requestSentToExternalSystem, remoteSystemResponse);
        }

        public ExternalActionInvocationRequest Request { get; private set; }

        public ExternalActionInvocationRemoteSystemResponse Response { get; private set; }
    }
}
