/*
 * Exception that carries an HTTP status code and a list of messages, which the exception filter
 * copies into the error response.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ElviRa.Utility.Extensions;

namespace ElviRa.Module.SlackIntegration.Exceptions
{
    public class SlackIntegrationException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }
        public IList<string> Messages { get;private set;}

        public SlackIntegrationException(string message, HttpStatusCode statusCode): base(message)
        {
            StatusCode = statusCode;
            Messages = new List<string>{message};
        }

        /// <summary>
        /// This constructor gives the base class no message, so Message keeps its default text. The
        /// filter reads Messages instead.
        /// </summary>
        public SlackIntegrationException(IList<string> messages, HttpStatusCode statusCode)
        {
            StatusCode = statusCode;
            Messages = messages;
        }
     
    }
}
