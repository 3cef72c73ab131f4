/*
 * Exception type for webhook delivery failures, with the usual empty, message, and
 * message-plus-inner-exception constructors.
 */
using System;

namespace ElviRa.Web.Webhook
{
    public class WebhookDeliveryFailureException : Exception
    {
        public WebhookDeliveryFailureException() { }

        public WebhookDeliveryFailureException(string message) : base(message) { }

        public WebhookDeliveryFailureException(string message, Exception innerException) : base(message, innerException) { }
    }
}
