/*
 * An exception that carries an HTTP status code. Every constructor chains into the three-argument
 * one, which falls back to the standard status description when the message is null.
 */
using System;
using System.Net;
using System.Web;


namespace ElviRa.Web.Util {
    class ClientHttpException : Exception
    {
        public readonly HttpStatusCode StatusCode;

        /// <summary>
        /// For example, HttpStatusCode.NotFound gives the message "Not Found".
        /// </summary>
        public ClientHttpException(HttpStatusCode statuscode) : this(statuscode, HttpWorkerRequest.GetStatusDescription((int)statuscode)) {}
        public ClientHttpException(string message) : this(message, null) {}
        public ClientHttpException(Exception inner) : this(null, inner) { }
        /// <summary>
        /// Constructors that take no status code default to 400 BadRequest. A null message still
        /// gets that status's description.
        /// </summary>
        public ClientHttpException(string message, Exception inner) : this(HttpStatusCode.BadRequest, message, inner) { }
        public ClientHttpException(HttpStatusCode statuscode, string message) : this(statuscode, message, null) { }
        public ClientHttpException(HttpStatusCode statuscode, Exception inner) : this(statuscode, null, inner) { }

        public ClientHttpException(HttpStatusCode statuscode, string message, Exception inner) : base(message ?? HttpWorkerRequest.GetStatusDescription((int)statuscode), inner) {
            StatusCode = statuscode;
        }
    }
}
