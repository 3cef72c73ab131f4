/*
 * Factory behind IExternalActionInvocationResultCreator that does nothing but forward to the two
 * ExternalActionInvocationResult constructors, so results can be obtained through the interface
 * instead of new.
 */
using System;
using System.Net;
using RestSharp;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationResultCreator : IExternalActionInvocationResultCreator
    {
        public ExternalActionInvocationResult ExternalActionInvocationResult(HttpStatusCode httpStatusCode, Exception exception)
        {
            return new ExternalActionInvocationResult(httpStatusCode, exception);
        }

        public ExternalActionInvocationResult ExternalActionInvocationResult(IRestResponse restResponse)
        {
            return new ExternalActionInvocationResult(restResponse);
        }
    }
}
