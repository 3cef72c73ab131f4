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
            if (!AreWebhooksEnabled)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound);
            }

            _subscriptionService.DeleteWebhooks();
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        private static string GetContentAsString(HttpContent payload)
        {
            return payload.ReadAsStringAsync().Result;
        }

        public bool AreWebhooksEnabled => _features.AreWebhooksEnabled;
    }

    public class WebhookSubscriptionExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            var exception = context.Exception;
            var type = exception.GetType();
            var message = exception.Message;
            if (type != typeof(HttpResponseException))
            {
                if (type == typeof(DataException))
                {
                    message = ServiceLocator.Locator.Resolve<ElviRa.Localization.ILocalizerResolver>().Resolve(exception.Message);
                }

                var responseContent = ExceptionFormatter.FormatException(message);
                context.Response = context.Request.CreateResponse(HttpStatusCode.BadRequest, responseContent);
            }
        }
    }

    public class ExceptionFormatter
    {
        public static Dictionary<string, string> FormatException(string message)
        {
            return new Dictionary<string, string>
            {
                {"errorMessage", message}
            };
        }
    }
}
