/*
 * Builds the endpoint URL for an external action from a base URL, a numeric trigger type and, for
 * some types, a JSON payload. GenerateUrl casts the id to ExternalActionTriggerTypes and passes
 * control to one builder per type. The canvas and webhook builders each read one property from the
 * payload. AddQueryParams is a separate step that adds query parameters for a single trigger id.
 */
using Newtonsoft.Json;
using System;
using ElviRa.Utility;
using ElviRa.Web.Models.DeliveryStream;

namespace ElviRa.Web.DomainServices.DeliveryStream
{
    public class ExternalActionUrlGenerator : IExternalActionUrlGenerator
    {
        /// <summary>
        /// Casts the raw id to the trigger enum. Any id without a case here returns an empty Url
        /// (HasValue false), which callers must handle.
        /// </summary>
        public Url GenerateUrl(Url baseUrl, int triggerTypeId, string payload)
        {
            switch((ExternalActionTriggerTypes) triggerTypeId) 
            {
                case ExternalActionTriggerTypes.Canvas:
                    return GenerateCanvasUrl(baseUrl, payload);
                case ExternalActionTriggerTypes.Pipeline:
                    return GeneratePipelineURL(baseUrl);
                case ExternalActionTriggerTypes.Task:
                    return GenerateTaskURL(baseUrl);
                case ExternalActionTriggerTypes.Webhook:
                    return GenerateWebhookURL(baseUrl, payload);
                default:
                    return default(Url);
            }

        }

        public Url GenerateCanvasUrl(Url baseUrl, string payload)
        {
            var urlPayload = JsonConvert.DeserializeObject<CanvasUrlPayload>(payload);
            // Malformed JSON makes DeserializeObject throw here, while the webhook builder falls
            // back to an empty handler. The payload's path is appended after the fixed canvas
            // segment.
            return baseUrl.AddPath("canvas").AddPathUntrusted(urlPayload.path);
        }

        public Url AddQueryParams(Url url, int triggerTypeId, string[] queryParams)
        {
            // Only trigger id 243 gets the query parameters; any other id returns the url
            // unchanged.
            if (triggerTypeId == 243)
                url = url.AddQuery(queryParams);

            return url;
        }
        
        public Url GeneratePipelineURL(Url baseUrl)
        {
            return baseUrl.AddPath("api/initiate_pipeline");
        }

        public Url GenerateTaskURL(Url baseUrl)
        {
            return baseUrl.AddPath("api/run_task");
        }

        public Url GenerateWebhookURL(Url baseUrl, string payload)
        {
            string handler;
            // Any deserialization failure is caught, so a bad payload still yields a webhook URL
            // whose handler query value is the empty string.
            try
            {
                var urlPayload = JsonConvert.DeserializeObject<WebhookUrlPayload>(payload);
                handler = urlPayload.handler;
            }
            catch(Exception)
            {
                handler = string.Empty;
            }
            
            return  baseUrl.AddPathAndQuery("api/accept_webhook", "handler", handler);
        }

        /// <summary>
        /// These private structs only receive deserialized payloads; a payload without the matching
        /// key leaves the property null.
        /// </summary>
        private struct CanvasUrlPayload
        {
            public string path { get; set; }
        }

        private struct WebhookUrlPayload
        {
            public string handler { get; set; }
        }
    }
}
