/*
 * Exposes endpoints, restricted to the ManageConfig privilege, for reading and changing
 * localization overrides per language, in two styles. The path-based Api action handles one key at
 * a time and picks get, set or delete from the HTTP method. The Bulk action reads a JSON body
 * holding a language, a list of set/delete operations and a list of keys to read back. Single-key
 * writes go through ILocalizationOverrideService and then refresh the IRefreshingLocalizer. Bulk
 * writes are queued into one Batch and executed on the IDataStore, and bulk failures become 400
 * responses through LocalizationExceptionFilter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Localization;

namespace ElviRa.Web.Controllers
{
    public class LocalizationController : ApiController
    {
        private readonly ILocalizationOverrideService _localizationOverrideService;
        private readonly IRefreshingLocalizer _refreshingLocalizer;
        private readonly IDataStore _dataStore;

        public LocalizationController(
            ILocalizationOverrideService localizationOverrideService,
            IRefreshingLocalizer refreshingLocalizer,
            IDataStore dataStore
            )
        {
            _localizationOverrideService = localizationOverrideService;
            _refreshingLocalizer = refreshingLocalizer;
            _dataStore = dataStore;
        }

        /*
         * path-based
         */
        [HttpGet]
        [HttpPost]
        [HttpPut]
        [HttpDelete]
        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [TrySkipIisCustomErrors]
        public HttpResponseMessage Api(string key, string value = null, string language = null)
        {
            // Without a language argument, the two-letter code of the current UI culture is used,
            // e.g. "en" for en-US.
            language = language ?? System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // POST and PUT both upsert and DELETE removes. Any other method the attributes allow,
            // which is GET, falls through to a read.
            if (Request.Method == HttpMethod.Post || Request.Method == HttpMethod.Put)
            {
                return SetItem(language, key, value);
            }
            if (Request.Method == HttpMethod.Delete)
            {
                return DeleteItem(language, key);
            }
            return GetItem(language, key);
        }

        /// <summary>
        /// A key with no stored override yields 200 with an empty body rather than an error status.
        /// </summary>
        private HttpResponseMessage GetItem(string language, string key)
        {
            return new HttpResponseMessage {
                StatusCode = HttpStatusCode.OK,
                Content = new StringContent(_localizationOverrideService.GetOverride(language, key) ?? "")
            };
        }

        /// <summary>
        /// The localizer is refreshed only after the upsert, so later lookups see the new text.
        /// </summary>
        private HttpResponseMessage SetItem(string language, string key, string value)
        {
            _localizationOverrideService.UpsertOverride(language, key, value);
            _refreshingLocalizer.Refresh();
            return new HttpResponseMessage { StatusCode = HttpStatusCode.OK };
        }

        /// <summary>
        /// The refresh follows the delete, so the localizer stops using the removed override.
        /// </summary>
        private HttpResponseMessage DeleteItem(string language, string key)
        {
            _localizationOverrideService.DeleteOverride(language, key);
            _refreshingLocalizer.Refresh();
            return new HttpResponseMessage { StatusCode = HttpStatusCode.OK };
        }


        /*
         * payload-based
         */
        class LocalizationsPayload
        {
            /// <summary>
            /// Request body of the bulk endpoint. Its member names also decide which top-level JSON
            /// properties ThrowOnPayloadContainsUnknownKeys accepts.
            /// </summary>
            [JsonProperty("lang")]
            public string Lang { get; set; }

            [JsonProperty("overrides")] 
            public IEnumerable<UpdateLocalizationRequest> Overrides { get; set; }

            [JsonProperty("keys")]
            public IEnumerable<string> Keys { get; set; }
        }

        /// <summary>
        /// One operation in overrides. Act falls back to "set" when it is absent or null, so
        /// {"key":"k","value":"v"} is an upsert.
        /// </summary>
        class UpdateLocalizationRequest
        {
            private string _act;

            [JsonProperty("key")]
            public string Key { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }

            /**
             * Valid values are "set" and "delete". Defaults to "set"
             */
            [JsonProperty("act")]
            public string Act { get => _act ?? "set"; set => _act = value; }
        }

        /// <summary>
        /// Bulk response: the language used, the deleted keys in request order, and key/value pairs
        /// for what was set plus what was read back.
        /// </summary>
        class LocalizationsResponse
        {
            /// <summary>
            /// Both collections start empty, so ProcessBulk can append to them and an empty request
            /// still serialises them as [] and {} rather than null.
            /// </summary>
            public LocalizationsResponse() 
            {
                Deleted = new List<string>();
                OverridesByKey = new Dictionary<string, string>();
            }

            [JsonProperty("lang")]
            public string Lang { get; set; }

            [JsonProperty("deleted")]
            public IEnumerable<string> Deleted { get; set; }

            [JsonProperty("overridesByKey")]
            public IDictionary<string, string> OverridesByKey { get; set; }
        }

        [AuthorizeApi(RequiredPrivilege = "ManageConfig")]
        [Route("api/localizations", Name = "Bulk")]
        [LocalizationExceptionFilter]
        [HttpPost]
        [HttpGet]
        public HttpResponseMessage Bulk()
        {
            // POST applies changes. GET only reads, but it also takes its parameters from the JSON
            // body rather than the query string.
            if (Request.Method == HttpMethod.Post)
            {
                return ProcessBulk(Request.Content);
            }

            return GetItems(Request.Content);
        }

        private HttpResponseMessage GetItems(HttpContent request)
        {
            var content = GetContentAsString(request);
            ThrowOnPayloadIsMissing(content);
            // The body is parsed twice: first loosely as a JObject so that unknown top-level
            // properties can be rejected, then into LocalizationsPayload.
            var incomingJson = JsonConvert.DeserializeObject<JObject>(content);
            ThrowOnPayloadContainsUnknownKeys(incomingJson);
            var payload = JsonConvert.DeserializeObject<LocalizationsPayload>(content);
            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var lang = payload.Lang ?? language;
            // When keys is missing, an empty list is passed, so nothing is looked up.
            var requestedLocalizations = _localizationOverrideService.GetOverrides(lang, payload.Keys ?? new List<string>());
            var response = new LocalizationsResponse
            {
                Lang = lang,
                OverridesByKey = requestedLocalizations
            };
            return Request.CreateResponse(HttpStatusCode.OK, response);
        }

        private HttpResponseMessage ProcessBulk(HttpContent request)
        {
            var content = GetContentAsString(request);
            ThrowOnPayloadIsMissing(content);
            var incomingJson = JsonConvert.DeserializeObject<JObject>(content);
            ThrowOnPayloadContainsUnknownKeys(incomingJson);
            // The shape of overrides is checked on the raw JSON before typed deserialisation, so a
            // number or object given as value or act is refused here.
            ThrowOnPayloadContainsUnknownOperations(incomingJson);
            var payload = JsonConvert.DeserializeObject<LocalizationsPayload>(content);
            // This validation pass covers every operation before any statement is built, so one
            // set without a value rejects the whole request and nothing is written.
            payload.Overrides?.ForEach(overrideRequest =>
            {
                if (overrideRequest.Act == "set" && overrideRequest.Value == null) throw new Exception("A value must be supplied when setting");
            });
            var batch = new Batch();
            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var lang = payload.Lang ?? language;
            var response = new LocalizationsResponse
            {
                Lang = lang,
            };
            // Any act other than "delete" takes the upsert branch. Statements are only queued
            // here; nothing reaches the store until Execute.
            payload.Overrides?.ForEach(overrideRequest =>
            {
                var key = overrideRequest.Key;
                var value = overrideRequest.Value;
                if (overrideRequest.Act == "delete")
                {
                    // Append returns a new sequence, so the result has to be reassigned.
                    response.Deleted = response.Deleted.Append(key);
                    batch.Statements.Add(_localizationOverrideService.DeleteOverrideStatement(lang, key));
                }
                else
                {
                    // Dictionary.Add throws if the same key is set twice in one request, which
                    // aborts before the batch runs.
                    response.OverridesByKey.Add(key, value);
                    batch.Statements.Add(_localizationOverrideService.UpsertOverrideStatement(lang, key, value));
                }
            });
            // All queued deletes and upserts go to the data store as a single batch.
            _dataStore.Execute(batch);
            // The read-back runs after the batch, so it sees the values just written.
            var requestedLocalizations = _localizationOverrideService.GetOverrides(lang, payload.Keys ?? new List<string>());
            foreach (var requested in requestedLocalizations)
            {
                // Values set in this request take precedence over read-back ones. For example,
                // overrides [{key:"a",value:"x"}] with keys ["a","b"] returns a=x from the request
                // plus whatever GetOverrides gives for b.
                if (!response.OverridesByKey.ContainsKey(requested.Key)) response.OverridesByKey.Add(requested.Key, requested.Value);
            }
            return Request.CreateResponse(HttpStatusCode.OK, response);
        }

        private static string GetContentAsString(HttpContent payload)
        {
            // Blocks on the asynchronous read through Result.
            return payload.ReadAsStringAsync().Result;
        }

        private void ThrowOnPayloadIsMissing(string content)
        {
            if (string.IsNullOrEmpty(content)) throw new Exception("You must supply a payload.");
        }

        /// <summary>
        /// Each top-level JSON property name is compared, ignoring case, with the public member
        /// names that reflection finds on LocalizationsPayload, after a leading get_ is taken off
        /// accessor names. The first name without a match throws: {"language":"de"} fails, while
        /// {"Lang":"de"} passes.
        /// </summary>
        private void ThrowOnPayloadContainsUnknownKeys(JObject payload)
        {
            foreach (var payloadProperty in payload)
            {
                var name = payloadProperty.Key;
                var type = typeof(LocalizationsPayload);
                bool unsupportedPayloadProperty = true;
                foreach (var memberInfo in type.GetMembers())
                {
                    var propertyName = memberInfo.Name.WithoutLeading("get_");
                    if (propertyName.EqualsIgnoringCase(name)) unsupportedPayloadProperty = false;
                }
                if (unsupportedPayloadProperty) throw new Exception("Unknown payload at " + name);
            }
        }

        private void ThrowOnPayloadContainsUnknownOperations(JObject payload)
        {
            // A missing overrides property is allowed. If present, it must be an array, and its
            // items must have string value and act wherever those are given.
            var jToken = payload["overrides"];
            if (jToken == null) return;
            if (jToken.Type != JTokenType.Array) throw new Exception("overrides must be an array");
            (jToken as JArray).ForEach(o =>
            {
                if (o["value"] != null && o["value"].Type != JTokenType.String) throw new Exception("Values must be strings");
                if (o["act"] != null && o["act"].Type != JTokenType.String) throw new Exception("act must be \"set\" or \"delete\"");
            });
        }
    }
}
