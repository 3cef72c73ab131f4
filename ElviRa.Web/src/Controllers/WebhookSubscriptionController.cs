/*
 * Exposes a Web API for managing webhook subscriptions. Every action needs the ManageConfig
 * privilege and answers 404 while the webhook feature toggle is off. Actions hand the raw request
 * body or the subscription guid to the subscription service and wrap its result in a response.
 * Found turns a null result into 404. An exception filter on every action turns thrown exceptions,
 * other than HttpResponseException, into a 400 whose body is a one-entry errorMessage dictionary,
 * localizing the message when it is a DataException.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Filters;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Webhook;

namespace ElviRa.Web.Controllers
{
    public class WebhookSubscriptionController : ApiController
    {
        private readonly IWebhookSubscriptionService _subscriptionService;
        private readonly FeatureToggles _features;

        public WebhookSubscriptionController(IWebhookSubscriptionService subscriptionService,
                                             FeatureToggles features)
        {
            _subscriptionService = subscriptionService;
            _features = features;
        }

        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/webhook/delete", Name="DeleteWebhooks")]
        [WebhookSubscriptionExceptionFilter]
        [HttpPost]
        public HttpResponseMessage DeleteWebooks()
        {
            // The toggle is checked on every request, before any service call.
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            // Removes through the service without a guid and answers OK with no body.
            _subscriptionService.DeleteWebhooks();
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/webhook", Name = "CreateWebhook")]
        [WebhookSubscriptionExceptionFilter]
        [HttpPost]
        public HttpResponseMessage CreateWebhook()
        {
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            // The body is passed to the service as a raw string; the result goes out as a 200
            // without the null check Found applies.
            return Request.CreateResponse(HttpStatusCode.OK, _subscriptionService.CreateWebhook(GetContentAsString(Request.Content)));
        }

        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/webhook", Name = "GetWebhooks")]
        [WebhookSubscriptionExceptionFilter]
        [HttpGet]
        public HttpResponseMessage GetWebhooks(string page = "")
        {
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            // An omitted page arrives as an empty string and is passed to the service unchanged.
            return Request.CreateResponse(HttpStatusCode.OK, _subscriptionService.GetWebhooks(page));
        }

        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/webhook/{guid:guid}")]
        [WebhookSubscriptionExceptionFilter]
        [HttpGet]
        public HttpResponseMessage GetWebhook(Guid guid)
        {
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            // The guid route constraint means a malformed id never reaches this action.
            return Found(_subscriptionService.GetWebhook(guid));
        }

        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/webhook/{guid:guid}")]
        [WebhookSubscriptionExceptionFilter]
        [HttpPut]
        public HttpResponseMessage UpdateSubscription(Guid guid)
        {
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            return Found(_subscriptionService.UpdateSubscription(guid, GetContentAsString(Request.Content)));
        }

        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/webhook/{guid:guid}")]
        [WebhookSubscriptionExceptionFilter]
        [HttpDelete]
        public HttpResponseMessage DeleteWebhook(Guid guid)
        {
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            return Found(_subscriptionService.DeleteWebhook(guid));
        }

        /// <summary>
        /// The subscription's guid comes in the query string (?guid=), so the admin page gets this
        /// route's URL without one.
        /// </summary>
        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/webhook/status", Name = "GetWebhookStatus")]
        [WebhookSubscriptionExceptionFilter]
        [HttpGet]
        public HttpResponseMessage GetWebhookReceipts(Guid guid)
        {
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            return Found(_subscriptionService.GetWebhookReceipts(guid));
        }

        /// <summary>
        /// Turns a null service result into 404 and anything else into 200 carrying the result; the
        /// class constraint makes the null comparison meaningful.
        /// </summary>
        private HttpResponseMessage Found<T>(T result) where T : class
        {
            return result == null ? Request.CreateResponse(HttpStatusCode.NotFound) : Request.CreateResponse(HttpStatusCode.OK, result);
        }

        private static string GetContentAsString(HttpContent payload)
        {
            // Result blocks until the whole body has been read, so the actions can stay
            // synchronous.
            return payload.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Reads the toggle on each access rather than caching it in the controller.
        /// </summary>
        public bool AreWebhooksEnabled => _features.AreWebhooksEnabled;
    }

    public class WebhookSubscriptionExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            var exception = context.Exception;
            var type = exception.GetType();
            var message = exception.Message;
            // Exact type comparisons: HttpResponseException is left alone so its own response goes
            // through, and subclasses of either type are not matched.
            if (type != typeof(HttpResponseException))
            {
                if (type == typeof(DataException))
                {
                    // The exception message is used as the localization key and replaced by the
                    // text the resolved localizer returns.
                    message = ServiceLocator.Locator.Resolve<ElviRa.Localization.ILocalizerResolver>().Resolve(exception.Message);
                }

                var responseContent = ExceptionFormatter.FormatException(message);
                // Setting Response replaces the default error response with a 400 carrying the
                // formatted message.
                context.Response = context.Request.CreateResponse(HttpStatusCode.BadRequest, responseContent);
            }
        }
    }

    public class ExceptionFormatter
    {
        /// <summary>
        /// Wraps the message under the single key "errorMessage".
        /// </summary>
        public static Dictionary<string, string> FormatException(string message)
        {
            return new Dictionary<string, string>
            {
                {"errorMessage", message}
            };
        }
    }
}
