/*
 * Delivers webhook events over HTTP as a catch-up subscription. GetPendingEvents reads the events
 * after the current milepost, ProcessEvent posts one batch, and GetNewMilepost moves the milepost
 * to the highest sequence id in that batch. Each batch becomes one JSON envelope whose URL,
 * authorization header and secret are taken from its first event; the request carries the
 * configured client certificate and, when a secret exists, an HMAC-SHA512 signature. A failed
 * attempt is retried with doubling delays up to the configured count, and a final failure starts a
 * probation period that can end in the subscription being disabled, while a success ends
 * probation. Initialize must run first, because it sets Guid and Name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ElviRa.EventStore;
using ElviRa.Utility;
using System.Security;
using System.Security.Principal;
using System.Security.Claims;
using System.IdentityModel.Tokens;
using System.IdentityModel;
using ElviRa.Utility.Threadsafe;
using ElviRa.Web.Models.DeliveryStream;
using ElviRa.Web.Util;
using Newtonsoft.Json;
using ElviRa.Web.Webhook.Models;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Webhook
{
    public class WebhookDispatchSubscription : IAsyncCatchupSubscription<IEnumerable<WebhookEvent>, WebhookDispatchSubscription.Milepost>
    {
        private readonly BackgroundThread _background;
        protected readonly WebhookEventRegistry _webhookEventRegistry;
        private readonly IWebhookSubscriptionRegistry _registry;
        private readonly IExternalActionRemoteStatus _externalActionRemoteStatus;
        private readonly IWebhookStatusRegistry _statusRegistry;
        private readonly IWebApplicationConfiguration _applicationConfiguration;
        private readonly IWebhookProbationTracker _webhookProbationTracker;
        private readonly ClientCertificate _clientCert;
        /// <summary>
        /// Set by Initialize; until then it is Guid.Empty, and subscription queries would use that
        /// value.
        /// </summary>
        public Guid Guid { get; private set; }
        public string Name { get; protected set; }

        public Milepost GetInitialMilepost() => null;
        /// <summary>
        /// Max throws on an empty batch, so this needs a non-empty batch; both GetPendingEvents
        /// versions yield only non-empty batches. For example, sequence ids 12, 15 and 13 give a
        /// milepost of 15.
        /// </summary>
        public Milepost GetNewMilepost(IEnumerable<WebhookEvent> ev) => new Milepost { SequenceId = ev.Max(webhookEvent => webhookEvent.SequenceId) };

        public WebhookDispatchSubscription(BackgroundThread background,
                                           WebhookEventRegistry webhookEventRegistry,
                                           IWebhookSubscriptionRegistry registry,
                                           IExternalActionRemoteStatus externalActionRemoteStatus,
                                           IWebhookStatusRegistry statusRegistry,
                                           IWebApplicationConfiguration applicationConfiguration,
                                           IWebhookProbationTracker webhookProbationTracker,
                                           ClientCertificate clientCert)
        {
            _background = background;
            _webhookEventRegistry = webhookEventRegistry;
            _registry = registry;
            _externalActionRemoteStatus = externalActionRemoteStatus;
            _statusRegistry = statusRegistry;
            _applicationConfiguration = applicationConfiguration;
            _webhookProbationTracker = webhookProbationTracker;
            _clientCert = clientCert;
        }

        /// <summary>
        /// The name is the Guid string here, whereas the URL-keyed subclass uses a hash of the URL.
        /// </summary>
        public void Initialize(Guid guid)
        {
            Guid = guid;
            Name = guid.ToString();
        }

        public Task ProcessEvent(IEnumerable<WebhookEvent> webhookEvents)
        {
            return StartWebRequest(webhookEvents);
        }

        /// <summary>
        /// Yields at most one batch: every event for this subscription after the milepost. ToList
        /// runs the query once, so the count check and the delivery see the same events.
        /// </summary>
        public virtual IEnumerable<IEnumerable<WebhookEvent>> GetPendingEvents(Milepost milepost)
        {
            var events = _webhookEventRegistry.GetEventsAfterBySubscription(milepost.SequenceId, Guid).ToList();
            if (events.Count > 0) yield return events;
        }

        /// <summary>
        /// Returns without any request when the batch is empty. One receipt object is reused for
        /// every attempt, and each attempt refreshes its retry count and timestamp.
        /// </summary>
        private async Task StartWebRequest(IEnumerable<WebhookEvent> webhookEvents)
        {
            var envelope = BuildEnvelope(webhookEvents);
            if (envelope == null)
            {
                return;
            }

            var maxRetryCount = Configuration.MaxRetryCount;

            var incompleteReceipt = new WebhookReceipt
            {
                SubscriptionGuid = envelope.SubscriptionGuid,
                Url = envelope.Url,
                AuthorizationHeader = envelope.AuthorizationHeader,
                Status = 0,
                Secret = envelope.Secret,
                ResponseStream = null,
                ContentType = null,
                TimeStamp = DateTime.UtcNow
            };

            for (var retry = 0; ; retry++)
            {
                incompleteReceipt.RetryCount = retry;
                incompleteReceipt.TimeStamp = DateTime.UtcNow;
                var receipt = await Deliver(envelope, incompleteReceipt);

                if (receipt.WasReceived)
                {
                    HandleSuccessfulDelivery(receipt);
                    break;
                }

                // For example, with MaxRetryCount 3 the attempts run at retry 0, 1 and 2, and the
                // failure at retry 2 is final (2 >= 2), so there are three attempts in all. With a
                // count of 0 or 1, the first failure is already final.
                var exceededMaxRetries = retry >= maxRetryCount - 1;

                // Called on every failure so that each failed attempt is saved; only a final
                // failure touches probation.
                HandleFailedDelivery(receipt, exceededMaxRetries);

                if (exceededMaxRetries) break;

                // The delay doubles with each retry: RetryQuantum times 1, then 2, then 4, and so
                // on.
                var backoff = Configuration.RetryQuantum * (1 << retry);
                await Task.Delay(backoff); //does not block calling thread
            }
        }

        /// <summary>
        /// Takes the URL, authorization header, secret and subscription Guid from the first event
        /// only, which relies on the batch belonging to one subscription; both GetPendingEvents
        /// versions batch by subscription. Returns null for an empty batch.
        /// </summary>
        public DeliveryEnvelope BuildEnvelope(IEnumerable<WebhookEvent> events)
        {
            var webhookEvents = events.ToList();
            var eventWithSubscriptionDetails = webhookEvents.FirstOrDefault();

            if (eventWithSubscriptionDetails == null)
            {
                return null;
            }

            var subscriptionGuid = eventWithSubscriptionDetails.SubscriptionGuid;
            var authHeader = eventWithSubscriptionDetails.AuthorizationHeader;
            var secret = eventWithSubscriptionDetails.Secret;
            var url = eventWithSubscriptionDetails.Url;

            // WebhookMessage leaves out the URL, authorization header and secret, so those stay
            // out of the posted body.
            var payload = webhookEvents.Select(webhookEvent => new WebhookMessage(webhookEvent));

            var envelopeData = new DeliveryEnvelopeData
            {
                BaseUrl = _applicationConfiguration.ServerBaseUrl + _applicationConfiguration.ApplicationVirtualPath,
                EventMessages = payload
            };

            // The lazy Select is enumerated here, once, to build the body string.
            var serializeObject = JsonConvert.SerializeObject(envelopeData);

            return new DeliveryEnvelope
            {
                Url = url,
                Data = serializeObject,
                AuthorizationHeader = authHeader,
                SubscriptionGuid = subscriptionGuid,
                Secret = secret
            };
        }

        /// <summary>
        /// Every header must be set before GetRequestStream, because HttpWebRequest rejects header
        /// changes once the request stream has been obtained. The body is written and closed here,
        /// so Deliver only has to read the response.
        /// </summary>
        private HttpWebRequest BuildRequest(DeliveryEnvelope envelope)
        {
            var request = (HttpWebRequest)WebRequest.Create(envelope.Url);

            _clientCert.AddTo(request);

            if (!string.IsNullOrEmpty(envelope.AuthorizationHeader))
            {
                request.Headers["Authorization"] = envelope.AuthorizationHeader;
            }

            request.ContentType = "application/json";
            request.Method = "POST";

            var encoding = Encoding.UTF8;
            var payload = encoding.GetBytes(envelope.Data);

            // The signature is computed over the exact UTF-8 bytes written to the body, so a
            // receiver holding the same secret can recompute it and compare.
            if (!String.IsNullOrEmpty(envelope.Secret))
            {
                var secretBytes = encoding.GetBytes(envelope.Secret);
                var hmacsha512 = WebhookHMAC.CreateToken<HMACSHA512>(payload, secretBytes);
                request.Headers["X-SIGNATURE-HMAC-SHA512"] = Convert.ToBase64String(hmacsha512);
            }

            // Uses the string overload of CreateToken and a separate header. It depends only on
            // the configuration flag, not on whether the secret is empty.
            if (Configuration.LegacySignature)
            {
                var legacyHmac = WebhookHMAC.CreateToken<HMACSHA512>(envelope.Data, envelope.Secret);
                request.Headers["X-SIGNATURE"] = Convert.ToBase64String(legacyHmac);
            }

            var stream = request.GetRequestStream();
            stream.Write(payload, 0, payload.Length);
            stream.Close();

            return request;
        }

        /// <summary>
        /// Fills in the passed receipt for a single attempt instead of throwing on HTTP or network
        /// errors. ResetStreams runs first so that streams from an earlier attempt do not carry
        /// over into this one.
        /// </summary>
        private async Task<WebhookReceipt> Deliver(DeliveryEnvelope envelope, WebhookReceipt receipt)
        {
            receipt.ResetStreams();

            try
            {
                var request = BuildRequest(envelope);

                // The cast gives null for a response that is not HTTP, and that case is recorded
                // as not received.
                using (var response = await request.GetResponseAsync() as HttpWebResponse)
                {
                    if (response == null)
                    {
                        receipt.WasReceived = false;
                        return receipt;
                    }

                    var statusCode = (int)response.StatusCode;
                    receipt.Status = statusCode;
                    receipt.HeadersStream = SerializeHeaders(response);

                    // The body is copied into memory because the using block disposes the
                    // response, and its stream with it.
                    MemoryStream responseStream = new MemoryStream();
                    response.GetResponseStream().CopyTo(responseStream);
                    responseStream.Position = 0;
                    receipt.ResponseStream = responseStream;

                    receipt.ContentType = response.ContentType;

                    // Success depends on the status category from the remote-status service, not
                    // on the raw code alone. A success resets RetryCount to 0 in the saved
                    // receipt.
                    var status = _externalActionRemoteStatus.GetStatusCategory(statusCode);
                    if (status is SuccessStatus)
                    {
                        receipt.WasReceived = true;
                        receipt.RetryCount = 0;
                    }
                    else
                    {
                        receipt.WasReceived = false;
                    }
                }
            }
            catch (WebException wex)
            {
                // HttpWebRequest throws WebException for error status codes, in which case
                // Response holds the server's reply, and also for failures such as a failed
                // connection, in which case Response is null.
                receipt.WasReceived = false;

                if (wex.Response == null)
                {
                    // With no server reply, the exception message is kept as a plain-text body so
                    // that the receipt still records why the attempt failed.
                    receipt.ResponseStream = ConvertStringToStream(wex.Message);
                    receipt.ContentType = "text/plain";
                }
                else
                {
                    MemoryStream responseStream = new MemoryStream();
                    wex.Response?.GetResponseStream().CopyTo(responseStream);
                    responseStream.Position = 0;
                    receipt.ResponseStream = responseStream;
                    receipt.ContentType = wex.Response?.ContentType;
                    receipt.HeadersStream = SerializeHeaders(wex.Response);
                }
                // Uses the HTTP status when a response exists; otherwise the status is recorded as
                // 500.
                receipt.Status = (wex.Response as HttpWebResponse)?.StatusCode is HttpStatusCode statusCode ? (int)statusCode : 500;
            }

            return receipt;
        }

        /// <summary>
        /// StreamWriter writes UTF-8 without a byte order mark by default. The writer is flushed
        /// but not disposed, which keeps the stream open, and the position is rewound so readers
        /// start at the beginning.
        /// </summary>
        public Stream ConvertStringToStream(string value)
        {
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream);
            streamWriter.Write(value);
            streamWriter.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Stores the response headers as one JSON object that maps each header name to its value.
        /// </summary>
        public Stream SerializeHeaders(WebResponse response)
        {
            var responseHeaderDictionary = response.Headers.AllKeys.ToDictionary(key => key, key => response.Headers[key]);
            var headersJsonString = Json.Serialize(responseHeaderDictionary);
            return ConvertStringToStream(headersJsonString);
        }

        /// <summary>
        /// A first final failure with no probation in the cache posts a "failed" notification and
        /// starts probation at this receipt's timestamp. Later final failures disable the
        /// subscription only once ProbationPeriodInMinutes has passed since that start. For
        /// example, with a 60-minute period starting at T, a final failure at T+30 only saves the
        /// receipt, while one at T+60 or later disables the subscription and posts a "disabled"
        /// notice.
        /// </summary>
        private void HandleFailedDelivery(WebhookReceipt receipt, bool shouldDisable)
        {
            if (shouldDisable)
            {
                var probationStartTime = _webhookProbationTracker.GetProbationStartTimeFromCache(receipt.SubscriptionGuid);
                if (probationStartTime == null)
                {
                    var notification = new WebhookNotification
                    {
                        SubjectTag = "WebhookSubscription'Status'EmailFailedSubject",
                        BodyTag = "WebhookSubscription'Status'FailedEmailFormat",
                        SubscriptionGuid = receipt.SubscriptionGuid
                    };

                    _background.Post(notification);

                    _webhookProbationTracker.UpdateSubscriptionProbationTimeCache(receipt.SubscriptionGuid, receipt.TimeStamp);
                }
                else
                {
                    var disableTime= probationStartTime.Value.AddMinutes(Configuration.ProbationPeriodInMinutes);

                    if(disableTime <= DateTime.UtcNow)
                    {
                        _registry.Disable(receipt.SubscriptionGuid);

                        var notification = new WebhookNotification()
                        {
                            SubjectTag = "WebhookSubscription'Status'EmailDisabledSubject",
                            BodyTag = "WebhookSubscription'Status'DisabledEmailFormat",
                            SubscriptionGuid = receipt.SubscriptionGuid
                        };
                        _background.Post(notification);
                    }
                }
            }

            // Every failed attempt is saved, including intermediate retries.
            _statusRegistry.Save(receipt);
        }

        /// <summary>
        /// A success during probation posts a recovery notification and clears the probation start,
        /// so a later failure begins a new probation period.
        /// </summary>
        private void HandleSuccessfulDelivery(WebhookReceipt receipt)
        {
            var probationStartTime = _webhookProbationTracker.GetProbationStartTimeFromCache(receipt.SubscriptionGuid);
            if(probationStartTime != null)
            {
                var notification = new WebhookNotification()
                {
                    SubjectTag = "WebhookSubscription'Status'EmailSuccessSubject",
                    BodyTag = "WebhookSubscription'Status'SuccessEmailFormat",
                    SubscriptionGuid = receipt.SubscriptionGuid
                };
                _background.Post(notification);
                _webhookProbationTracker.UpdateSubscriptionProbationTimeCache(receipt.SubscriptionGuid, null);
            }
            _statusRegistry.Save(receipt);
        }

        /// <summary>
        /// Holds the highest sequence id already handed to delivery; pending-event queries return
        /// only ids strictly greater than this value.
        /// </summary>
        public class Milepost
        {
            public int SequenceId { get; set; }
        }
    }
}
