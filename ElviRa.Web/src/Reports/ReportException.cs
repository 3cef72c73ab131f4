/*
 * Report errors are raised as HTTP 400 responses whose reason phrase and body are the same
 * localized message. Each subclass fixes a localization key and passes the names of the parameters
 * involved.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports
{
    public class ReportException : HttpResponseException
    {
        /// <summary>
        /// Several parameter names are joined with ", " into one string before the message is
        /// looked up.
        /// </summary>
        protected ReportException(string key, string[] parameters) : this(key, parameters.Join(", ")) { }

        protected ReportException(string key, string parameter) : base(CreateResponseMessage(key, parameter)) { }

        private static HttpResponseMessage CreateResponseMessage(string key, string parameter)
        {
            var localizer = Locator.Resolve<ILocalizerResolver>();
            // A non-empty parameter is appended after an apostrophe. For example,
            // "Exception'RequiredParameter" with "startDate" resolves the key
            // "Exception'RequiredParameter'startDate". An empty parameter, as in
            // DateBoundsOrderException, resolves the bare key.
            var reason = localizer.Resolve(key + (parameter != "" ? "'" + parameter : ""));

            // The localizer is resolved through the service locator each time an exception is
            // built, so one must be registered before any of these exceptions is constructed.
            var response = new HttpResponseMessage(HttpStatusCode.BadRequest)
                               {
                                   ReasonPhrase = reason,
                                   Content = new StringContent(reason)
                               };

            return response;
        }
    }

    public class ParameterNotConfiguredException : ReportException
    {
        public ParameterNotConfiguredException(params string[] parameters)
            : base("Exception'UnconfiguredParameter", parameters) { }
    }

    public class ParameterMissingException : ReportException
    {
        public ParameterMissingException(params string[] parameters) 
            : base("Exception'RequiredParameter", parameters) { }
    }

    public class InvalidValueException : ReportException
    {
        public InvalidValueException(string parameter) 
            : base("Exception'InvalidParameterValue", parameter) { }
    }

    public class DateBoundsOrderException : ReportException
    {
        public DateBoundsOrderException() 
            : base("Exception'DateBoundsOrder", "") { }
    }

    public class OidNotFoundException : ReportException
    {
        public OidNotFoundException(string parameter) 
            : base("Exception'OidNotFound", parameter) { }
    }
}
