/*
 * Builds an ExternalActionInvocationResult either from a status code with an exception or from a
 * RestSharp response.
 */
using RestSharp;
using System.Net;
using System;

namespace ElviRa.Web.Models.DeliveryStream
{
    public interface IExternalActionInvocationResultCreator
    {
        ExternalActionInvocationResult ExternalActionInvocationResult(HttpStatusCode httpStatusCode, Exception exception);
        ExternalActionInvocationResult ExternalActionInvocationResult(IRestResponse restResponse);
    }
}
