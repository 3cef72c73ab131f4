/*
 * WebhookReceipt records one delivery attempt and keeps the response body and headers as streams,
 * which Response and Headers read on demand. DeliveryEnvelope carries what a delivery needs:
 * target URL, credentials, payload and subscription. JsonIgnore keeps credentials, stream handles
 * and IDs out of receipt JSON, while Response and Headers are serialized from the streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ElviRa.Web.Webhook.Models {
    public class WebhookReceipt {
        public Guid SubscriptionGuid { get; set; }
        public string Url { get; set; }
        [JsonIgnore]
        public string AuthorizationHeader { get; set; }
        [JsonIgnore]
        public string Secret { get; set; }
        [JsonIgnore]
        public Stream ResponseStream { get; set; }
        /// <summary>
        /// Reads from the current position to the end, then rewinds so later reads, serialization
        /// included, see the whole body again. The stream must be set and seekable. The reader is
        /// not disposed, which leaves the stream open.
        /// </summary>
        public string Response {
            get {
                var streamReader = new StreamReader(ResponseStream);
                string responseString = streamReader.ReadToEnd();
                ResponseStream.Position = 0;
                return responseString;
            }
        } 
        [JsonIgnore]
        public int HeadersId { get; set; }
        [JsonIgnore]
        public Stream HeadersStream { get; set; }
        /// <summary>
        /// The using statements capture the current streams before the properties are set to null,
        /// so both are still disposed on exit. A stream that is already null is skipped. After
        /// this, Response and Headers can no longer be read.
        /// </summary>
        public void ResetStreams() {
            using (ResponseStream) {
                using (HeadersStream) {
                    ResponseStream = null;
                    HeadersStream = null;
                }
            }
        }
        /// <summary>
        /// Parses the headers stream as a JSON object of string pairs and rewinds it the same way
        /// Response does.
        /// </summary>
        public IDictionary<string,string> Headers {
            get {
                var streamReader = new StreamReader(HeadersStream);
                string headers = streamReader.ReadToEnd();
                HeadersStream.Position = 0;
                return JsonConvert.DeserializeObject<IDictionary<string, string>>(headers);
            }
        } 
        [JsonIgnore]
        public int ResponseId { get; set; }
        [JsonIgnore]
        public string ContentType { get; set; }
        public int Status { get; set; }
        public DateTime TimeStamp { get; set; }
        public int RetryCount { get; set; }
        public bool WasReceived { get; set; }
    }

    public class DeliveryEnvelope {
        public string AuthorizationHeader { get; set; }
        public string Url { get; set; }
        public string Data { get; set; }
        public Guid SubscriptionGuid { get; set; }
        public string Secret { get; set; }
    }
}
